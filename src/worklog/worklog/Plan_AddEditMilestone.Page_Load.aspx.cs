/*
 * Page_Load sets mid from the query value, or to "0" when it is missing or not an integer. It
 * reads the user id on every request and calls InitMid only on first load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Worklog.Api;
using Worklog;

namespace Worklog.Worklog
{
    public partial class Plan_AddEditMilestone : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            int midValue;
            mid = int.TryParse(Request.QueryString["mid"], out midValue) ? midValue.ToString() : "0";
            uid = UserHelper.GetUserId;
            if (!this.Page.IsPostBack)
            {
                InitMid();
            }
        }
    }
}
