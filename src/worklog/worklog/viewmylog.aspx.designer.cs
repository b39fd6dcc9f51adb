namespace Worklog.worklog
{
    public partial class ViewMyLog
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbl_logs;
    }
}
