/*
 * Hosts the proj user control on a page with no logic of its own; Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.Worklog
{
    public class project_gantt : System.Web.UI.Page
    {
        protected global::Worklog.UserControls.proj proj1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
