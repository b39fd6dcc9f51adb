namespace Worklog.worklog
{
    public partial class Cal_Help
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
