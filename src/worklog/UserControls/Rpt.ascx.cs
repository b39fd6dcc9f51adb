/*
 * Navigation control for the report pages: the host sets CurrentIndex, and IsHover returns
 * "active" only for the matching item index and an empty class for the others.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


using Worklog.BLL;
namespace Worklog.UserControls
{
    public partial class Rpt : System.Web.UI.UserControl
    {
        public int CurrentIndex = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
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
