namespace Worklog.UserControls
{
    public partial class Casddl
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_projectname;
        protected global::System.Web.UI.WebControls.DropDownList ddl_catname;
    }
}
