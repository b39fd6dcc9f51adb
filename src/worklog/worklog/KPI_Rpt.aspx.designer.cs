namespace Worklog.Worklog
{
    public partial class KPI_Rpt
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_year;
        protected global::System.Web.UI.WebControls.Repeater rpt_user;
    }
}
