/*
 * Project section navigation. It shows the pl_proj and pl_new placeholders only to users in the
 * Supervisor role, and IsHover marks the item whose index equals CurrentIndex as "active".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using Worklog.BLL;

namespace Worklog.UserControls
{
    public partial class proj : System.Web.UI.UserControl
    {
        public int CurrentIndex = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Visibility is decided again on every load, postbacks included, from the role check
            // alone.
            if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
            {
                pl_proj.Visible = true;
                pl_new.Visible = true;
             
            }
            else
            {
                pl_proj.Visible = false;
                pl_new.Visible = false;
            }
        }
        public string IsHover(int i)
        {
            if (i == CurrentIndex)
            {
                return "active";
            }
            else
                return "";

        }
    }
}
