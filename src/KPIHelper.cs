using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;


    public class KPIHelper
    {
        public static DataSet GetKpiUser( int uid)
        {
            string sql = " select distinct worklog_kpi_users.kid as uid, username, displayname ,  \r\n     Department as dept    from worklog_kpi_users \r\n     inner join users_users\r\n      on worklog_kpi_users.kid=users_users.uid where cuid=" + uid.ToString() + " order by  username asc ";
            DataSet ds =   Helper.GetSession(WorklogStatus.Worklog_KPI_Users, sql) as DataSet;
            return ds;
        }
    
        public static DataSet GetKPIListByYearWeekKhUser(string year, string weekindex , string khuser)
        {
            string sql = "   select khuid,khusername,  year,month,weekindex, opdate,projname,projid,point,comm from worklog_kpi inner join worklog_kpi_point on worklog_kpi.id=worklog_kpi_point.kpi_id where year=" + SqlInt(year) + " and weekindex=" + SqlInt(weekindex) + " and khuid="  +SqlInt(khuser);
            DataSet ds =  Helper.GetSession(  WorklogStatus.Worklog_KPI_List +  year+ "_" + weekindex + "_" + khuser, sql) as DataSet;
            return ds;
        }
        public static DataSet GetProjectLogList( string year, string month , string  khuid )
        {
            DateTime bg =  DateTime.Parse( year +"-" + month+"-1");
            DateTime ed =  bg.AddMonths(1).AddDays(-1);
            bg= CldHelper.getWeekFirstDayMon(bg);
            ed= CldHelper.getWeekLastDaySun(ed);


            string sql = " select projid,  max(pname) as pname from worklog_project_log  where uid=" + SqlInt(khuid) + " and entrydate>='" + bg.ToString()+"' and entrydate<='" + ed.ToString() + "'  group by projid ";
            sql += " ;  select id, entrydate, pname,projid,description, during from worklog_project_log   where uid=" + SqlInt(khuid)+ " and entrydate>='" + bg.ToString() + "' and entrydate<='" + ed.ToString() + "'   ";
            DataSet ds = Helper.GetSession(WorklogStatus.Worklog_Project_Log_List + year + "_" + month + "_"+ khuid , sql) as DataSet;
            return ds;
        }
        public static DataSet GetKPIPointList(string year , string weekindex , string khuid)
        {

            string sql ="  select khuid, year,month,weekindex, projid, point,comm,commusername from worklog_kpi inner join worklog_kpi_point on worklog_kpi.id=worklog_kpi_point.kpi_id where year=" + SqlInt(year) + " and weekindex=" + SqlInt(weekindex) + "  and khuid=" + SqlInt(khuid);
            DataSet ds = Helper.GetSession(WorklogStatus.Worklog_Project_KPI_Point_List + year + "_" + weekindex + "_" + khuid  , sql) as DataSet;
            return ds;
        }

        private static string SqlInt(string value)
        {
            int number;
            int.TryParse(value, out number);
            return number.ToString();
        }
    }
