namespace Worklog.worklog
{
    public partial class Stat_Export
    {
        protected global::Worklog.UserControls.Stat Stat1;
    }
}
