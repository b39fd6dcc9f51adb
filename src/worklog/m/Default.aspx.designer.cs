namespace Worklog.m
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Literal lt_c2;
    }
}
