namespace Worklog.UserControls
{
    public partial class UserInfoControl
    {
        protected global::System.Web.UI.WebControls.Literal lt_id;
        protected global::System.Web.UI.WebControls.Label username;
        protected global::System.Web.UI.WebControls.Label displayname;
        protected global::System.Web.UI.WebControls.Label sex;
        protected global::System.Web.UI.WebControls.Label tel;
        protected global::System.Web.UI.WebControls.Label fax;
        protected global::System.Web.UI.WebControls.Label dept;
        protected global::System.Web.UI.WebControls.Label office;
        protected global::System.Web.UI.WebControls.Label email;
        protected global::System.Web.UI.WebControls.Label title;
        protected global::System.Web.UI.WebControls.Label staffcode;
        protected global::System.Web.UI.WebControls.Label logintimes;
        protected global::System.Web.UI.WebControls.TextBox txt_intro;
    }
}
