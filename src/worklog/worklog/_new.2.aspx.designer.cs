namespace Worklog.Worklog
{
    public partial class _new
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.TextBox TextBoxStart;

        protected global::System.Web.UI.WebControls.TextBox TextBoxEnd;

        protected global::System.Web.UI.WebControls.CheckBox cb_ispublic;

        protected global::System.Web.UI.WebControls.TextBox TextBoxName;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow pnl_meeting;

        protected global::System.Web.UI.WebControls.TextBox txt_attantsnames;

        protected global::System.Web.UI.WebControls.Button ButtonOK;

        protected global::System.Web.UI.WebControls.Button ButtonCancel;
    }
}
