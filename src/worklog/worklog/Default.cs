using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EeekSoft.Web;

namespace Worklog.Worklog
{
    public class Default : System.Web.UI.Page
    {
        protected PopupWin popupWin;

        protected void Page_Load(object sender, EventArgs e)
        {
            string sql = "";
            int uid = UserHelper.GetUserId;
            sql = "  select count(*) from worklog_msg where isread=0 and toid=" + uid;
            int count = int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());

            if (count > 0)
            {
                popupWin.Title = "考评提醒";
                this.popupWin.Visible = true;
                this.popupWin.Message = "您好：当前有<a href=mymsg.aspx><b style='color:red'>" + count + "</b></a> 个未读考评。";
            }
            else
            {
                this.popupWin.Visible = false;
            }

        }

        public int uid = 0;

    }
}
