namespace Worklog.Worklog
{
    public partial class UserDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox samaccountname;
        protected global::System.Web.UI.WebControls.Label avtor;
        protected global::System.Web.UI.WebControls.DropDownList department;
        protected global::System.Web.UI.WebControls.TextBox office;
        protected global::System.Web.UI.WebControls.TextBox displayname;
        protected global::System.Web.UI.WebControls.TextBox title;
        protected global::System.Web.UI.WebControls.TextBox staffcode;
        protected global::System.Web.UI.WebControls.TextBox staffcode1;
        protected global::System.Web.UI.WebControls.TextBox fax;
        protected global::System.Web.UI.WebControls.TextBox tel;
        protected global::System.Web.UI.WebControls.TextBox mail;
        protected global::System.Web.UI.WebControls.DropDownList sex;
        protected global::System.Web.UI.WebControls.CheckBox ismgr;
        protected global::System.Web.UI.WebControls.CheckBox issec;
        protected global::System.Web.UI.WebControls.CheckBox isstaff;
        protected global::System.Web.UI.WebControls.TextBox company;
        protected global::System.Web.UI.WebControls.TextBox jobinfo;
    }
}
