namespace Portal.Portal
{
    public partial class Tabsecrityadd
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.RadioButtonList rpt_roletype;
        protected global::System.Web.UI.WebControls.TextBox txt_user;
        protected global::System.Web.UI.WebControls.ImageButton Add;
    }
}
