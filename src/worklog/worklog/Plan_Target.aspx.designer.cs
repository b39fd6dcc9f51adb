namespace Worklog.Worklog
{
    public partial class Plan_Target
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnlTask;
        protected global::System.Web.UI.WebControls.Label lblTask;
        protected global::System.Web.UI.WebControls.TextBox txtTask;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtPlanStartDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtPlanEndDate;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox txtActualStartDate;
        protected global::System.Web.UI.WebControls.TextBox txtActualEndDate;
        protected global::System.Web.UI.WebControls.Label lblManPower;
        protected global::System.Web.UI.WebControls.TextBox Remarks;
        protected global::System.Web.UI.WebControls.Label Label20;
        protected global::System.Web.UI.WebControls.TextBox per;
        protected global::System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected global::System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected global::System.Web.UI.WebControls.Panel pnlReason;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.TextBox txtReason;
        protected global::System.Web.UI.WebControls.LinkButton lbSaveTask;
    }
}
