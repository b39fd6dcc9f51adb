using System.Text.RegularExpressions;

namespace Tests;

/// <summary>J31 KPI workbench, J32 project weights, J33 my KPI, J34 KPI reports, J35 my statistics.</summary>
[Collection("site")]
public class KpiTests(Site site)
{
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>Writes a project log entry for the admin the way the mobile client does.</summary>
    static Task AddLog(Browser b, string date, string hours, string desc, int pid = 0, string pname = "") =>
        b.Get($"m/ajax/addlog.aspx?cid=0&pid={pid}&pname={Uri.EscapeDataString(pname)}&cname=&uid=1&username=admin&logdate={date}&during={hours}&desc={Uri.EscapeDataString(desc)}&prio=&types=");

    /// <summary>The cells of the table row that starts with the given header.</summary>
    static string[] Row(string html, string header) =>
        Regex.Matches(Regex.Match(html, Regex.Escape(header) + "</th>(.*?)</tr>").Groups[1].Value, "<td>(.*?)</td>").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public async Task Workbench_ScoresAProjectWeekThatThenShowsInMyScoreList()
    {
        var b = await Site.Login();
        var pid = Random.Shared.Next(10000, 99999);
        await AddLog(b, DateTime.Today.ToString("yyyy-MM-dd"), "3", "本周工作", pid, "考评项目" + pid);
        await b.Get("worklog/addlotuser.aspx");
        await b.Submit("Close", new() { ["BhMover1"] = "1:admin" });
        await b.Get("worklog/kpi_user.aspx");
        Assert.Contains("<td>管理员</td>", b.Html);

        await b.Get("worklog/kpi_kh.aspx");
        var item = P + "rpt_project$" + Regex.Match(b.Html, $"<input(?=[^>]*value=\"{pid}\")[^>]*rpt_project\\$(ctl\\d+)\\$hf_projid\"").Groups[1].Value + "$";
        await b.Submit(item + "fv_point$btn_point", new() { [item + "fv_point$ddl_point"] = "9", [item + "fv_point$txt_comm"] = "按时完成" + pid });
        Assert.Contains($"<div class=comtxt>按时完成{pid} by.管理员</div> <img class=a_comm1 src=images/audit/9.gif>", b.Html);

        await b.Get("worklog/kpi_kh.aspx");
        Assert.Contains($"按时完成{pid} by.管理员", b.Html);
        Assert.DoesNotContain(item + "fv_point", b.Html);
        await b.Get("worklog/my_kpi.aspx");
        Assert.Matches($"<td>考评项目{pid}</td><td>9</td><td>按时完成{pid}</td><td>管理员</td>", b.Html);
    }

    [Fact]
    public async Task Workbench_ChoosingAMonthListsItsWeeksFromMonday()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpi_kh.aspx");
        await b.PostBack(P + "ddl_month", values: new() { [P + "ddl_month"] = "3" });
        var first = new DateTime(DateTime.Today.Year, 3, 1);
        var monday = first.AddDays(-(((int)first.DayOfWeek + 6) % 7));
        Assert.Matches($"_active_\"[^>]*>{monday:MM/dd} - {monday.AddDays(6):MM/dd}<", b.Html);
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
        Match Rate(string id) => Regex.Match(admin.Html, $"<td>{id}</td><td>[^<]*</td><td>[^<]*</td><td><input[^>]*value=\"([^\"]*)\" name=\"([^\"]*txt_rate)\"");
        var otherRate = Rate(other).Groups[1].Value;
        await admin.Submit(P + "lb_update", new() { [Rate(pid).Groups[2].Value] = "1.5", [Rate(other).Groups[2].Value] = "abc" });
        Assert.Contains("alert('操作成功')", admin.Html);
        await admin.Get("worklog/kpi_proj_rate.aspx");
        Assert.Equal("1.50", Rate(pid).Groups[1].Value);
        Assert.Equal(otherRate, Rate(other).Groups[1].Value);
    }

    [Fact]
    public async Task ProjectRate_ShowsAllProjectsToAnAdministratorAndOthersOnlyTheirOwn()
    {
        var name = "rate" + Guid.NewGuid().ToString("N")[..6];
        var mgrid = await ProjectTests.AddUser("m" + name, "manager");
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
    public async Task MyKpi_MarksTheDaysIWroteALogInTheChosenMonth()
    {
        var b = await Site.Login();
        var year = DateTime.Today.Year - 2;
        await AddLog(b, $"{year}-03-09", "2", "三月的日志");
        await b.Get("worklog/mykpi.aspx");
        await b.PostBack(P + "ddl_year", values: new() { [P + "ddl_year"] = year.ToString() });
        await b.PostBack(P + "lb_m3");
        Assert.Contains($"Pop('viewmylog.aspx?uid=1&dt={year}-03-09'", b.Html);
        Assert.Contains("<td>31日</td>", b.Html);
        Assert.Matches("class=\"btn btn-flat btn-xs bg-green\"[^>]*>3月<", b.Html);
    }

    [Fact]
    public async Task StatReport_CountsMyLogsAndHoursPerMonthOfTheChosenYear()
    {
        var b = await Site.Login();
        var year = DateTime.Today.Year - 3;
        await AddLog(b, $"{year}-05-12", "2.5", "统计一");
        await AddLog(b, $"{year}-11-13", "1", "统计二");
        await AddLog(b, $"{year}-11-14", "3", "统计三");
        await b.Get("worklog/stat_report.aspx");
        await b.PostBack(P + "lb_m5");
        Assert.Matches($"bg-green\"[^>]*>{year}<", b.Html);
        Assert.Equal(new[] { "--", "--", "--", "--", "1", "--", "--", "--", "--", "--", "2", "--" }, Row(b.Html, "日志数量(个)"));
        Assert.Equal("4.00", Row(b.Html, "日志时长（小时）")[10]);
        Assert.Contains("{\"name\":\"11\",\"y\":4.00,\"group\":\"日志时长\"}", b.Html);
    }

    [Fact]
    public async Task KpiRpt_ChangingTheYearReloadsTheMatrixForIt()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpi_rpt.aspx");
        var year = (DateTime.Today.Year - 1).ToString();
        await b.PostBack(P + "ddl_year", values: new() { [P + "ddl_year"] = year });
        Assert.EndsWith("kpi_rpt.aspx?year=" + year, b.Url);
        Assert.Contains($"<option selected=\"selected\" value=\"{year}\">", b.Html);
    }

    [Fact]
    public async Task TaskPoints_ShowsTheChosenMonth()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpi.aspx");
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
        var days = DateTime.DaysInMonth(DateTime.Today.Year, 2);
        Assert.Contains("人员\\日期", b.Html);
        Assert.Contains($"<td class=normal>{days}</td>", b.Html.Replace("weekend", "normal"));
        Assert.DoesNotContain($">{days + 1}</td>", b.Html);
    }

    [Fact]
    public async Task TeamReport_ListsEachDayWithItsWeekday()
    {
        var b = await Site.Login();
        await b.Get("worklog/kpitable.aspx");
        await b.Submit(P + "btn_gen", new() { [P + "ddl_listbox"] = "1", [P + "txt_from"] = "2026-03-02", [P + "txt_end"] = "2026-03-04", [P + "ddl_types"] = "day" });
        Assert.Contains("<div class=date>2026-03-02</div>周一", b.Html);
        Assert.Contains("<div class=date>2026-03-04</div>周三", b.Html);
        Assert.DoesNotContain("2026-03-05", b.Html);
    }
}
