using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace worklog.worklog
{
    public partial class worklog : System.Web.UI.MasterPage
    {
        public int uid = 0;
        public string apppath = AppHelper.GetAppPath();
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (uid <= 0)
            {
                Response.Redirect("../login.aspx");
            }
            CopyRight.Check(Page);
            lt_user.Text = UserHelper.GetUserName;
            string avtor = "images/avtor.jpg";
            if (HttpContext.Current.Request.Cookies["userinfo"] != null)
            {
                avtor = Server.UrlDecode(HttpContext.Current.Request.Cookies["userinfo"]["avtor"]);
            }
                
            img_avtor.ImageUrl = avtor;
            if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
            {
                pl_admin.Visible = true;
                pl_admin2.Visible = true;
            }
            else
            {
                pl_admin.Visible = false;
                pl_admin2.Visible = false;
            }
        }

        public string GetCss(string url)
        {
            url = apppath + "worklog/" + url;
            if (Request.CurrentExecutionFilePath.StartsWith(url, StringComparison.OrdinalIgnoreCase))
            {
                return "current";
            }
            else
            {
                return "";
            }

        }





    }
}
