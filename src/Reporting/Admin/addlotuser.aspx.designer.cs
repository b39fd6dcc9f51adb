namespace Reporting.Admin
{
    public partial class addlotuser
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.HiddenField hf_types;

        protected global::System.Web.UI.WebControls.TextBox txt_username;

        protected global::System.Web.UI.WebControls.Button Search;

        protected global::Zalvatro.Controls.xMover BhMover1;

        protected global::System.Web.UI.WebControls.Button Close;
    }
}
