/*
 * Drives the app API, the staff endpoints, the calendar feed and two admin pages through Browser,
 * and checks the JSON or HTML that comes back by substring and regex. App builds the query string
 * that each keyed app call appends: a timestamp, the Base64 of a hex MD5 over key plus timestamp,
 * and a Base64 user token. Tests that need rows seed them first through AdminToolsTests.Sql with a
 * logged-in admin. Within a test the calls must run in order, because ids scraped from one
 * response are sent in the next.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>The app API and its key check, the staff API and calendar feed, department-log projects admin.</summary>
[Collection("site")]
public class ApiTests(Site site)
{
    /// <summary>
    /// This must equal the site's configured API key for keyed calls to pass; the wrong-key test
    /// appends a character to it.
    /// </summary>
    static readonly string Key = Environment.GetEnvironmentVariable("API_KEY") ?? "";

    /// <summary>
    /// The text is encoded as UTF-8 and then as Base64; both apikey and secuid travel in this form.
    /// </summary>
    static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

    /// <summary>What an app adds to its calls: apidt, apikey = MD5(web.config apikey + apidt) and secuid ("app-uid"), both Base64.</summary>
    static string App(int uid, string key = null)
    {
        // Local time to the second: 3:04:05 PM gives a string ending in "150405". The same string
        // is hashed and sent as apidt, so the server can recompute the hash from it.
        var dt = DateTime.Now.ToString("yyyyMMddHHmmss");
        // Lowercase hex MD5 of the key followed by dt. Passing key replaces Key, which is how a
        // test sends a mismatching hash.
        var md5 = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes((key ?? Key) + dt)));
        // Base64 can contain '+', '/' and '=', so both values are escaped. For uid 1, secuid
        // carries the Base64 of "app-1".
        return $"apidt={dt}&apikey={Uri.EscapeDataString(B64(md5))}&secuid={Uri.EscapeDataString(B64("app-" + uid))}";
    }

    /// <summary>
    /// Six hex characters of a new GUID, so names from earlier runs never match.
    /// </summary>
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..6];

    [Fact]
    public async Task App_WithTheKey_GetsMyCategories_WritesALog_AndReadsMineAndMyMates()
    {
        var admin = await Site.Login();
        var project = Unique("项目");
        // Seeds a visible project owned by uid 1, then makes uid 1 a member and gives the project
        // one category, so the category list for app user 1 should include it.
        await AdminToolsTests.Sql(admin, $"insert into worklog_projects(projectname,uid,username,visible) values (N'{project}',1,N'管理员',N'可见')");
        await AdminToolsTests.Sql(admin, $"insert into worklog_projectmembers(pid,uid) select id,1 from worklog_projects where projectname=N'{project}'");
        await AdminToolsTests.Sql(admin, $"insert into worklog_projectcat(pid,catname,visible) select id,N'开发',N'可见' from worklog_projects where projectname=N'{project}'");

        var app = new Browser();
        // This Browser has no login cookie; only the App(1) parameters identify the caller.
        await app.Get("api/MyNewLogCat.aspx?" + App(1));
        // The project name goes into the pattern unescaped, which works because it holds only CJK
        // text and hex digits. The JSON keys must appear in the order projid, pname, catid, cname;
        // an empty group means no match.
        var pid = Regex.Match(app.Html, "\"projid\":\"(\\d+)\",\"pname\":\"" + project + "\",\"catid\":\"\\d+\",\"cname\":\"开发\"").Groups[1].Value;
        Assert.NotEqual("", pid);

        var text = Unique("接口日志");
        // attach is a semicolon-terminated list of paths; the log view later renders each path as
        // a link.
        await app.Get($"api/log_new.aspx?projid={pid}&pname={project}&catid=1&cname=开发&priority=1&types=日志&logdate=2026-11-05&during=2&description={text}&attach=/uploads/a.jpg;&opname=admin&" + App(1));
        await app.Get("api/log_my.aspx?month=2026-11-05&" + App(1));
        Assert.Contains("{\"description\":\"" + text + "\",\"date\":\"2026-11-05\"}", app.Html);
        // log_mate also accepts a full date as month, and its entries add the writer's uid and
        // username to what log_my returns.
        await app.Get("api/log_mate.aspx?month=2026-11-05&" + App(1));
        Assert.Contains("{\"description\":\"" + text + "\",\"date\":\"2026-11-05\",\"uid\":1,\"username\":\"admin\"}", app.Html);
        await app.Get("api/log_mate.aspx?month=2026-11&" + App(1));
        Assert.Contains("{\"description\":\"" + text + "\",\"date\":\"2026-11-05\",\"uid\":1,\"username\":\"admin\"}", app.Html);
        // The HTML log view renders the attachment as a link whose text is a numbered label
        // carrying the path's extension.
        await admin.Get("worklog/viewmylog.aspx?t=myview&uid=1&dt=2026-11-05");
        Assert.Contains("<a target=_blank href=\"/uploads/a.jpg\">图片1.jpg</a>", admin.Html);
    }

    [Fact]
    public async Task App_AddsAnEventOnADay_ReadsItInTheDayAndMonth_AndDeletesIt()
    {
        var app = new Browser();
        var name = Unique("会议");
        await app.Get($"api/event_action.aspx?t=add&date=2026-11-06&displayname=管理员&content={Uri.EscapeDataString(name)}&" + App(1));
        // t=get lists the day's events from the given start. Here the id is unquoted, and
        // starttime is the date followed by a space and the time.
        await app.Get("api/event_action.aspx?t=get&date=2026-11-06&start=00:00&" + App(1));
        var id = Regex.Match(app.Html, "\"id\":(\\d+),\"name\":\"" + name + "\",\"starttime\":\"2026-11-06 ").Groups[1].Value;
        Assert.NotEqual("", id);
        // The month is passed as its first day, and each entry is reduced to id, name and date.
        await app.Get("api/get_events.aspx?month=2026-11-01&" + App(1));
        Assert.Contains("{\"id\":" + id + ",\"name\":\"" + name + "\",\"date\":\"2026-11-06\"}", app.Html);

        await app.Get($"api/event_action.aspx?t=del&id={id}&" + App(1));
        await app.Get("api/get_events.aspx?month=2026-11-01&" + App(1));
        // Once deleted, the event name no longer appears anywhere in that month's list.
        Assert.DoesNotContain(name, app.Html);
    }

    [Fact]
    public async Task App_WithAWrongKeyOrNone_GoesToTheKeyErrorPage()
    {
        var app = new Browser();
        // The extra character makes the hash mismatch; the redirect is followed, so Url is the
        // error page.
        await app.Get("api/log_my.aspx?month=2026-11&" + App(1, Key + "x"));
        Assert.EndsWith("/appkey_error.aspx", app.Url);
        Assert.Contains("接口密钥错误", app.Html);
        // Sending none of the key parameters redirects to the same page.
        await app.Get("api/MyNewLogCat.aspx");
        Assert.EndsWith("/appkey_error.aspx", app.Url);
    }

    [Fact]
    public async Task LoggedInUser_UsesTheApiWithoutAKey_AndSeesMyEventsInTheCalendarFeed()
    {
        var admin = await Site.Login();
        var name = Unique("日程");
        // The login cookie stands in for the App parameters on the same endpoint.
        await admin.Get($"api/event_action.aspx?t=add&date=2026-10-07&displayname=管理员&content={Uri.EscapeDataString(name)}");
        await admin.Get("api_data.aspx?year=2026&month=10");
        // Unlike get_events, this feed quotes the id and writes the day without zero padding:
        // "2026-10-7".
        Assert.Matches("\\{\"id\":\"\\d+\",\"name\":\"" + name + "\",\"date\":\"2026-10-7\"\\}", admin.Html);
    }

    [Fact]
    public async Task Staff_ListsADepartmentsPeople_AndOnesDetail()
    {
        var browser = new Browser();
        await browser.Get("api/staff.aspx?deptname=" + Uri.EscapeDataString("默认部门"));
        // Without pageIndex the response echoes page 0.
        Assert.StartsWith("{\"page\":0,\"statuses\":[", browser.Html);
        Assert.Contains("\"displayname\":\"管理员\"", browser.Html);
        await browser.Get("api/staff.aspx?deptname=nodept");
        // An unknown department yields an empty statuses array rather than an error.
        Assert.Equal("{\"page\":0,\"statuses\":[]}", browser.Html);
        await browser.Get("api/staff.aspx?pageIndex=2&deptname=" + Uri.EscapeDataString("默认部门"));
        // A page past the data echoes its index with an empty list.
        Assert.Equal("{\"page\":2,\"statuses\":[]}", browser.Html);
        await browser.Get("api/staffdetail.aspx?uid=1");
        // The JSON escapes '/' as "\/", which is why the pattern has a backslash before the slash.
        // The keys are expected in the order avtor, dept, displayname, and then username.
        Assert.Matches("^\\{\"statuses\":\\[\\{\"avtor\":\"[^\"]*images\\\\/avtor.jpg\",\"dept\":\"默认部门\",\"displayname\":\"管理员\".*\"username\":\"admin\"", browser.Html);
    }

    [Fact]
    public async Task DeptLog_SetsDepartmentAndManager_ListsByManager_AndChangesTheOwner()
    {
        var admin = await Site.Login();
        var mgr = Unique("mgr");
        var project = Unique("部门项目");
        // Creates a user in the default department and gives it the manager role, so it is listed
        // as a manager option.
        await AdminToolsTests.Sql(admin, $"insert into users_users(username,displayname,department) values (N'{mgr}',N'经理{mgr}',N'默认部门')");
        await AdminToolsTests.Sql(admin, $"insert into users_usersinroles(uid,rolename) select uid,N'manager' from users_users where username=N'{mgr}'");
        await AdminToolsTests.Sql(admin, $"insert into worklog_projects(projectname,uid,username,visible) values (N'{project}',1,N'管理员',N'可见')");

        await admin.Get("admin/dept_log.aspx");
        // The match is non-greedy across lines, taking the first edit link after the project's
        // cell, and the link's id is used as the project id.
        var id = Regex.Match(admin.Html, "<td>" + project + "</td>.*?update_dept_log.aspx\\?id=(\\d+)", RegexOptions.Singleline).Groups[1].Value;
        await admin.Get("admin/update_dept_log.aspx?id=" + id);
        // Each option's text is the display name followed by a space; the value is the uid.
        var uid = Regex.Match(admin.Html, "<option value=\"(\\d+)\">经理" + mgr + " ").Groups[1].Value;
        await admin.Submit("btn_add", new() { ["ddl_dept"] = "默认部门", ["ddl_mgr"] = uid });
        Assert.Equal("操作成功", admin.Alert);

        await admin.Get("admin/change_owner.aspx?pid=" + id);
        await admin.Submit("btn_update", new() { ["txt_username"] = mgr });
        await admin.Get("admin/dept_log.aspx");
        // Sends an AutoPostBack for the manager filter with the new manager selected, in the way
        // __doPostBack does.
        await admin.PostBack("ctl00$ContentPlaceHolder1$ddl_mgr", "", new() { ["ctl00$ContentPlaceHolder1$ddl_mgr"] = uid });
        // In the expected row the manager cell keeps the option's trailing space, and the next
        // cell shows the display name of the new owner.
        Assert.Contains($"<td>默认部门</td><td>经理{mgr} </td><td>经理{mgr}</td><td>管理员</td><td><a href=\"update_dept_log.aspx?id={id}\">", admin.Html);
        Assert.DoesNotContain(project, admin.Html);
    }

    [Fact]
    public async Task DenyUser_ListsAUsersCalendarSettings_AndDeletesOne()
    {
        var admin = await Site.Login();
        var name = Unique("禁止");
        // Seeds a calendar-security row for uid 7 under a unique name.
        await AdminToolsTests.Sql(admin, $"insert into worklog_outlook_secrity(uid,name,attribute) values (7,N'{name}',N'user')");
        await admin.Get("admin/denyuser.aspx?uid=7");
        // The first <tr> is the GridView header, so one is subtracted to get the data-row index.
        // If the name is in the third <tr>, the index is 2 and the row is 1.
        var row = Regex.Matches(admin.Html, "<tr>.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).ToList().FindIndex(r => r.Contains(name)) - 1;
        Assert.True(row >= 0);
        // A GridView row delete posts "Delete$" plus the row index as the event argument.
        await admin.PostBack("GridView1", "Delete$" + row);
        Assert.DoesNotContain(name, admin.Html);
    }
}
