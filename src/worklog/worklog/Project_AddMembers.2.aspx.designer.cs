namespace Worklog.Worklog
{
    public partial class Project_AddMembers
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtAD;
        protected global::System.Web.UI.WebControls.Button Search;
        protected global::Zalvatro.Controls.xMover BhMover1;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
