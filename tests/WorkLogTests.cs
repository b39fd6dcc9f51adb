/*
 * Drives the site's work-log pages end to end through a logged-in Browser and checks the returned
 * HTML, alerts and URLs. Project and WriteLog set up the data: Project creates a project with a
 * lazily created manager, two ordered categories and the admin as member, then reads the category
 * ids from My_Log's dropdown. WriteLog logs in again and posts an entry through that same page.
 * Each test makes its own data with Unique names, so tests sharing the "site" collection match
 * only their own entries. Posted field and button names are the pages' WebForms control names,
 * most of them prefixed with C.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Work logs: project log, work items, log calendar, day view and review, mates' logs, team matrix, weekly report, summaries.</summary>
[Collection("site")]
public class WorkLogTests(Site site)
{
    /// <summary>
    /// The naming-container prefix that WebForms puts on controls inside the content placeholder.
    /// Posted names must carry it or the page ignores the field or button.
    /// </summary>
    const string C = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// For example, Unique("p") gives "p" followed by the first 8 hex digits of a GUID's "N" form,
    /// such as "p3f2a9c1b".
    /// </summary>
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8];
    /// <summary>
    /// The ISO date form that the date text boxes and the dt query parameter take.
    /// </summary>
    static string Today => DateTime.Today.ToString("yyyy-MM-dd");

    /// <summary>
    /// Lazy, so one manager user is created on first use and every project reuses it. The cached
    /// Task means later awaits get the same result without adding another user.
    /// </summary>
    static readonly Lazy<Task<string>> Manager = new(() => ProjectTests.AddUser(Unique("pm"), "manager"));

    /// <summary>A project (Project_Addedit, Project_AddMembers) with the admin as member and two categories; returns their ids.</summary>
    static async Task<(string pid, string cat1, string cat2)> Project(string name)
    {
        var admin = await Site.Login();
        var pid = await ProjectTests.AddProject(admin, name, await Manager.Value);
        // Submits on the page the admin browser is on after AddProject. The order ids 1 and 2 fix
        // the two categories' order.
        await admin.Submit(C + "lb_addcat", new() { [C + "txt_catname"] = name + "开发", [C + "txt_orderid"] = "1" });
        await admin.Submit(C + "lb_addcat", new() { [C + "txt_catname"] = name + "测试", [C + "txt_orderid"] = "2" });
        // "1" is the user id the tests use for the admin, as in the uid=1 links checked below.
        await ProjectTests.AddMembers(admin, pid, "1");
        await admin.Get("worklog/My_Log.aspx");
        // Choosing the project by postback fills the category dropdown for it. Cat reads an
        // option's value by its exact text and returns "" when no option matches.
        await admin.PostBack(C + "ddl_projectlist", "", new() { [C + "ddl_projectlist"] = pid });
        string Cat(string cat) => Regex.Match(admin.Html, "<option value=\"(\\d+)\">" + cat + "</option>").Groups[1].Value;
        return (pid, Cat(name + "开发"), Cat(name + "测试"));
    }

    /// <summary>Writes a project log entry through My_Log.aspx and returns the browser on that page.</summary>
    static async Task<Browser> WriteLog(string pid, string cat, string text, string date, string type = "日志")
    {
        // Logs in afresh on every call, so the returned browser is separate from the one Project
        // used.
        var browser = await Site.Login();
        await browser.Get("worklog/My_Log.aspx");
        await browser.PostBack(C + "ddl_projectlist", "", new() { [C + "ddl_projectlist"] = pid });
        // Posts every entry field together. Passing cat as "" is how an entry is sent with no
        // category.
        await browser.PostBack(C + "AddEntry", "", new() { [C + "ddl_categoryList"] = cat, [C + "txt_entrydate"] = date,
            [C + "txt_description"] = text, [C + "rbl_types"] = type, [C + "txt_attach"] = "" });
        return browser;
    }

    [Fact]
    public async Task MyLog_WritesSearchesEditsDeletesAndExportsMyEntries()
    {
        var (pid, cat1, _) = await Project(Unique("p"));
        var text = Unique("日志");
        var browser = await WriteLog(pid, cat1, text, Today);
        Assert.Contains(text, browser.Html);
        var other = Unique("日志");
        await WriteLog(pid, cat1, other, Today);

        // The key search must show only the matching entry, even though another entry shares its
        // day and category.
        await browser.Submit(C + "btn_search", new() { [C + "txt_key"] = text });
        Assert.Contains("<td>" + text + "</td>", browser.Html);
        Assert.DoesNotContain("<td>" + other + "</td>", browser.Html);
        // Adding the plan type filter to a log-type entry's key leaves the list empty.
        await browser.Submit(C + "btn_search", new() { [C + "txt_key"] = text, [C + "ddl_types2"] = "计划" });
        Assert.Contains("没有日志", browser.Html);
        // The page is opened at a 2020 dt, so finding today's entry proves the explicit from/end
        // range takes precedence.
        await browser.Get("worklog/My_Log.aspx?dt=2020-01-01");
        await browser.Submit(C + "btn_search", new() { [C + "txt_from"] = Today, [C + "txt_end"] = Today, [C + "txt_key"] = text });
        Assert.Contains("<td>" + text + "</td>", browser.Html);

        // Clears the type filter so the entry is the first grid row. In gv_list$ctl02, ctl02 is
        // that first data row, and the inner ctl02 is its description box in edit mode.
        await browser.Submit(C + "btn_search", new() { [C + "txt_key"] = text, [C + "ddl_types2"] = "" });
        await browser.Submit(C + "gv_list$ctl02$btn_edit");
        await browser.Submit(C + "gv_list$ctl02$btn_update", new() { [C + "gv_list$ctl02$ctl02"] = text + "改" });
        Assert.Contains(text + "改", browser.Html);

        // Export lands on an .xlsx URL. A second user's export must end at a different URL, so two
        // users never get the same file.
        await browser.Submit(C + "btn_export");
        Assert.EndsWith(".xlsx", browser.Url);
        var name = Unique("ex");
        await ProjectTests.AddUser(name);
        var mate = await Site.Login(name, "p1");
        await mate.Get("worklog/My_Log.aspx");
        await mate.Submit(C + "btn_export");
        Assert.NotEqual(browser.Url, mate.Url);

        // Reloads to leave edit mode, then deletes the first row of the search result.
        await browser.Get("worklog/My_Log.aspx");
        await browser.Submit(C + "btn_search", new() { [C + "txt_key"] = text });
        await browser.Submit(C + "gv_list$ctl02$btn_del");
        Assert.Contains("没有日志", browser.Html);
    }

    [Fact]
    public async Task MyLog_RefusesAnEntryWithoutCategory()
    {
        var (pid, _, _) = await Project(Unique("p"));
        var text = Unique("无类别");
        // Writes with an empty category, which must raise the alert and store nothing.
        var browser = await WriteLog(pid, "", text, Today);
        Assert.Contains("alert('请先设置项目类别')", browser.Html);
        Assert.DoesNotContain("<td>" + text + "</td>", browser.Html);
    }

    [Fact]
    public async Task Upload_ReturnsTheAttachmentLinkToTheLogForm_AndRefusesOtherTypes()
    {
        var browser = await Site.Login();
        await browser.Get("SimlpeUploadFile.aspx?f=worklog");
        await browser.Submit("Button1", new() { ["TextBox1"] = "说明'<2>'" }, new() { ["f"] = ("a.txt", "hello"u8.ToArray()) });
        Assert.Matches(@"parent\.SetHtml\(' \\u003ca  target=_blank  href=\\""/uploads/\d{4}-\d\d/\w+\.txt\\""\\u003e说明&#39;&lt;2&gt;&#39;\\u003c/a\\u003e'\)", browser.Html);

        await browser.Get("SimlpeUploadFile.aspx?f=worklog");
        // A null form posts only the file, and the .exe extension is refused with an alert.
        await browser.Submit("Button1", null, new() { ["f"] = ("a.exe", "MZ"u8.ToArray()) });
        Assert.Equal("禁止上传.exe类型的文件", browser.Alert);
    }

    [Fact]
    public async Task ProjectLog_OlderFormWritesAnEntry()
    {
        var (pid, _, _) = await Project(Unique("p"));
        var text = Unique("旧版");
        var browser = await Site.Login();
        await browser.Get("worklog/ProjectLog.aspx");
        await browser.PostBack(C + "ddl_projectlist", "", new() { [C + "ddl_projectlist"] = pid });
        // The older form needs only a description once a project is chosen.
        await browser.Submit(C + "AddEntry", new() { [C + "txt_description"] = text });
        await browser.Get("worklog/ProjectLog.aspx");
        Assert.Contains("<td>" + text + "</td>", browser.Html);
    }

    /// <summary>
    /// Finds the checkbox value of the row whose third cell starts with the text, with or without
    /// the pinned prefix. Returns "" when no row matches, which the assert after it catches.
    /// </summary>
    static string ItemId(Browser browser, string text) =>
        Regex.Match(browser.Html, @"value=""(\d+)"" /></td>\s*<td>[^<]*</td>\s*<td>(\[顶\] )?" + text).Groups[1].Value;

    [Fact]
    public async Task WorkItems_AddPinMoveDeleteAndExport()
    {
        var text = Unique("事项");
        var browser = await Site.Login();
        await browser.Get("worklog/Log.aspx");
        // hf_color is posted without the C prefix, like the hf_ids field used below.
        await browser.Submit(C + "AddEntry", new() { [C + "txt_description"] = text, [C + "txt_logdate"] = Today, ["hf_color"] = "#ff9999" });
        var id = ItemId(browser, text);
        Assert.NotEqual("", id);

        // hf_ids carries the chosen ids; the trailing comma here must still pin the item.
        await browser.PostBack(C + "lb_top", "", new() { ["hf_ids"] = id + "," });
        Assert.Contains("[顶] " + text, browser.Html);
        // Moving the item to tomorrow changes its MM-dd (weekday) cell, and LinkButton1 moves it
        // back to today. The pin survives both moves.
        await browser.PostBack(C + "lb_mingtian", "", new() { ["hf_ids"] = id });
        Assert.Matches(DateTime.Today.AddDays(1).ToString("MM-dd") + @"\(周.\)</td>\s*<td>\[顶\] " + text, browser.Html);
        await browser.PostBack(C + "LinkButton1", "", new() { ["hf_ids"] = id });
        Assert.Matches(DateTime.Today.ToString("MM-dd") + @"\(周.\)</td>\s*<td>\[顶\] " + text, browser.Html);

        await browser.Submit(C + "btn_export", new() { [C + "txt_key"] = text });
        Assert.Contains(text, browser.Html);

        await browser.Get("worklog/Log.aspx?dt=" + Today);
        await browser.Submit(C + "btn_search", new() { [C + "txt_from"] = "2020-01-01" });
        Assert.Contains("value=\"2020-01-01\"", browser.Html);

        await browser.Get("worklog/Log.aspx");
        // A value that is not an id list must delete nothing, so the item is still listed.
        // Deleting by the real id then removes it.
        await browser.PostBack(C + "lb_deletes", "", new() { ["hf_ids"] = "0) or (1=1" });
        Assert.Contains(text, browser.Html);
        await browser.PostBack(C + "lb_deletes", "", new() { ["hf_ids"] = id });
        Assert.DoesNotContain(text, browser.Html);
    }

    [Fact]
    public async Task DeptSysCat_AddedCategoryIsOfferedUntilDisabled()
    {
        var cat = Unique("分类");
        var browser = await Site.Login();
        await browser.Get("worklog/dept_syscat.aspx");
        await browser.Submit(C + "add", new() { [C + "txt_catname"] = cat });
        await browser.Get("worklog/Log.aspx");
        Assert.Contains("data-value=" + cat + ">", browser.Html);

        await browser.Get("worklog/dept_syscat.aspx");
        // Collects the category names in row order, so IndexOf gives the grid row index that the
        // Edit$ argument needs.
        var names = Regex.Matches(browser.Html, @"<tr>\s*<td>([^<]*)</td><td>(启用|停用)").Select(m => m.Groups[1].Value).ToList();
        await browser.PostBack(C + "GridView1", "Edit$" + names.IndexOf(cat));
        // In edit mode, reads the Update link's postback target and the full name of the nested
        // enabled dropdown, since both carry the row's generated naming.
        var update = Regex.Match(browser.Html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)"">Update").Groups[1].Value;
        var enabled = Regex.Match(browser.Html, @"name=""([^""]*ddl_enabled)""").Groups[1].Value;
        await browser.PostBack(update, "", new() { [enabled] = "0" });
        Assert.Matches(cat + @"</td><td>停用", browser.Html);
        await browser.Get("worklog/Log.aspx");
        Assert.DoesNotContain("data-value=" + cat + ">", browser.Html);
    }

    [Fact]
    public async Task LogCalendar_LinksALoggedDayToItsView()
    {
        var (pid, cat1, _) = await Project(Unique("p"));
        var browser = await WriteLog(pid, cat1, Unique("日历"), Today);
        await browser.Get("worklog/My_Log_Calendar.aspx");
        Assert.Contains("<a href=viewmylog.aspx?t=myview&uid=1&dt=" + Today + " target=_blank", browser.Html);
        // the day's mark is a square to click, not a 1×1 blank (a GIF's width is at byte 6)
        var mark = Regex.Match(browser.Html, "dt=" + Today + " target=_blank ?><img src=([^ >]+)").Groups[1].Value;
        // Fetches the image with a plain HttpClient that has none of the browser's cookies,
        // resolving its src against the page URL.
        Assert.True((await new HttpClient().GetByteArrayAsync(new Uri(new Uri(browser.Url), mark)))[6] >= 16);
    }

    [Fact]
    public async Task Review_RatesADay_ShowsItInTheDayView_AndLocksTheEntries()
    {
        var (pid, cat1, _) = await Project(Unique("p"));
        // A random day in 2024 keeps this run's rating and locks on a day other runs rarely touch,
        // and away from today's entries.
        var day = new DateTime(2024, 1, 1).AddDays(Random.Shared.Next(360)).ToString("yyyy-MM-dd");
        var text = Unique("考评");
        var plan = Unique("计划");
        var browser = await WriteLog(pid, cat1, text, day);
        await WriteLog(pid, cat1, plan, day, "计划");

        await browser.Get("worklog/viewmylog.aspx?t=myview&uid=1&dt=" + day);
        Assert.Contains(text, browser.Html);
        Assert.Matches(@"<b>计划：</b>[^<]*" + plan, browser.Html);
        // The day view must link to the rating dialog for this user and day.
        Assert.Contains("ajax_comm.aspx?khuid=1&amp;khdate=" + day, browser.Html);

        await browser.Get("worklog/ajax_comm.aspx?khuid=1&khdate=" + day);
        // Submitting without a rating choice gives an alert. With rbl_9 the reply calls
        // parent.setcomm with the key "1-" plus the day and the score 9.
        await browser.Submit("btnsubmit", new() { ["txt_comm"] = "好" });
        Assert.Equal("请选择评价", browser.Alert);
        await browser.Submit("btnsubmit", new() { ["point"] = "rbl_9", ["txt_comm"] = "好" });
        Assert.Contains("parent.setcomm('1-" + day + "',9)", browser.Html);

        await browser.Get("worklog/viewmylog.aspx?t=myview&uid=1&dt=" + day);
        Assert.Contains("images/audit/9.gif", browser.Html);
        Assert.Contains("好 by 管理员", browser.Html);

        // After rating, the day's entry shows the lock image and no edit button.
        await browser.Get("worklog/My_Log.aspx");
        await browser.Submit(C + "btn_search", new() { [C + "txt_key"] = text });
        Assert.Contains("images/lock.jpg", browser.Html);
        Assert.DoesNotContain("btn_edit", browser.Html);
    }

    [Fact]
    public async Task MateLog_ShowsMatesLogsOverTheChosenDates()
    {
        var (pid, cat1, _) = await Project(Unique("p"));
        // A random 2023 day lies outside the page's default range, so the entry appears only once
        // that range is searched.
        var day = new DateTime(2023, 1, 1).AddDays(Random.Shared.Next(360));
        var text = Unique("同事");
        var browser = await WriteLog(pid, cat1, text, day.ToString("yyyy-MM-dd"));
        // Adds a second entry through the mobile ajax endpoint with HTML in its description.
        // mate_log must show that HTML encoded, not rendered.
        await browser.Get($"m/ajax/addlog.aspx?cid={cat1}&pid={pid}&logdate={day:yyyy-MM-dd}&during=1&pname=P&cname=C&prio=1&types=日志&desc=" + Uri.EscapeDataString("<b>粗</b>" + text));
        await browser.Get("worklog/mate_log.aspx");
        Assert.DoesNotContain(text, browser.Html);
        await browser.Submit(C + "btn_search", new() { [C + "txt_from"] = day.ToString("yyyy-MM-dd"), [C + "txt_end"] = day.ToString("yyyy-MM-dd") });
        Assert.Contains(text, browser.Html);
        Assert.Contains("&lt;b&gt;粗&lt;/b&gt;" + text, browser.Html);
        // Per the assertions, Button5 drops the entry from the list and Button4 brings it back.
        await browser.Submit(C + "Button5");
        Assert.DoesNotContain(text, browser.Html);
        await browser.Submit(C + "Button4");
        Assert.Contains(text, browser.Html);
    }

    [Fact]
    public async Task MatesWorkItems_ByPersonOrDepartment_PerMonth()
    {
        var text = Unique("同事事项");
        var browser = await Site.Login();
        await browser.Get("worklog/Log.aspx");
        await browser.Submit(C + "AddEntry", new() { [C + "txt_description"] = text, [C + "txt_logdate"] = Today });
        await browser.Get("worklog/Log2.aspx");
        Assert.Contains(text, browser.Html);
        // The item is listed per person and, after lb_dept, per department. lb_prev moves to the
        // previous month, where today's item must not appear.
        await browser.PostBack(C + "lb_dept");
        Assert.Contains(text, browser.Html);
        await browser.PostBack(C + "lb_prev");
        Assert.DoesNotContain(text, browser.Html);
    }

    [Fact]
    public async Task TeamMatrix_ShowsTheLoggedDayOfAMember()
    {
        var (pid, cat1, _) = await Project(Unique("p"));
        var browser = await WriteLog(pid, cat1, Unique("矩阵"), Today);
        await browser.Get("worklog/Project_Log_Calendar.aspx");
        // Choosing the project lists the admin's row and a popup link for the logged day.
        await browser.PostBack(C + "lb_lists", "", new() { [C + "lb_lists"] = pid });
        Assert.Contains("<td>管理员</td>", browser.Html);
        Assert.Contains("Pop('viewmylog.aspx?uid=1&dt=" + Today + "&pid=" + pid + "'", browser.Html);
    }

    [Fact]
    public async Task WeeklyReport_ListsTheWeeksEntriesByCategory_ForAllOrOneProject()
    {
        var name = Unique("p");
        var (pid, cat1, _) = await Project(name);
        var text = Unique("周报");
        var browser = await WriteLog(pid, cat1, text, Today);
        await browser.Get("worklog/report.aspx");
        // By default the report covers all projects, with each category heading followed by its
        // entries. For one project the row also shows the author and 1.00, and the unused second
        // category still gets its heading.
        Assert.Matches(name + @"开发</h4>\s*<table><tr><td>" + text, browser.Html);
        await browser.PostBack(C + "lb_lists", "", new() { [C + "lb_lists"] = pid });
        Assert.Matches(name + @"开发</h4>\s*<table><tr><td>" + text + "</td><td>管理员</td><td>1.00</td>", browser.Html);
        Assert.Contains(name + "测试</h4>", browser.Html);
    }

    [Fact]
    public async Task Summary_SaveSubmitToAReviewerAndDelete()
    {
        var text = Unique("要点");
        var browser = await Site.Login();
        await browser.Get("worklog/mylog_listview.aspx");
        // Reads the current summary's title, which report_submit lists as a dropdown option.
        var title = Regex.Match(browser.Html, @"<h3><span id=""[^""]*lbl_title"">([^<]*)</span>").Groups[1].Value;
        await browser.Submit(C + "btnSave", new() { [C + "txt_keypoint"] = text, [C + "txt_summary"] = "总结", [C + "txt_plan"] = "计划" });
        await browser.Get("worklog/mylog_listview.aspx");
        Assert.Contains(text, browser.Html);

        await browser.Get("worklog/report_submit.aspx");
        var rid = Regex.Match(browser.Html, @"<option[^>]*value=""(\d+)"">" + title + "</option>").Groups[1].Value;
        // Submits the report to reviewer id 1, the admin, so it appears on the admin's own audit
        // page.
        await browser.Submit(C + "btn_submit", new() { [C + "ddl_report"] = rid, [C + "ddl_toid"] = "1" });
        await browser.Get("worklog/myaudit.aspx");
        Assert.Contains("WeeklyReport_Detail.aspx?id=" + rid + "\" target=\"_blank\">" + title, browser.Html);
        await browser.Get("helpdesk/WeeklyReport_Detail.aspx?id=" + rid);
        // The detail page's start and end labels come back empty.
        Assert.Contains("lbl_reportstart\"></span> ~ <span id=\"ctl00_ContentPlaceHolder1_lbl_reportend\"></span>", browser.Html);

        await browser.Get("worklog/mylog_listview.aspx");
        await browser.Submit(C + "btnDel");
        await browser.Get("worklog/mylog_listview.aspx");
        Assert.DoesNotContain(text, browser.Html);

        // a month that spans six weeks (a Sunday starts each week) offers its sixth week
        var y = DateTime.Today.Year;
        // DayOfWeek counts Sunday as 0. A 31-day month starting on Saturday gives 6+31=37>35, so
        // it needs a sixth week row. First takes the year's earliest such month.
        var m = Enumerable.Range(1, 12).First(m => (int)new DateTime(y, m, 1).DayOfWeek + DateTime.DaysInMonth(y, m) > 35);
        var last = new DateTime(y, m, DateTime.DaysInMonth(y, m));
        // Clicks that month's link by its text, for example "3月".
        await browser.PostBack(Regex.Match(browser.Html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)"">" + m + "月<").Groups[1].Value);
        // The last day's Sunday-start week of the year. For example, if Jan 1 is a Monday (1) and
        // the month is March in a non-leap year, the last day is day 90, and (89+1)/7+1 = 13.
        Assert.Contains("第 " + ((last.DayOfYear - 1 + (int)new DateTime(y, 1, 1).DayOfWeek) / 7 + 1) + " 周", browser.Html);
    }
}
