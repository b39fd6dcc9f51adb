/*
 * Checks installation, the redirect of an anonymous visitor, login and logout over HTTP through
 * Browser. Every test shares the Site fixture of the "site" collection, and its constructor has
 * already run the install, so each test starts from an installed site.
 */
namespace Tests;

/// <summary>Start, install, log in and out.</summary>
[Collection("site")]
public class PlatformTests(Site site)
{
    [Fact]
    public async Task Install_CreatesTheDatabaseAndLocksItself()
    {
        // The fixture's install ended on the login page, so a second install attempt has to be
        // refused by the lock file the first one left.
        Assert.EndsWith("login.aspx", site.InstalledUrl);
        var admin = await Site.Login();
        Assert.Contains("/worklog/", admin.Url);

        // A fresh Browser, not the logged-in one, replays the install form with the working server
        // credentials, and the lock should stop it.
        var browser = new Browser();
        await browser.Get("Install/Default.aspx");
        await browser.Submit("Button1", new() { ["svr"] = Site.SqlServer, ["uid"] = "sa", ["pwd"] = Site.SqlPassword });
        Assert.Equal("请先删除install下的lock.txt文件", browser.Alert);
    }

    [Fact]
    public async Task Install_RefusesAnEmptyServerOrPassword()
    {
        var browser = new Browser();
        await browser.Get("Install/Default.aspx");
        // Each empty field is tried alone while the other fields are filled, so each check is seen
        // to fire on its own.
        await browser.Submit("Button1", new() { ["svr"] = "", ["uid"] = "sa", ["pwd"] = "x" });
        Assert.Equal("参数无法为空", browser.Alert);
        await browser.Submit("Button1", new() { ["svr"] = Site.SqlServer, ["uid"] = "sa", ["pwd"] = "" });
        Assert.Equal("参数无法为空", browser.Alert);
    }

    [Fact]
    public async Task Start_SendsAnAnonymousVisitorToTheLoginPage()
    {
        var browser = new Browser();
        await browser.Get("");
        Assert.EndsWith("/login.aspx", browser.Url);
    }

    [Fact]
    public async Task Login_OpensTheHomePageWithMyName()
    {
        var browser = await Site.Login();
        Assert.Contains("/worklog/", browser.Url);
        Assert.Contains("管理员", browser.Html);
        Assert.Contains("系统管理", browser.Html);
    }

    [Fact]
    public async Task Login_WithAWrongPassword_IsRefused()
    {
        var browser = await Site.Login("admin", "wrong");
        Assert.Equal("用户名或者密码错误", browser.Alert);
        // A refused login must leave no session: the protected area still redirects to the login
        // page.
        await browser.Get("worklog/");
        Assert.EndsWith("/login.aspx", browser.Url);
    }

    [Fact]
    public async Task Logout_EndsTheSession()
    {
        var browser = await Site.Login();
        await browser.Get("logout.aspx");
        await browser.Get("worklog/");
        Assert.EndsWith("/login.aspx", browser.Url);
    }
}
