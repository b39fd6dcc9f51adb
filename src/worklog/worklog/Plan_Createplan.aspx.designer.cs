namespace worklog.worklog
{
    public partial class Plan_Createplan
    {
        protected global::Worklog.UserControls.plan plan1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_bigcat;
        protected global::System.Web.UI.WebControls.TextBox txt_planname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.LinkButton lb_addPlan;
        protected global::System.Web.UI.WebControls.LinkButton lb_updatePlan;
        protected global::System.Web.UI.WebControls.CheckBox cb_disable;
        protected global::System.Web.UI.WebControls.Panel cont;
        protected global::System.Web.UI.WebControls.ListView lv_member;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
