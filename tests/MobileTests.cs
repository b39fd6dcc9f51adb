/*
 * Exercises the pages and JSON endpoints under m/ as a signed-in user. MobileLogin posts the
 * mobile login form and hands back the browser. Each test then creates data through a form or an
 * ajax URL and reads it back through the list, month or mate endpoints by matching raw JSON or
 * HTML; two tests also delete it again. Most dates are fixed in October and November 2026 so the
 * month queries have a known target, and random suffixes keep each run's entries distinct.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>The mobile site under /m/: home, writing a log, my and my mates' logs, calendar.</summary>
[Collection("site")]
public class MobileTests(Site site)
{
    /// <summary>
    /// ASP.NET gives this prefix to controls inside the content placeholder, and it is joined to
    /// field names to build the posted keys.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";

    static async Task<Browser> MobileLogin(string username = "admin", string password = "admin")
    {
        var browser = new Browser();
        await browser.Get("m/default.aspx");
        // An anonymous visit to the mobile home shows this login form, and signing in returns to
        // the home page, as the first test checks.
        await browser.Submit("Button1", new() { ["txt_username"] = username, ["txt_pwd"] = password });
        return browser;
    }

    [Fact]
    public async Task Home_AnAnonymousVisitorLogsInOnTheMobileLoginAndReturnsHome()
    {
        var browser = await MobileLogin();
        Assert.EndsWith("/m/default.aspx", browser.Url);
        Assert.Contains("我的日志", browser.Html);
    }

    [Fact]
    public async Task Logs_PostedByTheAppHandlers_ShowInMyListAndMonth_AndCanBeDeleted()
    {
        var browser = await MobileLogin();
        var text = "移动" + Guid.NewGuid().ToString("N")[..6];
        // Both app handlers answer with the body "1" on success; they take the same kind of fields
        // under different parameter names.
        Assert.Equal("1", await browser.Get("m/ajax/log_new_post.aspx?projid=1&pname=P&catid=1&cname=C&entrydate=2026-11-03&during=2&priority=1&types=1&descript=" + Uri.EscapeDataString(text)));
        Assert.Equal("1", await browser.Get("m/ajax/addlog.aspx?cid=1&pid=1&logdate=2026-11-04&during=1&pname=P&cname=C&prio=1&types=1&desc=" + Uri.EscapeDataString(text + "b")));

        await browser.Get("m/ajax/getmylog.aspx?pageIndex=1&pagesize=20");
        Assert.Contains("\"description\":\"" + text + "\"", browser.Html);
        // The list endpoint writes the date with dots, while the month endpoint below uses dashes.
        Assert.Contains("\"logdate\":\"2026.11.03\"", browser.Html);
        // The month parameter names the first day, 2026-11-1, so both entries dated in November
        // fall inside it.
        await browser.Get("m/ajax/get_log.aspx?month=2026-11-1");
        Assert.Contains("{\"description\":\"" + text + "b\",\"date\":\"2026-11-04\"}", browser.Html);

        // [^}]* keeps the match inside one JSON object, so the id taken is the one that comes
        // before this entry's description.
        var id = Regex.Match((await browser.Get("m/ajax/getmylog.aspx")), "\"id\":(\\d+),[^}]*\"" + text + "\"").Groups[1].Value;
        // Without a t parameter the delete acts on a log entry; the calendar test adds t=cal.
        await browser.Get("m/ajx/del.aspx?id=" + id);
        Assert.DoesNotContain("\"" + text + "\"", await browser.Get("m/ajax/getmylog.aspx"));
    }

    [Fact]
    public async Task Calendar_AnEventAddedOnADay_ShowsInTheMonth_AndCanBeDeleted()
    {
        var browser = await MobileLogin();
        var name = "会" + Guid.NewGuid().ToString("N")[..6];
        await browser.Get("m/addcal.aspx?date=2026-10-20");
        await browser.Submit("ctl00$ContentPlaceHolder1$btn_add", new() { ["ctl00$ContentPlaceHolder1$txt_start"] = "09:30",
            ["ctl00$ContentPlaceHolder1$txt_end"] = "10:30", ["ctl00$ContentPlaceHolder1$txt_content"] = name });
        Assert.Contains("09:30 " + name, browser.Html);

        await browser.Get("m/cal.aspx?dt=2026-10-01");
        // The month page embeds events as JSON with the day written as yyyyMMdd; an empty id means
        // the event was not found.
        var id = Regex.Match(browser.Html, "\\{\"cid\":(\\d+),\"thedt\":\"20261020\",\"coursename\":\"" + name + "\"\\}").Groups[1].Value;
        Assert.NotEqual("", id);
        // The next button steps from 2026-10-01 to the first of the following month.
        await browser.PostBack("ctl00$ContentPlaceHolder1$btn_next");
        Assert.EndsWith("cal.aspx?dt=2026-11-01", browser.Url);

        // t=cal points the same delete page at the calendar event instead of a log entry.
        await browser.Get("m/ajx/del.aspx?id=" + id + "&t=cal");
        Assert.DoesNotContain(name, await browser.Get("m/cal.aspx?dt=2026-10-01"));
    }

    [Fact]
    public async Task NewLog_WithAnAttachment_ShowsInTheProjectsLogs_AndToMyMates()
    {
        string Name(string prefix) => prefix + Guid.NewGuid().ToString("N")[..6];
        var (writer, mate) = (Name("mw"), Name("mm"));
        var writerid = await ProjectTests.AddUser(writer);
        var mateid = await ProjectTests.AddUser(mate);
        // A new user can open the write-log page and gets the category prompt before being added
        // to any project.
        Assert.Contains("==请选择类别==", await (await MobileLogin(writer, "p1")).Get("m/_writelog.aspx"));
        var admin = await Site.Login();
        var pid = await ProjectTests.AddProject(admin, Name("移动项目"), await ProjectTests.AddUser(Name("mp"), "manager"));
        // Posts the category form on the page admin is left on after AddProject, which gives that
        // project the category the writer picks below.
        await admin.Submit(P + "lb_addcat", new() { [P + "txt_catname"] = "移动类", [P + "txt_orderid"] = "1" });
        await ProjectTests.AddMembers(admin, pid, writerid, mateid);

        var browser = await MobileLogin(writer, "p1");
        await browser.Get("m/new.aspx");
        // Choosing the project posts back so that the category list is filled for it.
        await browser.PostBack(P + "ddl_projectlist", "", new() { [P + "ddl_projectlist"] = pid });
        var catid = Regex.Match(browser.Html, "<option value=\"(\\d+)\">移动类<").Groups[1].Value;
        var text = Name("手机日志");
        // An empty category is refused with an alert before the attachment case below is tried.
        await browser.Submit(P + "btn_add", new() { [P + "ddl_projectlist"] = pid, [P + "ddl_categoryList"] = "", [P + "txt_description"] = text, ["total"] = "3" });
        Assert.Equal("请先设置项目类别", browser.Alert);
        // The upload is sent as file1 with the UTF-8 bytes of the text, and the fetched file must
        // match those bytes.
        await browser.Submit(P + "btn_add", new() { [P + "ddl_projectlist"] = pid, [P + "ddl_categoryList"] = catid, [P + "txt_description"] = text, ["total"] = "3" },
            new() { ["file1"] = ("minutes.txt", "内容"u8.ToArray()) });
        Assert.Equal("添加成功", browser.Alert);

        await browser.Get("m/projlog.aspx");
        var entry = Regex.Match(browser.Html, text + @"\s*<a href=""(\.\./uploads/[^""]+\.txt)"">minutes.txt</a>");
        Assert.True(entry.Success);
        // The link is relative to m/, so it is resolved against that folder and fetched with a new
        // client that has no session.
        Assert.Equal("内容", await new HttpClient().GetStringAsync(new Uri(new Uri(Browser.BaseUrl + "m/"), entry.Groups[1].Value)));

        var other = await MobileLogin(mate, "p1");
        await other.Get("m/_matelog.aspx");
        // The mate page lists the writer's id, followed by a semicolon, inside its mateids
        // attribute.
        Assert.Matches("mateids='[^']*\\b" + writerid + ";", other.Html);
        // Today's date is used here, and the markup in the description must come back HTML-encoded
        // in the mate's list.
        await browser.Get($"m/ajax/addlog.aspx?cid={catid}&pid={pid}&logdate={DateTime.Today:yyyy-MM-dd}&during=1&pname=P&cname=C&prio=1&types=1&desc=" + Uri.EscapeDataString("<b>粗</b>" + text));
        Assert.Contains(text, await other.Get("m/ajax/getmatelog.aspx?sub=0&ids=" + writerid));
        Assert.Contains("&lt;b&gt;粗&lt;/b&gt;" + text, other.Html);
    }
}
