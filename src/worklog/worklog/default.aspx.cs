/*
 * Counts the current user's unread worklog_msg rows. When there is at least one, it shows the
 * popup with the count, linked to mymsg.aspx; otherwise it hides the popup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Worklog.Worklog
{
    public partial class Default : System.Web.UI.Page
    {      public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            string sql = "";

            int UID = UserHelper.GetUserId;
            sql = "  select count(*) from worklog_msg where isread=0 and toid=" + UID.ToString();
            // count(*) returns a row even when there are no matches, so the scalar is never null
            // here.
            int cn = int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());
            if (cn > 0)
            {
                popupWin.Title = "考评提醒";
                popupWin.Visible = true;
                popupWin.Message = "您好：当前有<a href=mymsg.aspx><b style='color:red'>" + cn.ToString() + "</b></a> 个未读考评。";
            }
            else
            {
                popupWin.Visible = false;
            }
        }
    }
}
