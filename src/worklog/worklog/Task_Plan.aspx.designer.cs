namespace worklog.worklog
{
    public partial class Task_Plan
    {
        protected global::Worklog.UserControls.task taskmenu;

        protected global::System.Web.UI.WebControls.DropDownList ddl_plan;

        protected global::System.Web.UI.WebControls.Repeater rpt_milestone;

        protected global::System.Web.UI.WebControls.Panel pnl_canedit;
    }
}
