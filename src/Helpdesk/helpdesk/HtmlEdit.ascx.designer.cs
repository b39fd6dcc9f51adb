namespace helpdesk.helpdesk
{
    public partial class HtmlEdit
    {
        protected global::System.Web.UI.WebControls.Panel pnlmodule;
        protected global::System.Web.UI.WebControls.TextBox content;
    }
}
