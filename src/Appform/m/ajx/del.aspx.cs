/*
 * Deletes one row belonging to the signed-in user and does nothing when no user id above zero is
 * found. The request's id picks the row, and a t value of cal picks outlook_list while any other
 * value picks worklog_project_log.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Appform.m.ajx
{
    public partial class del : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (UserHelper.GetUserId > 0)
            {
                int uid = UserHelper.GetUserId;
                int id = int.Parse(Request["id"]);
                if (Request["t"] == "cal")
                {
                    DBHelper.Instance.ExeNonquery("delete from outlook_list where id=" + id + " and  uid=" + uid + "");
                }
                else
                {
                    // Work-log rows are removed only while islock is 0, so locked entries stay in
                    // place.
                    DBHelper.Instance.ExeNonquery("delete from worklog_project_log where id=" + id + " and islock=0 and uid=" + uid + "");

                }

            }
        }
    }
}
