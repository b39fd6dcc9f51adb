namespace worklog.worklog
{
    public partial class Plan_My
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::Worklog.UserControls.plan plan1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.ListBox lb_lists;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.GridView GridView2;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
