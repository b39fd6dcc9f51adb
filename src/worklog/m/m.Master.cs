/*
 * Master page for the mobile pages: any request whose user id is not positive is redirected to
 * login.aspx before the content page renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Worklog.BLL;

namespace Worklog.m
{
    public partial class m : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!(UserHelper.GetUserId > 0))
            {
                this.Response.Redirect("login.aspx");
            }
        }
    }
}
