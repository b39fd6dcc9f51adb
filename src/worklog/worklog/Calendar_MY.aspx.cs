/*
 * Shows the signed-in user's log entries in a DayPilot calendar and writes the user's changes
 * back. Page_Load reads the user id and name on every request but binds only on the first one.
 * Bind loads the rows for the calendar's StartDate and Days and refreshes the control. The delete,
 * edit, move and resize handlers each pass the event id from e.Value and the user id to Logs and
 * then rebind, and BeforeEventRender styles each event from its tags.
 */
namespace Worklog.worklog
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

using DayPilot.Web.Ui.Events;
    using global::Worklog.BLL;

    using Worklog;


    public partial class Calendar_My : System.Web.UI.Page
    {

        public DataTable table = new DataTable();
        public string _sql = "";
        public int _uid = 0;
        public string _username = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            Culture = "zh-cn";
            // Read on postbacks too, because the event handlers pass _uid to every Logs update and
            // delete.
            _uid = UserHelper.GetUserId;
            _username = UserHelper.GetUserName;


            if (!IsPostBack)
            {
                Bind();
            }
        }
        public void Bind()
        {
            System.DateTime start = DayPilotCalendar1.StartDate;
            int days = DayPilotCalendar1.Days;
            table = Logs.GetLogData(_uid,start, days,true).Tables[0];
            DayPilotCalendar1.DataSource = table;

            DayPilotCalendar1.DataBind();
            DayPilotCalendar1.Update();
        }


        protected void DayPilotCalendar1_EventDelete(object sender, DayPilot.Web.Ui.Events.EventDeleteEventArgs e)
        {

            // e.Value holds the entry id, and int.Parse throws on a non-numeric value.
            Logs.DeleteLogData(int.Parse(e.Value),_uid);
            Bind();
        }

        protected void DayPilotCalendar1_EventEdit(object sender, DayPilot.Web.Ui.Events.EventEditEventArgs e)
        {
            // Only entries tagged "event" take text edits; other kinds, such as meetings, are left
            // unchanged.
            if (e.Tag[1] == "event")
            {
                Logs.UpdateLogContentsData(int.Parse(e.Value), e.NewText,_uid);
                Bind();
            }
             
        }

        protected void DayPilotCalendar1_EventMove(object sender, DayPilot.Web.Ui.Events.EventMoveEventArgs e)
        {
            Logs.UpdateLogDateData(int.Parse(e.Value), e.NewStart, e.NewEnd,_uid);
            Bind();
        }

        protected void DayPilotCalendar1_EventResize(object sender, DayPilot.Web.Ui.Events.EventResizeEventArgs e)
        {
            Logs.UpdateLogDateData(int.Parse(e.Value), e.NewStart, e.NewEnd,_uid);
            Bind();
        }

        protected void DayPilotCalendar1_Command(object sender, DayPilot.Web.Ui.Events.CommandEventArgs e)
        {
            switch (e.Command)
            {
                case "navigate":
                    DateTime start = (DateTime)e.Data["start"];
                    DateTime end = (DateTime)e.Data["end"];
                    // Only the start moves and Days is unchanged, so the visible range keeps its
                    // length.
                    DayPilotCalendar1.StartDate = start;

                    Bind();
                    break;
                case "refresh":
                    Bind();
                    break;
                
                default:
                    return;
            }
        }

        protected void DayPilotCalendar1_BeforeEventRender(object sender, DayPilot.Web.Ui.Events.BeforeEventRenderEventArgs e)
        {
            // Tag[0] is a color used for the bar, border and background, Tag[1] is the kind, and
            // for meetings Tag[2] is the owner id. For example, tags {color, "meeting", "7"} seen
            // by user 5 render in that color, with delete, move, resize and clicks all disabled.
            if (e.Tag.Count > 0)
            {
                e.DurationBarColor = e.Tag[0];
                e.BorderColor = e.Tag[0];
                e.BackgroundColor = e.Tag[0];

                if (e.Tag[1]=="meeting")
                {
                    if (e.Tag[2].ToString() != _uid.ToString())
                    {
                        e.EventDeleteEnabled=false;
                        e.EventMoveEnabled = false;
                        e.EventResizeEnabled = false;
                        e.EventClickEnabled = false;
                        e.EventRightClickEnabled = false;

                    }
                }
            }
        }
    }
    

}
