using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using System.Xml.XPath;


using Worklog.BLL;
using TalriNo.Data;

namespace worklog.worklog
{
    public partial class worklog : System.Web.UI.MasterPage
    {
        //用户id
        public int uid = 0;
        public string apppath = AppHelper.GetAppPath();
        protected void Page_Load(object sender, EventArgs e)
        {

            uid = UserHelper.GetUserId;
            
            if (uid <= 0)
            {
                Response.Redirect("../login.aspx");
            }

            //检测版权
            CopyRight.Check(this.Page);

            lt_user.Text = UserHelper.GetUserName;
            //显示头像
            string avtor = "images/avtor.jpg";

            // The avatar path is URL-decoded from the avtor key of the userinfo cookie; without
            // that cookie, the default image is kept.
            if (System.Web.HttpContext.Current.Request.Cookies["userinfo"] != null)
            {
                avtor = Server.UrlDecode(System.Web.HttpContext.Current.Request.Cookies["userinfo"]["avtor"]);
              
          

            }
            img_avtor.ImageUrl = avtor;


            if (DateTime.Now > DateTime.Parse("2020-12-1"))
            {

                Helper.Result(this.Page, "产品已经到期");
            }

            #region//权限控制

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

            #endregion

        }
        public string GetCss(string url)
        {

            // Example: if apppath were "/", url "plan_my.aspx" becomes "/worklog/plan_my.aspx".
            // This prefix matches a request for /Worklog/Plan_My.aspx because case is ignored.
            url = apppath + "worklog/" + url;
            if (Request.CurrentExecutionFilePath.StartsWith(url, System.StringComparison.OrdinalIgnoreCase))
            {
                return "current";
            }
            else
                return "";
        }
    }
}
