/*
 * Tests weekly reports end to end: writing, editing, listing, reading and deleting them, the
 * period dates the site computes, and the export of a report or a data list to xlsx. Write fills
 * WeeklyReport_New with dates fetched from the date endpoint the page itself calls, then returns
 * the new id from the My list. Xlsx downloads an exported file and returns the text of its shared
 * strings. Posted control names are looked up in each page's HTML instead of being written out.
 */
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Weekly reports: write, edit, list, read, delete; a report and my data to Excel.</summary>
[Collection("site")]
public class ReportTests(Site site)
{
    /// <summary>The posted name of a control the page renders with the given ID.</summary>
    static string Name(Browser b, string id) => Regex.Match(b.Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"").Groups[1].Value;

    /// <summary>Writes a weekly report through WeeklyReport_New, its dates as the page fetches them; returns its id.</summary>
    static async Task<string> Write(Browser b, string subject, string item = "接口完成", string per = "60", string plan = "联调")
    {
        // The endpoint answers with single-quoted JSON, so quotes are swapped before D reads d1 to
        // d4 by key; for weekly and 2026-12-16 the report runs from 2026-12-14 to 2026-12-18.
        var dt = (await b.Get("worklog/ajax/weeklyreport_getdt.aspx?dt=2026-12-16&types=weekly")).Replace('\'', '"');
        string D(string k) => Regex.Match(dt, "\"" + k + "\":\"([^\"]*)\"").Groups[1].Value;
        await b.Get("helpdesk/WeeklyReport_New.aspx");
        // report, per and plan are plain form fields for one row: the item text, its percent done
        // and the next plan.
        await b.Submit(Name(b, "btnSubmit"), new()
        {
            [Name(b, "txt_subject")] = subject, [Name(b, "txt_reportstart")] = D("d1"), [Name(b, "txt_reportend")] = D("d2"),
            [Name(b, "txt_planstart")] = D("d3"), [Name(b, "txt_planend")] = D("d4"), [Name(b, "content")] = "<b>总结</b>",
            ["report"] = item, ["per"] = per, ["plan"] = plan,
        });
        await b.Get("helpdesk/WeeklyReport_My.aspx");
        // The id comes from the detail link whose text is exactly the subject; it is empty if the
        // report was not listed.
        return Regex.Match(b.Html, "WeeklyReport_Detail.aspx\\?id=(\\d+)\">" + Regex.Escape(subject) + "<").Groups[1].Value;
    }

    /// <summary>The strings of an xlsx file the site wrote.</summary>
    static async Task<string> Xlsx(string url)
    {
        // An xlsx is a zip, and all cell text sits in its shared strings part, so the assertions
        // search that XML.
        using var zip = new ZipArchive(new MemoryStream(await new HttpClient().GetByteArrayAsync(url)));
        return new StreamReader(zip.GetEntry("xl/sharedStrings.xml").Open()).ReadToEnd();
    }

    [Fact]
    public async Task WriteReport_ShowsInMyListAndReadsBackWithProgress()
    {
        var b = await Site.Login();
        var id = await Write(b, "周报" + Guid.NewGuid().ToString("N")[..6]);
        Assert.NotEqual("", id);
        await b.Get("helpdesk/WeeklyReport_Detail.aspx?id=" + id);
        Assert.Contains("2026-12-14</span> ~ <span id=\"ctl00_ContentPlaceHolder1_lbl_reportend\">2026-12-18", b.Html);
        Assert.Contains("<tr><td>接口完成</td><td><div class='process0'><div class='process100' style='width:60%'>", b.Html);
        Assert.Contains("<b>总结</b>", b.Html);
        Assert.Contains("<td>联调</td>", b.Html);
    }

    [Fact]
    public async Task EditReport_ShowsItsRowsAndReplacesThem()
    {
        var b = await Site.Login();
        var subject = "周报" + Guid.NewGuid().ToString("N")[..6];
        // The item holds double quotes, so the detail page and the edit form are seen to write
        // them as &quot;.
        var id = await Write(b, subject, "接口\"完成\"", per: "30");
        // another user's save leaves the report as it is
        var other = await AccountTests.Register("rpt" + Guid.NewGuid().ToString("N")[..6]);
        await other.Get("helpdesk/WeeklyReport_Edit.aspx?id=" + id);
        await other.Submit(Name(other, "btnSubmit"), new() { [Name(other, "txt_subject")] = "别人的", ["report"] = "别人的", ["per"] = "0", ["plan"] = "" });
        await b.Get("helpdesk/WeeklyReport_Detail.aspx?id=" + id);
        Assert.Contains("<tr><td>接口&quot;完成&quot;</td>", b.Html);
        await b.Get("helpdesk/WeeklyReport_Edit.aspx?id=" + id);
        Assert.Contains("name=\"report\" value=\"接口&quot;完成&quot;\"", b.Html);
        Assert.Contains("<option value=\"30\" selected=\"selected\">", b.Html);
        Assert.Contains("name=\"plan\" value=\"联调\"", b.Html);
        await b.Submit(Name(b, "btnSubmit"), new() { [Name(b, "txt_subject")] = subject + "改", ["report"] = "全部完成", ["per"] = "100", ["plan"] = "上线" });
        await b.Get("helpdesk/WeeklyReport_Detail.aspx?id=" + id);
        Assert.Contains(subject + "改", b.Html);
        // At 100 percent the progress cell is a single full bar instead of the width style used at
        // 60.
        Assert.Contains("<tr><td>全部完成</td><td><div class=process100></div>", b.Html);
        Assert.DoesNotContain("完成&quot;", b.Html);
        Assert.Contains("<td>上线</td>", b.Html);
    }

    [Fact]
    public async Task DeleteReports_RemovesThemFromMyList()
    {
        var b = await Site.Login();
        var s1 = "周报" + Guid.NewGuid().ToString("N")[..6];
        var s2 = "周报" + Guid.NewGuid().ToString("N")[..6];
        var id1 = await Write(b, s1);
        var id2 = await Write(b, s2);
        // Empty and non-numeric entries surround the real id, and the second report must survive
        // the delete.
        await b.Get("worklog/ajax_delete.aspx?ids=," + id1 + ",x,");
        await b.Get("helpdesk/WeeklyReport_My.aspx");
        Assert.DoesNotContain(s1, b.Html);
        Assert.Contains(s2, b.Html);
        await b.Get("helpdesk/WeeklyReport_Detail.aspx?id=" + id1);
        Assert.DoesNotContain("接口完成", b.Html);
    }

    /// <summary>
    /// For 2026-12-20, each period type returns the start and end of its period and of the next
    /// one, and daily returns an empty object; the monthly next end is expected without zero
    /// padding.
    /// </summary>
    [Theory]
    [InlineData("weekly", "2026-12-14", "2026-12-18", "2026-12-21", "2026-12-25")]
    [InlineData("monthly", "2026-12-01", "2026-12-31", "2027-01-01", "2027-1-31")]
    [InlineData("quarterly", "2026-10-01", "2026-12-31", "2027-01-01", "2027-03-31")]
    [InlineData("yearly", "2026-01-01", "2026-12-31", "2027-01-01", "2027-12-31")]
    [InlineData("daily", null, null, null, null)]
    public async Task ReportDates_CoverThePeriodOfTheDayAndTheNextOne(string types, string d1, string d2, string d3, string d4)
    {
        var b = await Site.Login();
        await b.Get("worklog/ajax/weeklyreport_getdt.aspx?dt=2026-12-20&types=" + types);
        // The expected text copies the endpoint's exact spacing, including the trailing space.
        Assert.Equal(d1 == null ? "{}" : $"{{ 'd1':'{d1}', 'd2':'{d2}' ,  'd3':'{d3}', 'd4':'{d4}' }} ", b.Html);
    }

    [Fact]
    public async Task ExportReport_WritesItToAnXlsx()
    {
        var b = await Site.Login();
        var subject = "周报" + Guid.NewGuid().ToString("N")[..6];
        // A plan of fifty GUIDs makes the first export larger than the one made after the edit
        // shortens the report.
        var id = await Write(b, subject, plan: string.Concat(Enumerable.Range(0, 50).Select(_ => Guid.NewGuid().ToString("N"))));
        await b.Get("weekly_export.aspx?id=" + id);
        await b.Submit("Button1");
        // The submit lands on a file under /temp named after the report id and a GUID.
        Assert.Matches("/temp/weeklyreport_" + id + "_[0-9a-f-]{36}\\.xlsx$", b.Url);
        var text = await Xlsx(b.Url);
        Assert.Contains(subject, text);
        Assert.Contains("接口完成(60%)", text);
        Assert.Contains(">总结<", text);
        var size = (await new HttpClient().GetByteArrayAsync(b.Url)).Length;

        // exported again after an edit that shortens the report, the file holds the shorter report alone
        await b.Get("helpdesk/WeeklyReport_Edit.aspx?id=" + id);
        await b.Submit(Name(b, "btnSubmit"), new() { [Name(b, "txt_subject")] = subject + "改", ["report"] = "全部完成", ["per"] = "100", ["plan"] = "上线" });
        await b.Get("weekly_export.aspx?id=" + id);
        await b.Submit("Button1");
        Assert.Contains(subject + "改", await Xlsx(b.Url));
        // The second file being smaller shows it holds only the shortened report and none of the
        // longer earlier rows.
        Assert.True((await new HttpClient().GetByteArrayAsync(b.Url)).Length < size);
    }

    /// <summary>
    /// Each data type opens the export page under its title and writes an xlsx under /temp named by
    /// a GUID, holding a header or value cell of that list.
    /// </summary>
    [Theory]
    [InlineData("users", "系统用户列表", "admin")]
    [InlineData("dept", "系统部门列表", "部门名称")]
    [InlineData("project", "我所属的项目", "项目名称")]
    [InlineData("log", "我的日志", "工作内容")]
    public async Task ExportData_WritesTheListToAnXlsx(string types, string title, string cell)
    {
        var b = await Site.Login();
        await b.Get("helpdesk/export_data.aspx?types=" + types);
        Assert.Contains(title, b.Html);
        await b.Submit("Button1");
        Assert.Matches("/temp/[0-9a-f-]{36}\\.xlsx$", b.Url);
        Assert.Contains(cell, await Xlsx(b.Url));
    }
}
