/*
 * AJAX endpoint that inserts one work log entry from the request parameters cid, logdate, during,
 * desc, pname, cname, pid, prio and types, plus the current user's id and name, with attach and
 * status left empty. It writes 1 when the insert succeeds and 0 when it throws, so the caller
 * reads the response body as a success flag.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Worklog.m.ajax
{
    public class addlog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string sql = @"

insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";
            SqlParameter[] parameters = {
				  new SqlParameter("@catid", Request.Params["cid"]),
				  new SqlParameter("@entrydate",Request.Params["logdate"]),
				  new SqlParameter("@during",Request.Params["during"]),
				  new SqlParameter("@description",Request.Params["desc"]),
				  new SqlParameter("@uid",UserHelper.GetUserId),
				  new SqlParameter("@username", UserHelper.GetUserName),
				  new SqlParameter("@status", ""),
				  new SqlParameter("@pname", Request.Params["pname"]),
				  new SqlParameter("@cname", Request.Params["cname"]),
				  new SqlParameter("@projid", Request.Params["pid"]),
				  new SqlParameter("@attach",""),
                  new SqlParameter("@priority", Request.Params["prio"]),
                  new SqlParameter("@types", Request.Params["types"])
                                        };
            // Any exception, such as a value the column cannot convert, becomes the response 0
            // instead of an error page.
            try
            {
                DBHelper.Instance.ExeNonquery(sql, parameters);
                Response.Write("1");
            }
            catch (Exception error)
            { Response.Write("0"); }

        }
    }
}
