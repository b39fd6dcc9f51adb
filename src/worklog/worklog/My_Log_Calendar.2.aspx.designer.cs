namespace Worklog.worklog
{
    public partial class My_Log_Calendar
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_currentmonth;
        protected global::System.Web.UI.WebControls.Calendar Calendar1;
    }
}
