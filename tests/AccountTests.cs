/*
 * Drives the account pages against the running site through a scripted Browser: registration, the
 * forgotten-password mail link, the profile form and avatar upload. Register is the shared helper.
 * Each test builds its user name from a short random suffix so reruns against the same database
 * don't collide. The tests then check alerts, final URLs, page HTML, mail fetched with Site.Mail
 * and fresh logins through Site.Login.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Register, forgot password, my profile and avatar.</summary>
[Collection("site")]
public class AccountTests(Site site)
{
    /// <summary>
    /// Posts the registration form with the fixed password p1 and a display name of 显示 plus the
    /// username. It returns the browser after the submit so callers can read where it landed. The
    /// email is empty unless given.
    /// </summary>
    public static async Task<Browser> Register(string username, string email = "")
    {
        var browser = new Browser();
        await browser.Get("register.aspx");
        await browser.Submit("submit", new() { ["username"] = username, ["password"] = "p1", ["confirmpassword"] = "p1",
            ["email"] = email, ["txt_displayname"] = "显示" + username });
        return browser;
    }

    [Fact]
    public async Task Register_SignsTheNewUserIn_AndRefusesAnExistingName()
    {
        // Guid format N is 32 hex digits without dashes, and [..6] keeps the first six, so the
        // name looks like reg3fa91c.
        var name = "reg" + Guid.NewGuid().ToString("N")[..6];
        var browser = await Register(name);
        Assert.Contains("/worklog/", browser.Url);
        Assert.Contains("显示" + name, browser.Html);

        // A second registration under the same name must end in an alert instead of the redirect
        // to /worklog/.
        browser = await Register(name);
        Assert.Equal("用户名存在", browser.Alert);
    }

    [Fact]
    public async Task ForgotPassword_MailsALinkThatSetsANewPasswordOnce()
    {
        var name = "pwd" + Guid.NewGuid().ToString("N")[..6];
        await Register(name, name + "@example.com");
        var browser = new Browser();
        // asked through another name of this host, the link still points at the site's address (web.config url)
        await browser.Get(Browser.BaseUrl.Replace("localhost", "127.0.0.1") + "getpassword.aspx");
        await browser.Submit("btn_getpassword", new() { ["myemail"] = name + "@example.com" });
        Assert.StartsWith("系统已经把账户发送到您的邮件里", browser.Alert);

        // Group 1 is the href value up to the first whitespace in the captured mail. It must start
        // with the base URL even though the request came in under another host name.
        var link = Regex.Match(Site.Mail(name + "@example.com"), @"href=(\S+)").Groups[1].Value;
        Assert.StartsWith(Browser.BaseUrl + "chagepwd.aspx?uid=", link);
        await browser.Get(link);
        await browser.Submit("btn_submit", new() { ["pwd"] = "new1" });
        Assert.Equal("修改成功", browser.Alert);
        // A separate login with new1 proves the password was changed, not just reported as
        // changed.
        Assert.Contains("/worklog/", (await Site.Login(name, "new1")).Url);

        // the code is spent once used
        await browser.Get(link);
        await browser.Submit("btn_submit", new() { ["pwd"] = "new2" });
        Assert.Equal("修改失败，验证码已经过期", browser.Alert);

        // the mail link opened again in other browsers counts the failed tries for that user all the same
        for (var i = 0; i < 6; i++)
        {
            // A new Browser on each try carries no cookies or session. The final refusal shows the
            // count of failed tries follows the user, not the browser.
            browser = new Browser();
            await browser.Get(link);
            await browser.Submit("btn_submit", new() { ["pwd"] = "new2" });
        }
        Assert.Equal("你多次修改失败，系统暂停修改密码", browser.Alert);
    }

    [Fact]
    public async Task ForgotPassword_ForAnUnknownMail_IsRefused()
    {
        var browser = new Browser();
        await browser.Get("getpassword.aspx");
        await browser.Submit("btn_getpassword", new() { ["myemail"] = "nobody@example.com" });
        Assert.Equal("该邮件对应的账户不存在或者系统发生错误", browser.Alert);
    }

    [Fact]
    public async Task MyProfile_SavesMyData_AndKeepsThePasswordWhenLeftEmpty()
    {
        var name = "pro" + Guid.NewGuid().ToString("N")[..6];
        var browser = await Register(name);
        await browser.Get("MyProfile.aspx");
        // The password field is not posted at all, so the later login with p1 shows the old
        // password survived the save. Posting cb_ismgr as on checks the box.
        await browser.Submit("submit", new() { ["mobile"] = "13800001111", ["txt_displayname"] = "新名字" + name, ["cb_ismgr"] = "on" });
        Assert.Equal("操作成功", browser.Alert);
        await browser.Get("MyProfile.aspx");
        Assert.Contains("value=\"13800001111\"", browser.Html);
        // Other attributes may sit between the checkbox name and checked, as long as both fall
        // inside the same tag.
        Assert.Matches("cb_ismgr\"[^>]*checked", browser.Html);
        Assert.Contains("新名字" + name, (await Site.Login(name, "p1")).Html);
    }

    [Fact]
    public async Task Avatar_UploadedAndCropped_BecomesMyAvatar()
    {
        var browser = await Register("avt" + Guid.NewGuid().ToString("N")[..6]);
        await browser.Get("admin/upload.aspx?f=self");
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
        // The upload goes in field f, and the expected result is a redirect to the crop step
        // upload2.aspx.
        await browser.Submit("Button1", files: new() { ["f"] = ("me.png", png) });
        Assert.Contains("upload2.aspx?f=self", browser.Url);
        // Crop box from (0,0) to (1,1). The result page passes the new image path to ResetImg, and
        // the next line captures that path.
        await browser.Submit("Button1", new() { ["x1"] = "0", ["y1"] = "0", ["x2"] = "1", ["y2"] = "1" });
        var small = Regex.Match(browser.Html, @"ResetImg\('([^']*)'").Groups[1].Value;
        Assert.StartsWith("/uploads/", small);

        await browser.Get("worklog/myavtor.aspx");
        Assert.Contains("src=\"" + small + "\"", browser.Html);
        // The path is resolved against the base URL and fetched without a session. The server must
        // answer with JPEG whatever format was uploaded.
        Assert.Equal("image/jpeg", (await new HttpClient().GetAsync(new Uri(new Uri(Browser.BaseUrl), small))).Content.Headers.ContentType.MediaType);
    }
}
