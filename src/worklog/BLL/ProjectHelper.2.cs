using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.WebControls;
using System.Collections;

namespace Worklog.BLL
{
    public class ProjectHelper
    {
        // 绑定项目状态
        public static void BindStatus(ListControl li)
        {
            li.Items.Add("进行中");
            li.Items.Add("暂停");
            li.Items.Add("终止");
            li.Items.Add("完成");
        }

        // 绑定项目
        public static void BindVisible(ListControl li)
        {
            li.Items.Add("可见");
            li.Items.Add("隐藏");
        } 

        // 获取我的项目
        public static DataSet GetMyProject(int uid)
        {
            string sql = @" select worklog_projects.id,projectname
from
(select  pid from worklog_projectmembers  
 where worklog_projectmembers.uid=" + uid + @") T
inner join worklog_projects
on T.pid=worklog_projects.id where worklog_projects.visible=N'可见'
order by porder desc 
 ";
            return Helper.GetSession("GetMyProject", sql) as DataSet;

        }

        // 获取项目类别
        public static DataSet GetMyProjectCat(int pid)
        {
            string sql = @" select id, catname from worklog_projectcat where pid="+pid+@"  and visible=N'可见'  order by orderid asc  ";
            return Helper.GetSession("GetMyProjectCat_"+pid, sql) as DataSet;

        }

        // 取得自己和下属的日志数，审核数
        public static DataSet GetMyLogCountAndAuditByMonth(DateTime dt, int uid)
        {
            DateTime dtStart = DateTime.Parse(dt.ToString("yyyy-MM-01"));
            DateTime dtEnd = dtStart.AddMonths(1);
            string sql = "";
            sql = " select COUNT(*) c, uid,entrydate from worklog_project_log where uid=" + uid + " and entrydate>='" + dtStart + "' and entrydate<'" + dtEnd + "' group by uid,entrydate ; ";
            sql += " select khdate, point2, commusername2,opdate,comm2 from worklog_kpi where khuid=" + uid + " and khdate>='" + dtStart + "' and khdate<'" + dtEnd + "';";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            return ds;
        }

        // 取得我的下级用户和部门
        public static DataSet GetMyMateDeptAndUsers(int uid)
        {
            string sessionKey = "GetMyMateDeptAndUsers";
            string sql = @" 
 select uid,displayname from users_users where uid in
(
select  uid from worklog_projectmembers where pid in
(
select pid from worklog_projectmembers inner join worklog_projects 
on worklog_projects.id=worklog_projectmembers.pid 
where worklog_projectmembers.uid=" + uid + @" and visible=N'可见'
)
)    ";
            sql += UserRoleHelper.GetMgrIds();
            DataSet ds = Helper.GetSession(sessionKey, sql) as DataSet; 
            return ds;
        }



        public static ArrayList GetMyMateUid(int uid) //取得自己的所有部下
        {
            ArrayList all = System.Web.HttpContext.Current.Session["mymateuid"] as ArrayList;

            if (all == null)
            {
                all = new ArrayList();
                DataSet ds = PrivateGetMyMateUid(uid);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    all.Add(dr["uid"].ToString());
                }

                System.Web.HttpContext.Current.Session["mymateuid"] = all;
            }
            return all; 
        }

        private static DataSet PrivateGetMyMateUid(int uid)
        {
            string sql = "";
            sql = @"  
select distinct uid from worklog_projectmembers where pid in
(
select pid from worklog_projectmembers inner join worklog_projects 
on worklog_projects.id=worklog_projectmembers.pid  where worklog_projectmembers.uid="+uid+@" and visible=N'可见'
)
     ";
            return DBHelper.Instance.ExeDataSet(sql);
        }


        // 获取所有用户的简要信息,经常调用做全局缓存
        public static DataSet GetSimpleAllUser()
        {
            DataSet ds = Helper.GetCache("user_users", "select uid,displayname,username, department, avtor from users_users") as DataSet; 
            return ds;
        }
    }
}
