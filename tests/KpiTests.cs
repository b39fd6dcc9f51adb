/*
 * Exercises KPI scoring, project weights, my KPI, the KPI reports and my statistics through
 * Browser, mostly signed in as the admin. Logs are written through the mobile addlog endpoint, and
 * users and projects are made with the ProjectTests helpers. ScoredDay builds the fixture shared
 * by two tests: a new user shares a project with the admin, logs one June day four years back, and
 * the admin scores that day 9. Row reads a table row by its header cell so month columns can be
 * indexed from 0. Report pages switch year or month by postbacks on ddl_year and lb_m buttons.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>KPI workbench, project weights, my KPI, KPI reports, my statistics.</summary>
[Collection("site")]
public class KpiTests(Site site)
{
    /// <summary>
    /// The naming-container prefix of controls in the content placeholder; it is joined to control
    /// ids to form posted field names.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>Writes a project log entry for a user the way the mobile client does.</summary>
    static Task AddLog(Browser b, string date, string hours, string desc, int pid = 0, string pname = "", string uid = "1") =>
        b.Get($"m/ajax/addlog.aspx?cid=0&pid={pid}&pname={Uri.EscapeDataString(pname)}&cname=&uid={uid}&username=u{uid}&logdate={date}&during={hours}&desc={Uri.EscapeDataString(desc)}&prio=&types=");

    /// <summary>A new user, in a project with the admin, who logged a day in June four years ago that the admin scored 9; returns (name, uid, day).</summary>
    static async Task<(string, string, DateTime)> ScoredDay()
    {
        // A unique login name made of "kh" and six hex characters.
        var name = "kh" + Guid.NewGuid().ToString("N")[..6];
        var uid = await ProjectTests.AddUser(name);
        var admin = await Site.Login();
        // The project gets a new manager-role user as its manager, and the admin (uid 1) and the
        // new user are then added as members.
        var pid = await ProjectTests.AddProject(admin, "考核" + name, await ProjectTests.AddUser("m" + name, "manager"));
        await ProjectTests.AddMembers(admin, pid, "1", uid);
        // June 10 four years before the current year. June has 30 days, which the month views
        // later count.
        var day = new DateTime(DateTime.Today.Year - 4, 6, 10);
        await AddLog(await Site.Login(name, "p1"), day.ToString("yyyy-MM-dd"), "2", "六月的日志", uid: uid);
        // Opens the scoring page for that user and day.
        await admin.Get($"worklog/ajax_comm.aspx?khuid={uid}&khdate={day:yyyy-MM-dd}");
        // rbl_9 selects the score 9. The comment contains markup so the pages can be checked for
        // HTML encoding.
        await admin.Submit("btnsubmit", new() { ["point"] = "rbl_9", ["txt_comm"] = "<b>好样的</b>" + name });
        return (name, uid, day);
    }

    /// <summary>The cells of the table row that starts with the given header.</summary>
    static string[] Row(string html, string header) =>
        Regex.Matches(Regex.Match(html, Regex.Escape(header) + "</th>(.*?)</tr>").Groups[1].Value, "<td>(.*?)</td>").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public async Task Workbench_ScoresAProjectWeekThatThenShowsInMyScoreList()
    {
        var b = await Site.Login();
        // Next excludes its upper bound, so the value lies between 10000 and 99998. It serves as
        // the project id and as the name suffix.
        var pid = Random.Shared.Next(10000, 99999);
        await AddLog(b, DateTime.Today.ToString("yyyy-MM-dd"), "3", "本周工作", pid, "考评项目" + pid);
        await b.Get("worklog/addlotuser.aspx");
        // The picker posts "1:admin", adding the admin to the users under assessment.
        await b.Submit("Close", new() { ["BhMover1"] = "1:admin" });
        await b.Get("worklog/kpi_user.aspx");
        Assert.Contains("<td>管理员</td>", b.Html);

        await b.Get("worklog/kpi_kh.aspx");
        // The lookahead finds the hidden input whose value is the project id and captures its
        // repeater item id, giving a prefix such as P + "rpt_project$ctl03$".
        var item = P + "rpt_project$" + Regex.Match(b.Html, $"<input(?=[^>]*value=\"{pid}\")[^>]*rpt_project\\$(ctl\\d+)\\$hf_projid\"").Groups[1].Value + "$";
        // Submits that item's score form view with score 9 and a unique comment.
        await b.Submit(item + "fv_point$btn_point", new() { [item + "fv_point$ddl_point"] = "9", [item + "fv_point$txt_comm"] = "按时完成" + pid });
        Assert.Contains($"<div class=comtxt>按时完成{pid} by.管理员</div> <img class=a_comm1 src=images/audit/9.gif>", b.Html);

        await b.Get("worklog/kpi_kh.aspx");
        Assert.Contains($"按时完成{pid} by.管理员", b.Html);
        // Once scored, the item no longer renders its score form.
        Assert.DoesNotContain(item + "fv_point", b.Html);
        await b.Get("worklog/my_kpi.aspx");
        Assert.Matches($"<td>考评项目{pid}</td><td>9</td><td>按时完成{pid}</td><td>管理员</td>", b.Html);
    }

    [Fact]
    public async Task Workbench_ChoosingAMonthListsItsWeeksFromMonday()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpi_kh.aspx");
        // Selecting month 3 posts back through the drop-down's AutoPostBack.
        await b.PostBack(P + "ddl_month", values: new() { [P + "ddl_month"] = "3" });
        var first = new DateTime(DateTime.Today.Year, 3, 1);
        // The week list starts on the Monday on or before March 1, using the same formula as for
        // weekdays elsewhere: (d+6)%7 days back.
        var monday = first.AddDays(-(((int)first.DayOfWeek + 6) % 7));
        Assert.Matches($"_active_\"[^>]*>{monday:MM/dd} - {monday.AddDays(6):MM/dd}<", b.Html);
        // The fifth week runs from that Monday plus 28 days to plus 34.
        Assert.Contains($">{monday.AddDays(28):MM/dd} - {monday.AddDays(34):MM/dd}<", b.Html);
        Assert.Single(Regex.Matches(b.Html, "_active_"));
    }

    [Fact]
    public async Task ProjectRate_SavesTheWeightsAndSkipsOneThatIsNoNumber()
    {
        var name = "权重" + Guid.NewGuid().ToString("N")[..6];
        var mgrid = await ProjectTests.AddUser(name, "manager");
        var admin = await Site.Login();
        var pid = await ProjectTests.AddProject(admin, name, mgrid);
        var other = await ProjectTests.AddProject(admin, name + "乙", mgrid);
        await admin.Get("worklog/kpi_proj_rate.aspx");
        // Finds a project's row by its id cell, with two cells between; group 1 is the rate
        // input's value and group 2 is its posted name.
        Match Rate(string id) => Regex.Match(admin.Html, $"<td>{id}</td><td>[^<]*</td><td>[^<]*</td><td><input[^>]*value=\"([^\"]*)\" name=\"([^\"]*txt_rate)\"");
        var otherRate = Rate(other).Groups[1].Value;
        // "abc" is not a number, and the other project's rate is expected to stay as it was.
        await admin.Submit(P + "lb_update", new() { [Rate(pid).Groups[2].Value] = "1.5", [Rate(other).Groups[2].Value] = "abc" });
        Assert.Contains("alert('操作成功')", admin.Html);
        await admin.Get("worklog/kpi_proj_rate.aspx");
        // Rates are shown with two decimals, so 1.5 reads back as "1.50".
        Assert.Equal("1.50", Rate(pid).Groups[1].Value);
        Assert.Equal(otherRate, Rate(other).Groups[1].Value);
    }

    [Fact]
    public async Task ProjectRate_ShowsAllProjectsToAnAdministratorAndOthersOnlyTheirOwn()
    {
        var name = "rate" + Guid.NewGuid().ToString("N")[..6];
        var mgrid = await ProjectTests.AddUser("m" + name, "manager");
        // A supervisor who is not an admin creates one project here, and the admin creates
        // another.
        await ProjectTests.AddUser(name, "supervisor");
        var user = await Site.Login(name, "p1");
        await ProjectTests.AddProject(user, "自建" + name, mgrid);
        var admin = await Site.Login();
        await ProjectTests.AddProject(admin, "他建" + name, mgrid);
        await user.Get("worklog/kpi_proj_rate.aspx");
        Assert.Contains("自建" + name, user.Html);
        Assert.DoesNotContain("他建" + name, user.Html);
        await admin.Get("worklog/kpi_proj_rate.aspx");
        Assert.Contains("自建" + name, admin.Html);
        Assert.Contains("他建" + name, admin.Html);
    }

    [Fact]
    public async Task DailyScore_ShowsInMyKpiMonthAndMyYearlyStatistics()
    {
        var (name, uid, day) = await ScoredDay();
        var b = await Site.Login(name, "p1");
        await b.Get("worklog/mykpi.aspx");
        // Choose the fixture's year, then June.
        await b.PostBack(P + "ddl_year", values: new() { [P + "ddl_year"] = day.Year.ToString() });
        await b.PostBack(P + "lb_m6");
        Assert.Matches("class=\"btn btn-flat btn-xs bg-green\"[^>]*>6月<", b.Html);
        // The day 10 row shows the log icon, the score-9 image, the scorer, the scoring date
        // (today, MM-dd) and the HTML-encoded comment.
        Assert.Contains($"<td>10日</td><td><img src=images/0.gif title='已写日志'></td><td><img src=images/audit/9.s.gif></td><td>管理员</td><td>{DateTime.Today:MM-dd}</td><td>&lt;b&gt;好样的&lt;/b&gt;{name}</td>", b.Html);
        Assert.Contains($"Pop('viewmylog.aspx?uid={uid}&dt={day:yyyy-MM-dd}'", b.Html);
        // June stops at day 30.
        Assert.Contains("<td>30日</td>", b.Html);
        Assert.DoesNotContain("<td>31日</td>", b.Html);

        await b.Get("worklog/stat_report.aspx");
        // On this page the lb_m buttons pick years. lb_m5 shows three years back in the statistics
        // test, so lb_m4 shows the fixture's year, and index 5 of a row is June.
        await b.PostBack(P + "lb_m4");
        Assert.Equal("9.00", Row(b.Html, "考评分数")[5]);
        Assert.Equal("1", Row(b.Html, "日志数量(个)")[5]);
    }

    [Fact]
    public async Task DailyScore_ShowsInTheYearlyMatrixAndTheTeamCalendarOfMyProjectMates()
    {
        var (name, uid, day) = await ScoredDay();
        var b = await Site.Login();
        await b.Get($"worklog/kpi_rpt.aspx?year={day.Year}");
        // One cell per month: June holds "9分", with five empty cells before it and six after.
        Assert.Matches($"<tr><td>名{name}</td>(<td></td>){{5}}<td>9分</td>(<td></td>){{6}}</tr>", b.Html);

        await b.Get("worklog/rpt_intro.aspx");
        await b.PostBack(P + "ddl_year", values: new() { [P + "ddl_year"] = day.Year.ToString() });
        await b.PostBack(P + "lb_m6");
        var row = Regex.Match(b.Html, $"<tr><td>名{name}</td>(.*?)</tr>").Groups[1].Value;
        var cells = Regex.Matches(row, "<td[^>]*>(.*?)</td>").Select(m => m.Groups[1].Value).ToArray();
        // One cell per day of June: index 9 is day 10 and index 10 is day 11, which is empty.
        Assert.Equal(30, cells.Length);
        Assert.Contains($"Pop('viewmylog.aspx?uid={uid}&dt={day:yyyy-MM-dd}'", cells[9]);
        Assert.Contains("data-point=9><br>9分", cells[9]);
        Assert.Equal("&nbsp;", cells[10]);
    }

    [Fact]
    public async Task StatReport_CountsMyLogsAndHoursPerMonthOfTheChosenYear()
    {
        var name = "st" + Guid.NewGuid().ToString("N")[..6];
        var uid = await ProjectTests.AddUser(name);
        var b = await Site.Login(name, "p1");
        // Logs three years back, so data from other tests doesn't mix in.
        var year = DateTime.Today.Year - 3;
        await AddLog(b, $"{year}-05-12", "2.5", "统计一", uid: uid);
        await AddLog(b, $"{year}-11-13", "1", "统计二", uid: uid);
        await AddLog(b, $"{year}-11-14", "3", "统计三", uid: uid);
        await b.Get("worklog/stat_report.aspx");
        await b.PostBack(P + "lb_m5");
        Assert.Matches($"bg-green\"[^>]*>{year}<", b.Html);
        // May has one log and November two; months without logs show "--".
        Assert.Equal(new[] { "--", "--", "--", "--", "1", "--", "--", "--", "--", "--", "2", "--" }, Row(b.Html, "日志数量(个)"));
        // November's hours are 1 + 3 = 4, shown with two decimals.
        Assert.Equal("4.00", Row(b.Html, "日志时长（小时）")[10]);
        // The chart data carries the same total, keyed by month number.
        Assert.Contains("{\"name\":\"11\",\"y\":4.00,\"group\":\"日志时长\"}", b.Html);
    }

    [Fact]
    public async Task KpiRpt_ChangingTheYearReloadsTheMatrixForIt()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpi_rpt.aspx");
        var year = (DateTime.Today.Year - 1).ToString();
        // Changing the year redirects to the page with that year in the query string.
        await b.PostBack(P + "ddl_year", values: new() { [P + "ddl_year"] = year });
        Assert.EndsWith("kpi_rpt.aspx?year=" + year, b.Url);
        Assert.Contains($"<option selected=\"selected\" value=\"{year}\">", b.Html);
    }

    [Fact]
    public async Task TaskPoints_ShowsTheChosenMonth()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpi.aspx");
        // lb_m2 picks February.
        await b.PostBack(P + "lb_m2");
        Assert.Matches("class=\"btn btn-flat btn-xs bg-green\"[^>]*>2月<", b.Html);
        Assert.Contains("本月没有分配的任务", b.Html);
    }

    [Fact]
    public async Task TeamCalendar_ShowsEveryDayOfTheChosenMonth()
    {
        var b = await Site.Login();
        await b.Get("worklog/rpt_intro.aspx");
        await b.PostBack(P + "lb_m2");
        // 28 or 29 days, depending on the current year.
        var days = DateTime.DaysInMonth(DateTime.Today.Year, 2);
        Assert.Contains("人员\\日期", b.Html);
        // The last day's cell class depends on its weekday, so "weekend" is replaced before
        // matching.
        Assert.Contains($"<td class=normal>{days}</td>", b.Html.Replace("weekend", "normal"));
        Assert.DoesNotContain($">{days + 1}</td>", b.Html);
    }

    [Fact]
    public async Task TeamReport_ListsEachDayWithItsWeekday()
    {
        var b = await Site.Login();
        var item = "<b>粗</b>" + Guid.NewGuid().ToString("N")[..6];
        await b.Get("worklog/Log.aspx");
        // Adds a log through Log.aspx dated Tuesday, March 3, 2026. Its description contains
        // markup so the report's encoding can be checked.
        await b.Submit(P + "AddEntry", new() { [P + "txt_description"] = item, [P + "txt_logdate"] = "2026-03-03", ["hf_color"] = "#ff9999" });
        await b.Get("worklog/kpitable.aspx");
        // Builds a day-by-day report from March 2 to March 4.
        await b.Submit(P + "btn_gen", new() { [P + "ddl_listbox"] = "1", [P + "txt_from"] = "2026-03-02", [P + "txt_end"] = "2026-03-04", [P + "ddl_types"] = "day" });
        Assert.Contains("<div class=date>2026-03-02</div>周一", b.Html);
        Assert.Contains("<div class=date>2026-03-04</div>周三", b.Html);
        // The end date is included, and no later day is listed.
        Assert.DoesNotContain("2026-03-05", b.Html);
        Assert.Contains(".</span>" + System.Net.WebUtility.HtmlEncode(item) + "<span class=user>", b.Html);
        // The same range grouped by person lists the description under the person's name.
        await b.Submit(P + "btn_gen", new() { [P + "ddl_listbox"] = "1", [P + "txt_from"] = "2026-03-02", [P + "txt_end"] = "2026-03-04", [P + "ddl_types"] = "people" });
        Assert.Contains("<div class=thename>  " + System.Net.WebUtility.HtmlEncode(item) + "(", b.Html);
    }
}
