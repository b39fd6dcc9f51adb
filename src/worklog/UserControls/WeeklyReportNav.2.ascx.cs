namespace Worklog.UserControls
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;


    public partial class WeeklyReportNav : System.Web.UI.UserControl
    {
        public int CurrentIndex = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        //确认当前项.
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
