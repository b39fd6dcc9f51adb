namespace Worklog.m
{
    public partial class Cal
    {
        protected global::System.Web.UI.WebControls.LinkButton btn_prev;
        protected global::System.Web.UI.WebControls.LinkButton btn_next;
    }
}
