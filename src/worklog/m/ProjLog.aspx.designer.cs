namespace Worklog.m
{
    public partial class ProjLog
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel UpdatePanel1;

        protected global::Worklog.UserControls.Casddl casddl1;

        protected global::System.Web.UI.WebControls.RadioButtonList rbl_date;

        protected global::System.Web.UI.WebControls.RadioButtonList rbl_order;

        protected global::System.Web.UI.WebControls.Button Search;

        protected global::System.Web.UI.WebControls.Repeater rpt_entrylist;
    }
}
