/*
 * Inserts one work-log entry into worklog_project_log from request fields, with the inherited uid
 * as owner and opname as the stored username. The attach parameter is a semicolon-separated list
 * of image URLs. It is turned into numbered HTML links before it is stored.
 */
using DNHelper;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Worklog.API
{
    public class Log_New : ApiBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string projid = Request["projid"];
            string pname = Request["pname"];

            string catid = Request["catid"];
            string catname = Request["cname"];

            string priority = Request["priority"];
            string types = Request["types"];

            string logdate = Request["logdate"];
            string during = Request["during"];

            string description = Request["description"];
            // A missing attach becomes "", so Split below still runs and produces no links.
            string attach = Request["attach"]??"";

            string opname = Request["opname"];

            //处理图片的链接 

            string dbImg = "";
         
            // Empty segments from ";;" or a trailing ";" are skipped and do not advance the
            // counter, so "a.jpg;;b.jpg;" produces links numbered 1 and 2.
            string[] imgs = attach.Split(';');
            int i = 1;

            foreach (string img in imgs)
            {
                if (img != "")
                {
                    // Each URL is HTML-attribute-encoded and shown under a numbered label that
                    // always ends in .jpg, whatever the file's real type. Each link is preceded by
                    // two non-breaking spaces.
                    dbImg =dbImg+ "&nbsp;&nbsp;<a target=_blank href=\"" + HttpUtility.HtmlAttributeEncode(img) + "\">图片"+i.ToString()+".jpg</a> ";
                    i++;
                }
            
            }


            string sql = @"
insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";

            // Every value is bound as a parameter. catid, projid, during, priority and types go in
            // as the request strings, and status is always an empty string.
            SqlParameter[] pa = { 
                                   new SqlParameter("@catid", catid), 
                                   new SqlParameter("@entrydate", logdate), 
                                   new SqlParameter("@during", during), 
                                   new SqlParameter("@description", description), 
                                   new SqlParameter("@uid", uid), 
                                   new SqlParameter("@username", opname), 
                                   new SqlParameter("@status", ""),
                                   new SqlParameter("@pname", pname),
                                   new SqlParameter("@cname", catname),
                                   new SqlParameter("@projid", projid),
                                   new SqlParameter("@attach",dbImg), 
                                  
                                   new SqlParameter("@priority", priority),
                                   new SqlParameter("@types", types),

                               };

            DBHelper.Instance.ExeNonquery(sql, pa);

        }
    }
}
