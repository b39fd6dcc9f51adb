/*
 * Handles a posted mobile work-log form. It reads the project, category, date, duration,
 * description, priority, types and up to five image fields, and inserts one worklog_project_log
 * row for the user from UserHelper. It then clears the Worklog_Project_Log session slot and writes
 * "1".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DNHelper;

namespace Worklog.m.ajax
{
    public class log_new_post : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // projid and catid go through int.Parse, so a missing or non-numeric value throws
            // before anything is written.
            int projid = int.Parse(Request["projid"]);
            // The text fields are URL-decoded here once more, while during and descript are used
            // as received.
            string pname = Server.UrlDecode(Request["pname"]);
            int catid = int.Parse(Request["catid"]) ;
            string cname = Server.UrlDecode(Request["cname"]);
            string entrydate = Server.UrlDecode(Request["entrydate"]);
            string during = Request["during"];
            string descript = Request["descript"];

            int uid=UserHelper.GetUserId;
            string username=UserHelper.GetUserName;

            // Missing image fields become "", so attach joins whatever was sent with no separator;
            // sending only img1 and img3 stores img1 followed directly by img3.
            string img1=Request["img1"]??"";
            string img2=Request["img2"]??"";
            string img3=Request["img3"]??"";
            string img4=Request["img4"]??"";
            string img5=Request["img5"]??"";


            string attach=img1+img2+img3+img4+img5;
            string priority = Server.UrlDecode(Request["priority"]);
            string types = Server.UrlDecode(Request["types"]);

            string sql = @"
insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";

            // The parsed ids are bound as int parameters, and status is always an empty string.
            SqlParameter[] pa = { 
                                   new SqlParameter("@catid", catid), 
                                   new SqlParameter("@entrydate", entrydate), 
                                   new SqlParameter("@during", during), 
                                   new SqlParameter("@description", descript), 
                                   new SqlParameter("@uid", uid), 
                                   new SqlParameter("@username", username), 
                                   new SqlParameter("@status", ""), 
                                   new SqlParameter("@pname", pname),
                                   new SqlParameter("@cname", cname), 
                                   new SqlParameter("@projid",projid), 

                                 
                                   new SqlParameter("@attach", attach),
                                   new SqlParameter("@priority", priority),
                                   new SqlParameter("@types", types),

                               };

            DBHelper.Instance.ExeNonquery(sql, pa);

            Session[WorklogStatus.Worklog_Project_Log] = null;

            // "1" is written only after the insert call returns.
            Response.Write("1");
        }
    }
}
