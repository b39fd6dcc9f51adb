namespace Worklog.worklog
{
    public partial class Plan_Helper
    {
        protected global::Worklog.UserControls.plan plan1;
    }
}
