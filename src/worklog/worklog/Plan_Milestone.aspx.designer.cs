namespace worklog.worklog
{
    public partial class Plan_Milestone
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Worklog.UserControls.plan plan1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.ListBox lb_lists;
        protected global::System.Web.UI.WebControls.Label lbl_current_plan;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.Repeater rpt_milestone;
        protected global::System.Web.UI.WebControls.TextBox txt_new_milestone;
        protected global::System.Web.UI.WebControls.DropDownList ddl_priority;
        protected global::System.Web.UI.WebControls.Button btn_add_milestone;
        protected global::System.Web.UI.WebControls.TextBox txtTask;
        protected global::System.Web.UI.WebControls.TextBox txtPlanStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtPlanEndDate;
        protected global::System.Web.UI.WebControls.TextBox txtActualStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtActualEndDate;
        protected global::System.Web.UI.WebControls.TextBox Remarks;
        protected global::System.Web.UI.WebControls.TextBox per;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtReason;
        protected global::System.Web.UI.WebControls.Button btn_add_target;
    }
}
