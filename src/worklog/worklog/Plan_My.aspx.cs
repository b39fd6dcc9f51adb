/*
 * Lists the current user's plan categories in a list box and shows plans through GridView2 and
 * SqlDataSource1, whose @uid parameter is set from uid. Each grid image button toggles a plan's
 * disabled flag.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace worklog.worklog
{
    public partial class Plan_My : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        public string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!Page.IsPostBack)
            {
                InitListBox();
            }
        }

        public void InitListBox()
        {

            lb_lists.DataSource = PlanHelper.GetPlanCategory(uid);
            lb_lists.DataTextField = "catname";
            lb_lists.DataValueField = "id";
            lb_lists.DataBind();
            lb_lists.SelectedIndex = 0;
        }



        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = uid;
        }



        protected void lb_changestatus_Click(object sender, ImageClickEventArgs e)
        {
            // The button keeps its state in CommandArgument (0 or 1) and the plan id in
            // CommandName. For example, "0" becomes 1, the image switches to images/1.gif, and the
            // row gets disabled=1. Storing the new value back lets the next click toggle it again.
            int disabled = int.Parse(((ImageButton)sender).CommandArgument);
            int pid = int.Parse(((ImageButton)sender).CommandName);
            if (disabled == 0)
            {
                disabled = 1;
            }
            else
            {
                disabled = 0;
            }
            ((ImageButton)sender).CommandArgument = disabled.ToString();
            ((ImageButton)sender).ImageUrl = "images/" + disabled.ToString() + ".gif";

            DBHelper.Instance.ExeNonquery("  update worklog_plancat set disabled=" + disabled + " where id=" + pid);
        }
    }
}
