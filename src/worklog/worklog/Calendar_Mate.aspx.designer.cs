namespace Worklog.worklog
{
    public partial class Calendar_Mate
    {
        protected global::System.Web.UI.WebControls.Repeater rpt_users;

        protected global::System.Web.UI.WebControls.Panel ph_search;

        protected global::System.Web.UI.WebControls.TextBox txt_day;

        protected global::System.Web.UI.WebControls.DropDownList ddl_day;

        protected global::System.Web.UI.WebControls.Button txt_search;

        protected global::System.Web.UI.WebControls.Label lbl_currentname;

        protected global::System.Web.UI.WebControls.Panel pnl_userinfo;

        protected global::System.Web.UI.WebControls.Panel pnl_calendar;

        protected global::DayPilot.Web.Ui.DayPilotCalendar dpc;
    }
}
