/*
 * Drives the messaging pages end to end with fresh accounts. Each test registers its own users
 * through NewUser and sends through the SendMsg form, either directly or via Send. It then loads
 * the receiver's home page, message list, staff directory or profile pages and matches their HTML.
 * Random suffixes keep users apart on the shared site. The display name is the username with the
 * two-character prefix "同事" added, and later steps strip it with [2..] or Replace to get back the
 * username and e-mail address.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Messages (home pop-up, my messages, send), staff directory and profile cards.</summary>
[Collection("site")]
public class MessagesTests(Site site)
{
    /// <summary>A new user, signed in by registering; returns its browser and display name.</summary>
    static async Task<(Browser, string)> NewUser(string department = "默认部门")
    {
        // Eight hex characters of a new GUID give a name like "msg3f9a0c1b", which keeps names
        // distinct across tests and runs.
        var name = "msg" + Guid.NewGuid().ToString("N")[..8];
        var browser = new Browser();
        await browser.Get("register.aspx");
        // Callers that leave the department at its default land in the department that the
        // StaffList test filters on.
        await browser.Submit("submit", new() { ["username"] = name, ["password"] = "p1", ["confirmpassword"] = "p1",
            ["email"] = name + "@example.com", ["txt_department"] = department, ["txt_displayname"] = "同事" + name });
        return (browser, "同事" + name);
    }

    static async Task Send(Browser from, string to, string title, bool mail = false)
    {
        await from.Get("worklog/SendMsg.aspx");
        var values = new Dictionary<string, string> { ["txt_auditpeople"] = to, ["txt_title"] = title, ["txt_comm"] = "内容" + title };
        // The mail checkbox is posted as "on" only when asked for; leaving the key out is how an
        // unchecked box is sent.
        if (mail) values["cb_sendmail"] = "on";
        await from.Submit("btnsubmit", values);
    }

    [Fact]
    public async Task SendMsg_FromTheLinkByName_ReachesTheReceiver_WhoSeesItUnreadOnHomeAndList()
    {
        var (alice, _) = await NewUser();
        var (bob, bobName) = await NewUser();
        // The username query string pre-fills the recipient box, so the submit below posts no
        // txt_auditpeople of its own.
        await alice.Get("worklog/SendMsg.aspx?username=" + WebUtility.UrlEncode(bobName));
        Assert.Contains("value=\"" + bobName + "\" name=\"txt_auditpeople\"", alice.Html);
        await alice.Submit("btnsubmit", new() { ["txt_title"] = "周会", ["txt_comm"] = "下午三点" });
        Assert.Equal("操作成功", alice.Alert);

        await bob.Get("worklog/default.aspx");
        // With one unread message, the home pop-up shows a red bold count of 1.
        Assert.Contains("<b style='color:red'>1</b></a> 个未读考评", bob.Html);
        await bob.Get("worklog/mymsg.aspx");
        // Unread rows are rendered bold, and the pattern ties that bold row to this title and
        // content in adjacent cells.
        Assert.Matches("<tr style='font-weight:bold[^>]*>\\s*<td>.*?</td>\\s*<td>周会</td>\\s*<td>下午三点</td>", bob.Html);
    }

    [Fact]
    public async Task SetRead_MarksMyMessagesRead_AndTheHomePopupGoes()
    {
        var (alice, _) = await NewUser();
        var (bob, bobName) = await NewUser();
        await Send(alice, bobName, "已读");

        // Loading the read endpoint is the only step; afterwards the list must hold normal-weight
        // rows and no bold ones.
        await bob.Get("worklog/ajax/ajax_setread.aspx");
        await bob.Get("worklog/mymsg.aspx");
        Assert.Contains("<tr style='font-weight:normal'>", bob.Html);
        Assert.DoesNotContain("font-weight:bold", bob.Html);
        await bob.Get("worklog/default.aspx");
        Assert.DoesNotContain("未读考评", bob.Html);
    }

    [Fact]
    public async Task Delete_RemovesOnlyTheCheckedMessages()
    {
        var (alice, _) = await NewUser();
        var (bob, bobName) = await NewUser();
        await Send(alice, bobName, "删掉");
        await Send(alice, bobName, "留着");

        await bob.Get("worklog/mymsg.aspx");
        // The checkbox value in the row whose title cell follows it is the message id. It is
        // posted through hf_ids, so only that message goes.
        var id = Regex.Match(bob.Html, "name=\"cb_id\" value=\"(\\d+)\" /></td>\\s*<td>删掉</td>").Groups[1].Value;
        await bob.Submit("ctl00$ContentPlaceHolder1$Button1", new() { ["hf_ids"] = id });
        Assert.DoesNotContain("删掉", bob.Html);
        Assert.Contains("留着", bob.Html);
    }

    [Fact]
    public async Task SendMsg_ToSeveralPeople_AlertsAnUnknownName_AndMailsWhenAsked()
    {
        var (alice, _) = await NewUser();
        var (bob, bobName) = await NewUser();
        var (carol, carolName) = await NewUser();
        // Recipients are separated by a full-width semicolon and a full-width comma, and the third
        // name matches no user.
        await Send(alice, bobName + "；" + carolName + "，无此人", "群发", mail: true);
        // The alert reports the unknown name, yet both real recipients still get the message
        // below.
        Assert.Equal("没用无此人用户", alice.Alert);

        await bob.Get("worklog/mymsg.aspx");
        Assert.Contains("内容群发", bob.Html);
        await carol.Get("worklog/mymsg.aspx");
        Assert.Contains("内容群发", carol.Html);
        Assert.Contains("内容群发", Site.Mail(carolName.Replace("同事", "") + "@example.com"));
    }

    [Fact]
    public async Task StaffList_ShowsADepartment_AndFindsByName()
    {
        var (browser, inDefault) = await NewUser();
        var (_, elsewhere) = await NewUser("外部门");
        await browser.Get("worklog/StaffList.aspx?dept=" + WebUtility.UrlEncode("默认部门"));
        // The requested department's tab is marked active, and only its members are listed.
        Assert.Matches("<li class=\"active\"><a [^>]*>默认部门</a>", browser.Html);
        Assert.Contains(">" + inDefault + "</a>", browser.Html);
        Assert.DoesNotContain(">" + elsewhere + "</a>", browser.Html);

        // A search by the username part finds the user from the other department and no longer
        // lists the default-department user.
        await browser.Submit("ctl00$ContentPlaceHolder1$Button1", new() { ["ctl00$ContentPlaceHolder1$txt_username"] = elsewhere[2..] });
        Assert.Contains(">" + elsewhere + "</a>", browser.Html);
        Assert.DoesNotContain(">" + inDefault + "</a>", browser.Html);
    }

    [Fact]
    public async Task ProfileCards_ShowTheColleague_AndLinkToSendMsg()
    {
        var (browser, name) = await NewUser();
        await browser.Get("worklog/StaffList.aspx");
        // The staff list links each display name to UserDetail, with the user id in the query
        // string.
        var uid = Regex.Match(browser.Html, "UserDetail.aspx\\?id=(\\d+)\">" + name).Groups[1].Value;

        await browser.Get("worklog/UserDetail.aspx?id=" + uid);
        Assert.Contains("value=\"" + name[2..] + "@example.com\"", browser.Html);
        Assert.Contains("<option selected=\"selected\" value=\"默认部门\">", browser.Html);
        var link = Regex.Match(browser.Html, "href=\"SendMsg.aspx\\?username=([^\"]*)\"").Groups[1].Value;
        // The send link carries the display name URL-encoded, so decoding it must give the name
        // back exactly.
        Assert.Equal(name, WebUtility.UrlDecode(link));

        await browser.Get("userinfo.aspx?id=" + uid);
        Assert.Contains(">" + name[2..] + "</span>", browser.Html);
        Assert.Contains(">默认部门</span>", browser.Html);
        // The only sign-in so far happened at registration, which gives a login count of 1.
        Assert.Contains("logintimes\">1</span>", browser.Html);
    }
}
