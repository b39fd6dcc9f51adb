/*
 * Lists the current user's weekly reports, newest first, by pointing the page's data source at a
 * query filtered on the logged-in user id.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace helpdesk.helpdesk
{
    public partial class WeeklyReport_My : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Set on every request, postbacks included, so the list is always filtered by the
            // current user.
            SqlDataSource1.SelectCommand = @" select commstatus, contents, id,uid,username,types,createdate,subject from  worklog_report where   uid=" + UserHelper.GetUserId + " order by createdate desc ";
        }
    }
}
