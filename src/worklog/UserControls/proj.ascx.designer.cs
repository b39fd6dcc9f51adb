namespace Worklog.UserControls
{
    public partial class proj
    {
        protected global::System.Web.UI.WebControls.PlaceHolder pl_proj;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_new;
    }
}
