namespace Worklog.Worklog
{
    public partial class Project_home
    {
        protected global::System.Web.UI.WebControls.CheckBox cb_showall;
        protected global::System.Web.UI.WebControls.GridView gv_list;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    }
}
