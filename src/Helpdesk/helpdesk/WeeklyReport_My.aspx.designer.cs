namespace helpdesk.helpdesk
{
    public partial class WeeklyReport_My
    {
        protected global::Worklog.UserControls.WeeklyReportNav WeeklyReportNav1;
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
