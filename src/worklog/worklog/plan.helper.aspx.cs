using System;
 
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Json;
using DayPilot.Web.Ui.Enums; 

namespace Worklog.worklog
{
    public partial class Plan_Helper : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
