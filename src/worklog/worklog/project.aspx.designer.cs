namespace Worklog.Worklog
{
    public partial class project
    {
        protected global::Worklog.UserControls.Casddl casddl1;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Repeater rpt_entrylist;
    }
}
