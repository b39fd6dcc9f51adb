namespace Worklog.Worklog
{
    public partial class Plan_Lights
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_plancatname;
        protected global::System.Web.UI.WebControls.DropDownList ddl_planname;
        protected global::System.Web.UI.WebControls.Repeater rpt_Milestone;
    }
}
