// Stand-in for the DayPilot calendar controls (a third-party library), written for this project.
namespace DayPilot.Web.Ui { }
namespace DayPilot.Web.Ui.Events { }
namespace DayPilot.Web.Ui.Enums { }
namespace DayPilot.Web.Ui.Data { }
namespace DayPilot.Web.Ui.Data.Events { }
