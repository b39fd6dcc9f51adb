// Stand-in for the DayPilot calendar controls (a third-party library), written for this project, with only the
// members the code and its views use. DayPilotCalendar renders its days (half-hour rows) and the events of its
// DataSource server-side; the user's actions are posted back to its server events as __doPostBack(UniqueID, json):
// select a time range (opens the DayPilotMenu named by ContextMenuSelectionID; its items' JavaScript sees
// `selection.start/end`), drag an event (move), drag its lower edge (resize), × (delete), double-click (rename),
// and <ClientObjectName>.commandCallBack(command, data). An action is offered only when the page handles its
// event and BeforeEventRender leaves it enabled. DayPilotNavigator shows a month; a day click sends the bound
// calendar the command "navigate" with Data["start"/"end"].
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using DayPilot.Web.Ui.Events;

namespace DayPilot.Web.Ui
{
    /// <summary>
    /// Binding reads each row of DataSource (the first table of a DataSet, or the list of a list
    /// source) into an object array kept in ViewState, after BeforeEventRender has set the row's
    /// colors and switched off any actions; an action also stays off when its server event has no
    /// handler. Render draws the days as columns of 30-minute slot divs that carry ISO start and
    /// end times, places each day's events side by side in lanes, and emits a script that turns
    /// mouse actions into JSON postbacks. RaisePostBackEvent finds the event by its value in that
    /// stored list, so it only reaches events bound on an earlier request, and raises the matching
    /// server event with times taken from the slots. DayPilotNavigator looks up the calendar by
    /// BoundDayPilotID in its own naming container, reads that calendar's dates and Days, and
    /// builds its links through the calendar's PostBackScript.
    /// </summary>
    public class DayPilotCalendar : Control, IPostBackEventHandler
    {
        const int SlotHeight = 20;
        const string Iso = "yyyy-MM-ddTHH:mm:ss";

        public object DataSource { get; set; }
        public string DataStartField { get; set; }
        public string DataEndField { get; set; }
        public string DataTextField { get; set; }
        public string DataValueField { get; set; }
        /// <summary>Comma-separated fields whose values make the event's Tag.</summary>
        public string DataTagFields { get; set; }
        /// <summary>"Week" shows the week (Monday first) of StartDate; otherwise Days days from StartDate.</summary>
        public string ViewType { get; set; }
        public string ContextMenuSelectionID { get; set; }
        public string ClientObjectName { get; set; }

        public event EventHandler<BeforeEventRenderEventArgs> BeforeEventRender;
        public event EventHandler<CommandEventArgs> Command;
        public event EventHandler<EventDeleteEventArgs> EventDelete;
        public event EventHandler<EventEditEventArgs> EventEdit;
        public event EventHandler<EventMoveEventArgs> EventMove;
        public event EventHandler<EventResizeEventArgs> EventResize;

        // the day asked for (the navigator shows its month); StartDate moves it to its week's Monday in the week view
        internal DateTime SelectedDate
        {
            get { return ViewState["StartDate"] == null ? DateTime.Today : ((DateTime)ViewState["StartDate"]).Date; }
        }

        public DateTime StartDate
        {
            get { return ViewType == "Week" ? SelectedDate.AddDays(-(((int)SelectedDate.DayOfWeek + 6) % 7)) : SelectedDate; }
            set { ViewState["StartDate"] = value; }
        }

        public int Days
        {
            get { return ViewType == "Week" ? 7 : (ViewState["Days"] == null ? 1 : (int)ViewState["Days"]); }
            set { ViewState["Days"] = value; }
        }

        // the rendered events: start, end, text, value, tags, background, border, bar, delete, move, resize, click
        ArrayList Events
        {
            get { return (ArrayList)(ViewState["Events"] ?? (ViewState["Events"] = new ArrayList())); }
        }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            object source = DataSource;
            if (source is System.Data.DataSet) source = ((System.Data.DataSet)source).Tables[0];
            if (source is IListSource) source = ((IListSource)source).GetList();
            ArrayList events = new ArrayList();
            if (source != null)
            {
                string[] tagfields = string.IsNullOrEmpty(DataTagFields) ? new string[0] : DataTagFields.Split(',');
                foreach (object row in (IEnumerable)source)
                {
                    string[] tags = new string[tagfields.Length];
                    for (int i = 0; i < tags.Length; i++) tags[i] = DataBinder.GetPropertyValue(row, tagfields[i].Trim(), null);
                    BeforeEventRenderEventArgs args = new BeforeEventRenderEventArgs(new TagCollection(tags));
                    if (BeforeEventRender != null) BeforeEventRender(this, args);
                    events.Add(new object[] {
                        Convert.ToDateTime(DataBinder.GetPropertyValue(row, DataStartField)),
                        Convert.ToDateTime(DataBinder.GetPropertyValue(row, DataEndField)),
                        DataBinder.GetPropertyValue(row, DataTextField, null),
                        DataBinder.GetPropertyValue(row, DataValueField, null),
                        tags, args.BackgroundColor, args.BorderColor, args.DurationBarColor,
                        args.EventDeleteEnabled && EventDelete != null, args.EventMoveEnabled && EventMove != null,
                        args.EventResizeEnabled && EventResize != null, args.EventClickEnabled && EventEdit != null });
                }
            }
            ViewState["Events"] = events;
        }

        /// <summary>Refreshes the calendar after a change; the postback renders it again, so nothing is left to do.</summary>
        public void Update()
        {
        }

        object[] Find(string value)
        {
            foreach (object[] ev in Events)
            {
                if ((string)ev[3] == value) return ev;
            }
            return null;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            Dictionary<string, object> a = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(eventArgument);
            string type = (string)a["type"];
            if (type == "command")
            {
                Hashtable data = new Hashtable();
                if (a.ContainsKey("data") && a["data"] is IDictionary)
                {
                    foreach (DictionaryEntry d in (IDictionary)a["data"])
                    {
                        DateTime dt;
                        data[d.Key] = d.Value is string && DateTime.TryParseExact((string)d.Value, Iso, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? (object)dt : d.Value;
                    }
                }
                if (Command != null) Command(this, new CommandEventArgs((string)a["command"], data));
                return;
            }
            object[] ev = Find(Convert.ToString(a["value"]));
            if (ev == null) return;
            DateTime start = (DateTime)ev[0], end = (DateTime)ev[1];
            if (type == "delete" && (bool)ev[8])
            {
                EventDelete(this, new EventDeleteEventArgs((string)ev[3]));
            }
            else if (type == "move" && (bool)ev[9])
            {
                TimeSpan delta = Parse(a["to"]) - Parse(a["from"]);
                EventMove(this, new EventMoveEventArgs((string)ev[3], start + delta, end + delta));
            }
            else if (type == "resize" && (bool)ev[10] && Parse(a["to"]) > start)
            {
                EventResize(this, new EventResizeEventArgs((string)ev[3], start, Parse(a["to"])));
            }
            else if (type == "edit" && (bool)ev[11])
            {
                EventEdit(this, new EventEditEventArgs((string)ev[3], (string)a["text"], new TagCollection((string[])ev[4])));
            }
        }

        static DateTime Parse(object s)
        {
            return DateTime.ParseExact((string)s, Iso, CultureInfo.InvariantCulture);
        }

        internal string PostBackScript(string json)
        {
            return "__doPostBack('" + UniqueID + "'," + HttpUtility.HtmlAttributeEncode(new JavaScriptSerializer().Serialize(json)) + ")";
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
            Page.ClientScript.RegisterClientScriptBlock(typeof(DayPilotCalendar), "dpc", Script);
        }

        protected override void Render(HtmlTextWriter w)
        {
            string id = ClientID;
            Control menu = string.IsNullOrEmpty(ContextMenuSelectionID) ? null : NamingContainer.FindControl(ContextMenuSelectionID);
            w.Write("<div id=\"" + id + "\" class=\"dpc\" style=\"height:560px;overflow-y:scroll;border:1px solid #aaa\">");
            w.Write("<table cellspacing=\"0\" style=\"border-collapse:collapse;width:100%;table-layout:fixed\"><tr><th style=\"width:48px\"></th>");
            for (int d = 0; d < Days; d++)
            {
                w.Write("<th style=\"border:1px solid #ccc;background:#eee\">" + StartDate.AddDays(d).ToString("M月d日 ddd", CultureInfo.GetCultureInfo("zh-CN")) + "</th>");
            }
            w.Write("</tr><tr><td style=\"vertical-align:top\">");
            for (int h = 0; h < 24; h++)
            {
                w.Write("<div style=\"height:" + (SlotHeight * 2 - 1) + "px;border-bottom:1px solid #ccc;text-align:right;padding-right:4px\">" + h + ":00</div>");
            }
            w.Write("</td>");
            for (int d = 0; d < Days; d++)
            {
                DateTime day = StartDate.AddDays(d);
                w.Write("<td style=\"vertical-align:top;border-left:1px solid #ccc\"><div class=\"dpc_day\" style=\"position:relative\">");
                for (int s = 0; s < 48; s++)
                {
                    w.Write("<div class=\"dpc_slot\" data-start=\"" + day.AddMinutes(s * 30).ToString(Iso) + "\" data-end=\"" + day.AddMinutes(s * 30 + 30).ToString(Iso)
                        + "\" style=\"height:" + (SlotHeight - 1) + "px;border-bottom:1px solid " + (s % 2 == 0 ? "#eee" : "#ccc") + "\"></div>");
                }
                RenderDay(w, day);
                w.Write("</div></td>");
            }
            w.Write("</tr></table></div>");
            w.Write("<script type=\"text/javascript\">dpc_init('" + id + "','" + UniqueID + "','" + (menu == null ? "" : menu.ClientID) + "');");
            if (!string.IsNullOrEmpty(ClientObjectName))
            {
                w.Write("var " + ClientObjectName + "={commandCallBack:function(c,d){__doPostBack('" + UniqueID + "',JSON.stringify({type:'command',command:c,data:d||{}}));}};");
            }
            w.Write("</script>");
        }

        // the day's pieces of events, side by side where they overlap
        void RenderDay(HtmlTextWriter w, DateTime day)
        {
            List<object[]> pieces = new List<object[]>();
            foreach (object[] ev in Events)
            {
                DateTime s = (DateTime)ev[0] > day ? (DateTime)ev[0] : day;
                DateTime e = (DateTime)ev[1] < day.AddDays(1) ? (DateTime)ev[1] : day.AddDays(1);
                if (s < e || (s == e && (DateTime)ev[0] >= day && (DateTime)ev[0] < day.AddDays(1))) pieces.Add(new object[] { s, e, ev });
            }
            pieces.Sort((x, y) => ((DateTime)x[0]).CompareTo((DateTime)y[0]));
            List<DateTime> lanes = new List<DateTime>();
            List<int> lane = new List<int>();
            foreach (object[] p in pieces)
            {
                int l = lanes.FindIndex(end => end <= (DateTime)p[0]);
                if (l < 0) { l = lanes.Count; lanes.Add((DateTime)p[1]); } else lanes[l] = (DateTime)p[1];
                lane.Add(l);
            }
            for (int i = 0; i < pieces.Count; i++)
            {
                DateTime s = (DateTime)pieces[i][0], e = (DateTime)pieces[i][1];
                object[] ev = (object[])pieces[i][2];
                double top = (s - day).TotalMinutes / 30 * SlotHeight, height = Math.Max(SlotHeight, (e - s).TotalMinutes / 30 * SlotHeight) - 2;
                double width = 100.0 / lanes.Count;
                w.Write("<div class=\"dpc_e\" data-value=\"" + HttpUtility.HtmlAttributeEncode((string)ev[3]) + "\" data-text=\"" + HttpUtility.HtmlAttributeEncode((string)ev[2])
                    + "\"" + ((bool)ev[9] ? " data-move=\"1\"" : "") + ((bool)ev[11] ? " data-edit=\"1\"" : "")
                    + " style=\"position:absolute;overflow:hidden;box-sizing:border-box;font-size:12px;top:" + top.ToString(CultureInfo.InvariantCulture) + "px;height:" + height.ToString(CultureInfo.InvariantCulture)
                    + "px;left:" + (lane[i] * width).ToString(CultureInfo.InvariantCulture) + "%;width:" + width.ToString(CultureInfo.InvariantCulture)
                    + "%;background:" + Color(ev[5], "#fff") + ";border:1px solid " + Color(ev[6], "#999") + ";border-left:4px solid " + Color(ev[7], "#3a6ea5") + "\">");
                if ((bool)ev[8]) w.Write("<a class=\"dpc_x\" href=\"#\" title=\"删除\" onclick=\"return false;\" style=\"float:right;text-decoration:none\">×</a>");
                w.Write(((DateTime)ev[0]).ToString("HH:mm") + " " + HttpUtility.HtmlEncode((string)ev[2]));
                if ((bool)ev[10]) w.Write("<div class=\"dpc_r\" style=\"position:absolute;left:0;right:0;bottom:0;height:5px;cursor:s-resize\"></div>");
                w.Write("</div>");
            }
        }

        static string Color(object c, string none)
        {
            return string.IsNullOrEmpty(c as string) ? none : HttpUtility.HtmlAttributeEncode((string)c);
        }

        const string Script = @"<script type=""text/javascript"">
var dpc_menu_selection = null;
function dpc_init(id, uid, menu) {
    var root = document.getElementById(id), drag = null;
    root.scrollTop = 16 * 20;
    function slotAt(ev) { return document.elementsFromPoint(ev.clientX, ev.clientY).filter(function (t) { return t.className == 'dpc_slot'; })[0]; }
    function post(o) { __doPostBack(uid, JSON.stringify(o)); }
    function mark(d, on) {
        var slots = d.day.getElementsByClassName('dpc_slot');
        for (var i = 0; i < slots.length; i++) slots[i].style.background = on && i >= Math.min(d.a, d.b) && i <= Math.max(d.a, d.b) ? '#cde' : '';
    }
    function index(slot) { return Array.prototype.indexOf.call(slot.parentNode.getElementsByClassName('dpc_slot'), slot); }
    root.onmousedown = function (ev) {
        var t = ev.target, e = t.closest('.dpc_e');
        if (t.className == 'dpc_x') { if (confirm('确定删除?')) post({ type: 'delete', value: e.getAttribute('data-value') }); return false; }
        if (t.className == 'dpc_r') { drag = { type: 'resize', e: e }; return false; }
        if (e) { if (!e.getAttribute('data-move')) return; var s = slotAt(ev); drag = { type: 'move', e: e, from: s && s.getAttribute('data-start') }; return false; }
        if (t.className == 'dpc_slot' && menu) { drag = { type: 'select', day: t.parentNode, a: index(t), b: index(t) }; mark(drag, true); return false; }
    };
    root.onmousemove = function (ev) {
        if (drag && drag.type == 'select') { var s = slotAt(ev); if (s && s.parentNode == drag.day) { drag.b = index(s); mark(drag, true); } }
    };
    document.addEventListener('mouseup', function (ev) {
        if (!drag) return;
        var d = drag; drag = null;
        var s = slotAt(ev);
        if (d.type == 'select') {
            var slots = d.day.getElementsByClassName('dpc_slot');
            dpc_menu_selection = { start: slots[Math.min(d.a, d.b)].getAttribute('data-start'), end: slots[Math.max(d.a, d.b)].getAttribute('data-end') };
            var m = document.getElementById(menu);
            m.style.left = ev.pageX + 'px'; m.style.top = ev.pageY + 'px'; m.style.display = 'block';
            setTimeout(function () { mark(d, false); }, 3000);
        }
        else if (s && d.type == 'move' && d.from && d.from != s.getAttribute('data-start')) post({ type: 'move', value: d.e.getAttribute('data-value'), from: d.from, to: s.getAttribute('data-start') });
        else if (s && d.type == 'resize') post({ type: 'resize', value: d.e.getAttribute('data-value'), to: s.getAttribute('data-end') });
    });
    root.ondblclick = function (ev) {
        var e = ev.target.closest('.dpc_e');
        if (!e || !e.getAttribute('data-edit')) return;
        var text = prompt('名称', e.getAttribute('data-text'));
        if (text != null && text != '') post({ type: 'edit', value: e.getAttribute('data-value'), text: text });
    };
}
function dpc_menu_run(a, js) {
    a.parentNode.style.display = 'none';
    new Function('selection', js)(dpc_menu_selection);
    return false;
}
</script>";
    }

    /// <summary>The menu shown when a time range is selected; its MenuItem children run their JavaScript.</summary>
    [ParseChildren(false)]
    public class DayPilotMenu : Control
    {
        protected override void Render(HtmlTextWriter w)
        {
            w.Write("<div id=\"" + ClientID + "\" class=\"dpm\" style=\"display:none;position:absolute;z-index:100;background:#fff;border:1px solid #999;padding:2px\">");
            foreach (Control c in Controls)
            {
                MenuItem item = c as MenuItem;
                if (item == null) continue;
                w.Write("<a href=\"#\" style=\"display:block;padding:4px 12px\" onclick=\"return dpc_menu_run(this," + HttpUtility.HtmlAttributeEncode(new JavaScriptSerializer().Serialize(item.JavaScript ?? "")) + ")\">" + HttpUtility.HtmlEncode(item.Text) + "</a>");
            }
            w.Write("<a href=\"#\" style=\"display:block;padding:4px 12px;color:#999\" onclick=\"this.parentNode.style.display='none';return false;\">取消</a></div>");
        }
    }

    public class MenuItem : Control
    {
        public string Text { get; set; }
        public string JavaScript { get; set; }
    }

    /// <summary>A month; a click on a day navigates the bound calendar to it, the arrows by a month.</summary>
    public class DayPilotNavigator : Control
    {
        public string BoundDayPilotID { get; set; }

        protected override void Render(HtmlTextWriter w)
        {
            DayPilotCalendar cal = (DayPilotCalendar)NamingContainer.FindControl(BoundDayPilotID);
            DateTime start = cal.StartDate, month = new DateTime(cal.SelectedDate.Year, cal.SelectedDate.Month, 1);
            w.Write("<table id=\"" + ClientID + "\" class=\"dpn\" style=\"border-collapse:collapse;text-align:center\"><tr>"
                + "<td>" + Link(cal, month.AddMonths(-1), "&lt;") + "</td><td colspan=\"5\">" + month.ToString("yyyy年M月") + "</td><td>" + Link(cal, month.AddMonths(1), "&gt;") + "</td></tr><tr>");
            foreach (string d in new[] { "一", "二", "三", "四", "五", "六", "日" }) w.Write("<th>" + d + "</th>");
            w.Write("</tr>");
            DateTime day = month.AddDays(-(((int)month.DayOfWeek + 6) % 7));
            for (int r = 0; r < 6; r++)
            {
                w.Write("<tr>");
                for (int c = 0; c < 7; c++, day = day.AddDays(1))
                {
                    bool shown = day >= start && day < start.AddDays(cal.Days);
                    w.Write("<td style=\"padding:2px 4px;" + (shown ? "background:#cde;" : "") + (day.Month != month.Month ? "color:#aaa;" : "") + "\">" + Link(cal, day, day.Day.ToString()) + "</td>");
                }
                w.Write("</tr>");
            }
            w.Write("</table>");
        }

        static string Link(DayPilotCalendar cal, DateTime day, string text)
        {
            string json = "{\"type\":\"command\",\"command\":\"navigate\",\"data\":{\"start\":\"" + day.ToString("yyyy-MM-ddTHH:mm:ss") + "\",\"end\":\"" + day.AddDays(cal.Days).ToString("yyyy-MM-ddTHH:mm:ss") + "\"}}";
            return "<a href=\"#\" style=\"color:inherit\" onclick=\"" + cal.PostBackScript(json) + ";return false;\">" + text + "</a>";
        }
    }
}

namespace DayPilot.Web.Ui.Events
{
    public class TagCollection
    {
        readonly string[] tags;
        public TagCollection(string[] tags) { this.tags = tags; }
        public int Count { get { return tags.Length; } }
        public string this[int index] { get { return tags[index]; } }
    }

    public class BeforeEventRenderEventArgs : EventArgs
    {
        public BeforeEventRenderEventArgs(TagCollection tag)
        {
            Tag = tag;
            EventDeleteEnabled = EventMoveEnabled = EventResizeEnabled = EventClickEnabled = EventRightClickEnabled = true;
        }
        public TagCollection Tag { get; private set; }
        public string DurationBarColor { get; set; }
        public string BorderColor { get; set; }
        public string BackgroundColor { get; set; }
        public bool EventDeleteEnabled { get; set; }
        public bool EventMoveEnabled { get; set; }
        public bool EventResizeEnabled { get; set; }
        /// <summary>Click: here the double-click that renames the event.</summary>
        public bool EventClickEnabled { get; set; }
        public bool EventRightClickEnabled { get; set; }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string command, Hashtable data) { Command = command; Data = data; }
        public string Command { get; private set; }
        public Hashtable Data { get; private set; }
    }

    public class EventDeleteEventArgs : EventArgs
    {
        public EventDeleteEventArgs(string value) { Value = value; }
        public string Value { get; private set; }
    }

    public class EventEditEventArgs : EventArgs
    {
        public EventEditEventArgs(string value, string newText, TagCollection tag) { Value = value; NewText = newText; Tag = tag; }
        public string Value { get; private set; }
        public string NewText { get; private set; }
        public TagCollection Tag { get; private set; }
    }

    public class EventMoveEventArgs : EventArgs
    {
        public EventMoveEventArgs(string value, DateTime newStart, DateTime newEnd) { Value = value; NewStart = newStart; NewEnd = newEnd; }
        public string Value { get; private set; }
        public DateTime NewStart { get; private set; }
        public DateTime NewEnd { get; private set; }
    }

    public class EventResizeEventArgs : EventArgs
    {
        public EventResizeEventArgs(string value, DateTime newStart, DateTime newEnd) { Value = value; NewStart = newStart; NewEnd = newEnd; }
        public string Value { get; private set; }
        public DateTime NewStart { get; private set; }
        public DateTime NewEnd { get; private set; }
    }
}

namespace DayPilot.Web.Ui.Enums { }
namespace DayPilot.Web.Ui.Data { }
namespace DayPilot.Web.Ui.Data.Events { }
