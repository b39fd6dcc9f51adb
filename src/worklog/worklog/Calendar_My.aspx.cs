namespace Worklog.worklog
{
    using DayPilot.Web.Ui;
    using DayPilot.Web.Ui.Events;
    using System;
    using System.Data;
    using System.Web.UI;
    using Worklog;
    using Worklog.BLL;

    public class Calendar_My : Page
    {
        public string _sql = "";
        public int _uid = 0;
        public string _username = "";
        protected DayPilotNavigator DayPilotNavigator1;
        protected DayPilotCalendar DayPilotCalendar1;
        protected DayPilotMenu DayPilotMenuSelection;
        public DataTable table = new DataTable();

        protected void DayPilotCalendar1_BeforeEventRender(object sender, BeforeEventRenderEventArgs e)
        {
            if (e.Tag.Count > 0)
            {
                e.DurationBarColor = e.Tag[0];
                e.BorderColor = e.Tag[0];
                e.BackgroundColor = e.Tag[0];
                if (e.Tag[1] == "meeting")
                {
                    if (e.Tag[2].ToString() != this._uid.ToString())
                    {
                        e.EventDeleteEnabled = false;
                        e.EventMoveEnabled = false;
                        e.EventResizeEnabled = false;
                        e.EventClickEnabled = false;
                        e.EventRightClickEnabled = false;
                    }
                }
            }
        }

        protected void DayPilotCalendar1_Command(object sender, CommandEventArgs e)
        {
            switch (e.Command)
            {
                case "navigate":
                {
                    DateTime time = (DateTime) e.Data["start"];
                    this.DayPilotCalendar1.StartDate = time;
                    this.Bind();
                    return;
                }
                case "refresh":
                    this.Bind();
                    return;
            }
        }

        protected void DayPilotCalendar1_EventDelete(object sender, EventDeleteEventArgs e)
        {
            int num = int.Parse(e.Value);
            Logs.DeleteLogData(num, this._uid);
            this.Bind();
        }

        protected void DayPilotCalendar1_EventEdit(object sender, EventEditEventArgs e)
        {
            if (e.Tag[1] == "event")
            {
                int num = int.Parse(e.Value);
                string newText = e.NewText;
                Logs.UpdateLogContentsData(num, newText, this._uid);
                this.Bind();
            }
        }

        protected void DayPilotCalendar1_EventMove(object sender, EventMoveEventArgs e)
        {
            int id = int.Parse(e.Value);
            DateTime newStart = e.NewStart;
            DateTime newEnd = e.NewEnd;
            Logs.UpdateLogDateData(id, newStart, newEnd, this._uid);
            this.Bind();
        }

        protected void DayPilotCalendar1_EventResize(object sender, EventResizeEventArgs e)
        {
            int id = int.Parse(e.Value);
            DateTime newStart = e.NewStart;
            DateTime newEnd = e.NewEnd;
            Logs.UpdateLogDateData(id, newStart, newEnd, this._uid);
            this.Bind();
        }

        public void Bind()
        {
            DateTime startDate = this.DayPilotCalendar1.StartDate;
            int days = this.DayPilotCalendar1.Days;
            this.table = Logs.GetLogData(this._uid, startDate, days, true).Tables[0];
            this.DayPilotCalendar1.DataSource = this.table;
            this.DayPilotCalendar1.DataBind();
            this.DayPilotCalendar1.Update();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Culture = "zh-cn";
            this._uid = UserHelper.GetUserId;
            this._username = UserHelper.GetUserName;
            if (!base.Page.IsPostBack)
            {
                this.Bind();
            }
        }
    }
}
