/*
 * Provides project lookups and list-control fillers for the worklog pages. The project, category
 * and mate queries are built as SQL text and passed with a key to Helper.GetSession. GetMyMateUid
 * instead keeps its own ArrayList in the ASP.NET session under "mymateuid". Visibility filters
 * compare the visible column with the first label that BindVisible adds.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using DNHelper;
using System.Data;
using System.Web.UI.WebControls;

namespace Worklog.BLL
{
    public class ProjectHelper
    {
    
        /// <summary>
        /// Adds four fixed status labels in order without clearing the list first, so a second call
        /// appends duplicates.
        /// </summary>
        public static void BindStatus(ListControl li)
        {
            li.Items.Add("进行中");
            li.Items.Add("暂停");
            li.Items.Add("终止");
            li.Items.Add("完成");
        }


        /// <summary>
        /// The first label added here is the same text the queries in this class compare the
        /// visible column against.
        /// </summary>
        public static void BindVisible(ListControl li)
        {
           
            li.Items.Add("可见");
            li.Items.Add("隐藏");
            
        }

        //获取我的项目 
        public static DataSet GetMyProject(int uid)
        {
            // Selects projects that have uid as a member and are visible, highest porder first.
            string sql = " select worklog_projects.id,projectname\r\n"
            +"from\r\n"
            +"(select  pid from worklog_projectmembers  \r\n"
            +" where worklog_projectmembers.uid="+uid.ToString()+") T\r\n"
            +"inner join worklog_projects\r\n"
            +"on T.pid=worklog_projects.id where worklog_projects.visible=N'可见'\r\n"
            +"order by porder desc \r\n ";

            return Helper.GetSession("GetMyProject", sql) as DataSet;
        }


        //获取指定项目的 类别
        public static DataSet GetMyProjectCat(int pid)
        {

            string sql=" select id, catname from worklog_projectcat where pid="+pid.ToString()+"  and visible=N'可见'  order by orderid asc  ";

            // The key includes the pid, e.g. "GetMyProjectCat_12" for pid 12, so each project's
            // categories use their own key.
            return Helper.GetSession("GetMyProjectCat_" + pid.ToString(), sql) as DataSet;
        }



        //获取登陆日历显示的日志数量
        public static DataSet GetMyLogCountAndAuditByMonth(DateTime dt,int uid)
        {

            // The month start is made by formatting dt as day 01 and parsing it back, giving
            // midnight on the first; dtend is the first of the next month, so the half-open range
            // covers the whole month.
            DateTime dtstart = DateTime.Parse(dt.ToString("yyyy-MM-01"));
            DateTime dtend = dtstart.AddMonths(1);

            // The batch holds two statements, so the DataSet has two tables: Tables[0] counts
            // entries per uid and entrydate, and Tables[1] lists the kpi rows for the same month.
            string sql = " select COUNT(*) c, uid,entrydate from worklog_project_log where uid=" + uid.ToString() + " and entrydate>='" + dtstart.ToString() + "' and entrydate<'" + dtend.ToString() + "' group by uid,entrydate ; ";

            sql += " select khdate, point2, commusername2,opdate,comm2 from worklog_kpi where khuid=" + uid.ToString() + " and khdate>='" + dtstart.ToString() + "' and khdate<'" + dtend.ToString() + "';";

            return DBHelper.Instance.ExeDataSet(sql);
        }

        //获取我管理的项目中的人
        public static DataSet GetMyMateDeptAndUsers(int uid)
        {
            string key = "GetMyMateDeptAndUsers";

            // Selects users who share a visible project with uid, the caller included because the
            // caller is a member too. The text from UserRoleHelper.GetMgrIds is appended to the
            // end of this SQL.
            string sql=@" 
select uid,displayname from users_users where uid in
(
select  uid from worklog_projectmembers where pid in
(
select pid from worklog_projectmembers inner join worklog_projects 
on worklog_projects.id=worklog_projectmembers.pid 
where worklog_projectmembers.uid="+ uid.ToString() +" and visible=N'可见'\r\n"+

")\r\n"+
")    ";

            sql += UserRoleHelper.GetMgrIds();

            return Helper.GetSession(key, sql) as DataSet;
        }

        //获取我管理的项目中的人
        public static ArrayList GetMyMateUid(int uid)
        {
            // The list is built once per session, and later calls return the stored list without
            // looking at the uid argument.
            ArrayList mymateuid = HttpContext.Current.Session["mymateuid"] as ArrayList;

            if (mymateuid == null)
            {
                mymateuid = new ArrayList();
                
                
                DataSet ds = PrivateGetMyMateUid(uid);

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // Ids are stored as strings, so callers must compare them with string values.
                    mymateuid.Add(dr["uid"].ToString());
                }
                  HttpContext.Current.Session["mymateuid"]=mymateuid;
            }

            return mymateuid;
        }

        //获取我管理的项目中的人
        private static DataSet PrivateGetMyMateUid(int uid)
        {
            string sql = "";

      

                // distinct collapses a member who shares several projects with uid into one row.
                sql = @"  
select distinct uid from worklog_projectmembers where pid in
(
select pid from worklog_projectmembers inner join worklog_projects 
on worklog_projects.id=worklog_projectmembers.pid  where worklog_projectmembers.uid=" + uid.ToString() + " and visible=N'可见'\r\n"+
")\r\n"+
 "     ";

            

            return DBHelper.Instance.ExeDataSet(sql);
        }


        //获取所有用户
        public static DataSet GetSimpleAllUser()
        {
            // Unlike the other lookups, this one goes through Helper.GetCache under the key
            // "user_users".
            return Helper.GetCache("user_users","select uid,displayname,username, department, avtor from users_users") as DataSet;
        }
    }
}
