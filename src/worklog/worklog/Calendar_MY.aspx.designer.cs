namespace Worklog.worklog
{
    public partial class Calendar_My
    {
        protected global::DayPilot.Web.Ui.DayPilotNavigator DayPilotNavigator1;

        protected global::DayPilot.Web.Ui.DayPilotCalendar DayPilotCalendar1;

        protected global::DayPilot.Web.Ui.DayPilotMenu DayPilotMenuSelection;
    }
}
