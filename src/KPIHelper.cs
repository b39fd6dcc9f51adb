/*
 * Loads the data behind the weekly scoring screens: the users a scorer may score, one week's
 * scores, and a person's project log for a month. Each query is passed to Helper.GetSession
 * together with a key. The key is built from a WorklogStatus constant plus the year, week or
 * month, and user. String inputs go through SqlNumber before they enter the SQL text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using Worklog.BLL; 

 public class KPIHelper
    {
      
    /// <summary>
    /// Returns the distinct users listed for scorer cuid, exposing users_users.uid as uid and
    /// Department as dept, ordered by username.
    /// </summary>
    public static DataSet GetKpiUser(int uid)
    {
      string sql=  @" select distinct worklog_kpi_users.kid as uid, username, displayname ,  
     Department as dept    from worklog_kpi_users 
     inner join users_users
      on worklog_kpi_users.kid=users_users.uid where cuid="+uid+" order by  username asc ";

      DataSet userDt = Helper.GetSession(WorklogStatus.Worklog_KPI_Users + uid, sql) as DataSet;
  
      return userDt;
    }
    /// <summary>
    /// Returns one week's score rows for khuser joined to their point rows, including names,
    /// project, date and comment fields.
    /// </summary>
    public static DataSet GetKPIListByYearWeekKhUser(string year ,string weekindex,string khuser)
    {
     string  _sql = "   select khuid,khusername,  year,month,weekindex, opdate,projname,projid,point,comm from worklog_kpi inner join worklog_kpi_point on worklog_kpi.id=worklog_kpi_point.kpi_id where year="+ SqlNumber(year) +" and weekindex=" + SqlNumber(weekindex) + " and khuid=" + SqlNumber(khuser) ;
     DataSet pointDt = Helper.GetSession(WorklogStatus.Worklog_KPI_List + year + "_" + weekindex + "_" + khuser, _sql) as DataSet; 
        return pointDt;
    }

    public static DataSet GetProjectLogList(string year, string month,string khuid)
    {

        // Builds the month span and then widens it to whole Monday-to-Sunday weeks: if the 1st is
        // a Wednesday the start moves back two days, and if the last day is a Friday the end moves
        // forward two days. An invalid year or month makes DateTime.Parse throw.
        DateTime dt = DateTime.Parse(year + "-" + month + "-1");
        DateTime dt2 = dt.AddMonths(1).AddDays(-1);

        dt = CldHelper.getWeekFirstDayMon(dt);
        dt2 = CldHelper.getWeekLastDaySun(dt2);

        string projSql = " select projid,  max(pname) as pname from worklog_project_log  where uid=" + SqlNumber(khuid) + " and entrydate>='" + dt + "' and entrydate<='" + dt2 + "'  group by projid ";
        // The returned DataSet holds two tables: first one row per project with its largest name,
        // then the individual log entries in the same inclusive span.
        string sql=   projSql + " ;  select id, entrydate, pname,projid,description, during from worklog_project_log   where uid=" + SqlNumber(khuid) + " and entrydate>='" + dt + "' and entrydate<='" + dt2 + "'   ";
       DataSet logDt = Helper.GetSession(WorklogStatus.Worklog_Project_Log_List + year + "_" + month + "_" + khuid, sql) as DataSet;
  
        return logDt;
    }


    /// <summary>
    /// Same filter as GetKPIListByYearWeekKhUser, but returns projid and commusername instead of
    /// names, project name and date, under its own key.
    /// </summary>
    public static DataSet GetKPIPointList(string year, string weekindex, string khuid)
    {

        string _sql = "  select khuid, year,month,weekindex, projid, point,comm,commusername from worklog_kpi inner join worklog_kpi_point on worklog_kpi.id=worklog_kpi_point.kpi_id where year=" + SqlNumber(year) + " and weekindex=" + SqlNumber(weekindex) + "  and khuid=" + SqlNumber(khuid)  ;
        DataSet pointDt = Helper.GetSession(WorklogStatus.Worklog_Project_KPI_Point_List + year + "_" +weekindex + "_" + khuid , _sql) as DataSet;
        return pointDt;

    }

    /// <summary>
    /// Turns a value into digits for the SQL text: "12" stays 12, and anything that is not an int,
    /// such as "" or "1a", becomes the literal null, so that comparison matches no row.
    /// </summary>
    private static string SqlNumber(string value)
    {
        int number;
        return int.TryParse(value, out number) ? number.ToString() : "null";
    }

 
    }
