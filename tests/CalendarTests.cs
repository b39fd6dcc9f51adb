/*
 * Exercises my calendar, colleagues' calendars, calendar sharing and the user picker through
 * Browser, and registers fresh users in every test. New opens the new-event modal page and
 * confirms it. Act posts a JSON command to the calendar control as its postback argument. Event
 * and Value scrape an event's div and its data-value id out of the rendered calendar, returning ""
 * when the event is absent, which the tests check with Assert.Empty and NotEmpty. Times are built
 * from this week's Monday so events fall in the week the calendar shows by default.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>My calendar, colleagues' calendars, calendar sharing.</summary>
[Collection("site")]
public class CalendarTests(Site site)
{
    /// <summary>
    /// This is the calendar control's full UniqueID on the content page, sent as __EVENTTARGET by
    /// Act.
    /// </summary>
    const string Calendar = "ctl00$ContentPlaceHolder1$DayPilotCalendar1";
    static readonly DateTime Today = DateTime.Today;
    /// <summary>
    /// DayOfWeek counts Sunday as 0, so (d+6)%7 gives the days since Monday: Wednesday (3) goes
    /// back 2 days and Sunday (0) goes back 6.
    /// </summary>
    static readonly DateTime Monday = Today.AddDays(-(((int)Today.DayOfWeek + 6) % 7));

    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..6];
    /// <summary>
    /// Local time without a zone; the same form goes into query strings and calendar commands.
    /// </summary>
    static string Iso(DateTime t) => t.ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>
    /// Registration returns a browser the tests go on using as the new user, so it is expected to
    /// leave that user signed in.
    /// </summary>
    static async Task<Browser> Register(string username, string dept)
    {
        var browser = new Browser();
        await browser.Get("register.aspx");
        // The password "p1" lets Site.Login sign the user in again later. Other users look for the
        // display name, which is "显示" plus the username.
        await browser.Submit("submit", new() { ["username"] = username, ["password"] = "p1", ["confirmpassword"] = "p1",
            ["email"] = username + "@example.com", ["txt_displayname"] = "显示" + username, ["txt_department"] = dept });
        return browser;
    }

    /// <summary>What the calendar's "new event" / "new meeting" menu opens in its modal, filled in and confirmed.</summary>
    static async Task New(Browser browser, string name, DateTime start, DateTime end, Dictionary<string, string> values = null, bool meeting = false)
    {
        // eventtype=meeting opens the modal in its meeting form.
        await browser.Get($"worklog/_new.aspx?start={Iso(start)}&end={Iso(end)}" + (meeting ? "&eventtype=meeting" : ""));
        // The caller's values are copied, and the name is set last so it always wins.
        await browser.Submit("ButtonOK", new(values ?? new()) { ["TextBoxName"] = name });
        // The modal page answers a successful save with this close script.
        Assert.Contains("p.ModalClosed(\"OK\")", browser.Html);
    }

    /// <summary>
    /// An object such as { type = "move", value = id, ... } is serialized to JSON and sent as
    /// __EVENTARGUMENT.
    /// </summary>
    static Task Act(Browser browser, object action) => browser.PostBack(Calendar, JsonSerializer.Serialize(action));

    /// <summary>
    /// Matches the first event div whose data-text contains the name, which is escaped for regex
    /// use.
    /// </summary>
    static string Event(string html, string name) => Regex.Match(html, "<div class=\"dpc_e\"[^>]*data-text=\"[^\"]*" + Regex.Escape(name) + "[^>]*>").Value;
    /// <summary>
    /// Returns the digits of the event's data-value, or "" if the event is not rendered.
    /// </summary>
    static string Value(string html, string name) => Regex.Match(Event(html, name), "data-value=\"(\\d+)\"").Groups[1].Value;

    [Fact]
    public async Task NewEvent_ClosesTheModal_AndShowsInMyWeek()
    {
        var browser = await Register(Unique("cal"), "日程");
        // Wednesday of this week, 10:00 to 11:00; hf_color becomes the event's background.
        await New(browser, "周报评审", Monday.AddDays(2).AddHours(10), Monday.AddDays(2).AddHours(11), new() { ["hf_color"] = "#c8f0c0" });

        await browser.Get("worklog/Calendar_My.aspx");
        Assert.Contains("background:#c8f0c0", Event(browser.Html, "周报评审"));
        // The event's text begins with its start time.
        Assert.Contains("10:00 周报评审", browser.Html);
    }

    [Fact]
    public async Task Event_IsRenamedMovedResizedAndDeleted_ThroughTheCalendar()
    {
        var browser = await Register(Unique("cal"), "日程");
        // Tuesday of this week at 9:00.
        var start = Monday.AddDays(1).AddHours(9);
        await New(browser, "改动前", start, start.AddHours(1));
        await browser.Get("worklog/Calendar_My.aspx");
        var id = Value(browser.Html, "改动前");

        await Act(browser, new { type = "edit", value = id, text = "改动后" });
        Assert.NotEmpty(Event(browser.Html, "改动后"));
        // the stored times, as the day's list of the API shows them to me
        var day = start.AddDays(1).ToString("yyyy-MM-dd");
        // Submit reads the form from the current Html, so after the API call the calendar page is
        // loaded again before the next Act posts back.
        async Task<string> Times()
        {
            var json = await browser.Get($"api/event_action.aspx?t=get&date={day}&start=00:00");
            await browser.Get("worklog/Calendar_My.aspx");
            return json;
        }
        // Moves from Tuesday 9:00 to Wednesday 14:00 (one day and five hours later). The one-hour
        // length is kept, giving 14:00 to 15:00.
        await Act(browser, new { type = "move", value = id, from = Iso(start), to = Iso(start.AddDays(1).AddHours(5)) });
        Assert.Contains("14:00 改动后", browser.Html);
        Assert.Contains($"\"starttime\":\"{day} 14:00:00\",\"endtime\":\"{day} 15:00:00\"", await Times());
        // Resize sends only the new end, Wednesday 16:00 (one day and seven hours after the
        // start), so the start stays at 14:00.
        await Act(browser, new { type = "resize", value = id, to = Iso(start.AddDays(1).AddHours(7)) });
        Assert.Contains($"\"starttime\":\"{day} 14:00:00\",\"endtime\":\"{day} 16:00:00\"", await Times());
        await Act(browser, new { type = "delete", value = id });
        Assert.Empty(Event(browser.Html, "改动后"));
    }

    [Fact]
    public async Task Meeting_ShowsForItsAttendees_ReadOnly()
    {
        var host = await Register(Unique("host"), "日程");
        var guest = Unique("guest");
        var guestBrowser = await Register(guest, "日程");
        // Thursday of this week, 14:00 to 15:00. The attendees are split by a fullwidth semicolon,
        // and the unknown name is not expected to stop the save.
        await New(host, "季度会议", Monday.AddDays(3).AddHours(14), Monday.AddDays(3).AddHours(15),
            new() { ["txt_attantsnames"] = guest + "；nobody" }, meeting: true);

        await guestBrowser.Get("worklog/Calendar_My.aspx");
        var ev = Event(guestBrowser.Html, "季度会议");
        // The attendee's copy is labelled as a meeting request with the host's display name.
        Assert.Contains("[meeting request by 显示host", ev);
        // Without data-move the event can't be dragged by the guest.
        Assert.DoesNotContain("data-move", ev);
        // Searches from the event div to the first closing div for the dpc_x class, which is
        // expected to be absent.
        Assert.DoesNotContain("dpc_x", Regex.Match(guestBrowser.Html, Regex.Escape(ev) + ".*?</div>").Value);
        // The guest's delete command is expected to leave the meeting in place.
        await Act(guestBrowser, new { type = "delete", value = Value(guestBrowser.Html, "季度会议") });
        await guestBrowser.Get("worklog/Calendar_My.aspx");
        Assert.NotEmpty(Event(guestBrowser.Html, "季度会议"));

        await host.Get("worklog/Calendar_My.aspx");
        Assert.Contains("data-move", Event(host.Html, "季度会议"));
    }

    [Fact]
    public async Task Navigator_ShowsTheChosenWeek_WithAnEventFromItsFirstMinute()
    {
        var browser = await Register(Unique("cal"), "日程");
        // Next Monday at 00:00, which falls outside the week shown by default.
        var next = Monday.AddDays(7);
        await New(browser, "周一零点", next, next.AddMinutes(30));
        await browser.Get("worklog/Calendar_My.aspx");
        Assert.Empty(Event(browser.Html, "周一零点"));

        // Navigates to a range starting next Wednesday. The calendar is expected to show the whole
        // week from next Monday, whose month and day the asserts look for.
        await Act(browser, new { type = "command", command = "navigate", data = new { start = Iso(next.AddDays(2)), end = Iso(next.AddDays(9)) } });
        Assert.Contains(next.ToString("M月d日"), browser.Html);
        Assert.Contains("00:00 周一零点", browser.Html);
        // A refresh keeps the navigated week, so the event stays visible.
        await Act(browser, new { type = "command", command = "refresh" });
        Assert.NotEmpty(Event(browser.Html, "周一零点"));
    }

    [Fact]
    public async Task MatesCalendar_ShowsAColleaguesPublicEventsOnly_AndTheirCard()
    {
        // A fresh department name means these two users are the only colleagues in it.
        var dept = Unique("部门");
        var me = await Register(Unique("me"), dept);
        var mate = Unique("mate");
        var mateBrowser = await Register(mate, dept);
        await New(mateBrowser, "公开安排", Today.AddHours(8), Today.AddHours(9));
        // The second event overrides cb_ispublic, and the test expects the colleague not to see
        // it.
        await New(mateBrowser, "私人安排", Today.AddHours(10), Today.AddHours(11), new() { ["cb_ispublic"] = "" });

        await me.Get("worklog/Calendar_Mate.aspx");
        Assert.Contains("显示" + mate, me.Html);
        // Posts the search with one day chosen and today's date, so today's events are rendered.
        await me.Submit("ctl00$ContentPlaceHolder1$txt_search", new() { ["ctl00$ContentPlaceHolder1$txt_day"] = Today.ToString("yyyy-MM-dd"), ["ctl00$ContentPlaceHolder1$ddl_day"] = "1" });
        Assert.NotEmpty(Event(me.Html, "公开安排"));
        Assert.Empty(Event(me.Html, "私人安排"));

        // ctl00 is the first repeater item; with a fresh department that item is expected to be
        // the colleague.
        await me.PostBack("ctl00$ContentPlaceHolder1$rpt_users$ctl00$lb_userinfo");
        Assert.Contains(mate + "@example.com", me.Html);
        Assert.Contains(dept, me.Html);
    }

    [Fact]
    public async Task Sharing_DepartmentAccessAndDefaultPublic_AreSwitchedOff()
    {
        var dept = Unique("部门");
        var me = await Register(Unique("me"), dept);
        await Register(Unique("mate"), dept);
        await me.Get("worklog/Calendar_My.aspx");
        // The sharing page's link, including the user's own uid, is read from the calendar page.
        await me.Get("Portal/" + Regex.Match(me.Html, "TabSecrity.aspx\\?uid=\\d+").Value);
        Assert.Contains("id=\"cb_defaultpub\" type=\"checkbox\" name=\"cb_defaultpub\" checked", me.Html);
        // the switch is the viewer's own: with it off I no longer see my department's calendars
        Assert.Contains("<label for=\"cb_allowdept\">查看本部门同事的公开日程</label>", me.Html);

        // Each checkbox posts back on its own, with an empty value posted for it.
        await me.PostBack("cb_allowdept", values: new() { ["cb_allowdept"] = "" });
        await me.PostBack("cb_defaultpub", values: new() { ["cb_defaultpub"] = "" });
        Assert.DoesNotContain("checked", Regex.Match(me.Html, "<input id=\"cb_allowdept\"[^>]*>").Value);
        await me.Get($"worklog/_new.aspx?start={Iso(Today.AddHours(9))}&end={Iso(Today.AddHours(10))}");
        // After the default-public switch goes off, a new event's cb_ispublic box is no longer
        // pre-checked.
        Assert.DoesNotContain("checked", Regex.Match(me.Html, "<input id=\"cb_ispublic\"[^>]*>").Value);
        await me.Get("worklog/Calendar_Mate.aspx");
        // Every registered colleague's display name starts with this text, so no colleague is
        // listed.
        Assert.DoesNotContain("显示mate", me.Html);
    }

    [Fact]
    public async Task Sharing_AUserGrantedAccess_SeesMyCalendar_UntilTheGrantIsDeleted()
    {
        var owner = Unique("own");
        // The two users get different fresh departments, so the viewer can only reach the owner's
        // calendar through the grant.
        var ownerBrowser = await Register(owner, Unique("部门"));
        var viewer = Unique("view");
        await Register(viewer, Unique("部门"));
        await ownerBrowser.Get("Portal/Tabsecrityadd.aspx");
        // The image button named Add posts as Add.x and Add.y coordinates, hence the null button.
        // The user list is comma-wrapped, in the form the picker returns.
        await ownerBrowser.Submit(null, new() { ["rpt_roletype"] = "user", ["txt_user"] = "," + viewer + ",", ["Add.x"] = "5", ["Add.y"] = "5" });
        Assert.Contains("window.opener.window.location.reload()", ownerBrowser.Html);

        // The viewer signs in anew because the registration browser was discarded.
        var viewerBrowser = await Site.Login(viewer, "p1");
        await viewerBrowser.Get("worklog/Calendar_Mate.aspx");
        Assert.Contains("显示" + owner, viewerBrowser.Html);

        await ownerBrowser.Get("worklog/Calendar_My.aspx");
        await ownerBrowser.Get("Portal/" + Regex.Match(ownerBrowser.Html, "TabSecrity.aspx\\?uid=\\d+").Value);
        Assert.Contains(viewer, ownerBrowser.Html);
        // Delete$0 removes the first grid row, which is the only grant.
        await ownerBrowser.PostBack("GridView1", "Delete$0");
        Assert.DoesNotContain(viewer, ownerBrowser.Html);
        viewerBrowser = await Site.Login(viewer, "p1");
        await viewerBrowser.Get("worklog/Calendar_Mate.aspx");
        Assert.DoesNotContain("显示" + owner, viewerBrowser.Html);
    }

    [Fact]
    public async Task Picker_ReturnsTheChosenUsersOrRolesToTheOpener()
    {
        var name = Unique("pick");
        var browser = await Register(name, "日程");
        // type=group lists roles, and manager is among them.
        await browser.Get("Portal/Popup.aspx?type=group");
        Assert.Contains("<option value=\"manager\">", browser.Html);

        await browser.Get("Portal/Popup.aspx?type=user");
        // Searching by the unique name leaves exactly one option.
        await browser.Submit("Search", new() { ["txtAD"] = name });
        Assert.Single(Regex.Matches(browser.Html, "<option value="));
        // BhMover1 carries the chosen "value:text" pairs separated by commas, and its left list is
        // posted empty.
        await browser.Submit("Close", new() { ["BhMover1"] = $"{name}:{name},admin:admin", ["BhMover1$left"] = "" });
        // The returned script appends the names to the opener's txt_user between commas, the form
        // the grant page accepts.
        Assert.Contains($"getElementById('txt_user').value+',{name},admin,'", browser.Html);
    }
}
