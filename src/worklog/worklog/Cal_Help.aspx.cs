namespace Worklog.worklog
{
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class Cal_Help : Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
