/*
 * Exercises the project pages: creating, editing and deleting projects, their categories and
 * members, access by role, the home list, project logs, gantt, statistics and help. The static
 * helpers AddUser, AddProject and AddMembers build the test data through the admin pages as a user
 * would. Each test makes its users and projects with random suffixes from Name, so tests that
 * share one installed database do not collide. AddProject and AddMembers leave the caller's
 * browser on the page they last loaded, and later steps read that page's HTML.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Projects, their categories and members, my projects, project logs, gantt, statistics and help.</summary>
[Collection("site")]
public class ProjectTests(Site site)
{
    /// <summary>
    /// Prefix of the posted names of controls inside the content placeholder; form keys are built
    /// by appending the control id to it.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>
    /// Six hex characters of a new GUID keep each name unique in the shared database, e.g. "pm" +
    /// "3f9a1c" gives "pm3f9a1c".
    /// </summary>
    static string Name(string prefix) => prefix + Guid.NewGuid().ToString("N")[..6];

    /// <summary>
    /// True when the page HTML holds an alert call with exactly this message in single quotes.
    /// </summary>
    static bool Alerted(Browser page, string message) => page.Html.Contains("alert('" + message + "')");

    /// <summary>A user added by the admin in the given department, with the given role; returns the uid.</summary>
    internal static async Task<string> AddUser(string name, string role = null, string dept = "默认部门")
    {
        // Each call logs in its own admin browser, so the caller's browser and its current page
        // stay untouched.
        var admin = await Site.Login();
        // The default department is never created here; any other department is added first so the
        // user can be placed in it.
        if (dept != "默认部门")
        {
            await admin.Get("admin/Users_Dept.aspx");
            await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = dept, [P + "txt_orderid"] = "0" });
        }
        await admin.Get("admin/Users_Lists.aspx");
        // Collects the names of the batch-add inputs in page order, whose class txt0 to txt6 marks
        // the column; the first seven matches form the first row.
        var cells = Regex.Matches(admin.Html, "name=\"([^\"]*)\" class=\"txt(\\d)\"");
        // Row values in column order: login, password p1, display name, department, then empty
        // mail, tel and staff code.
        string[] row = [name, "p1", "名" + name, dept, "", "", ""];
        await admin.Submit(P + "btn_addbatch", Enumerable.Range(0, 7).ToDictionary(c => cells[c].Groups[1].Value, c => row[c]));
        await admin.Get("admin/Users_Lists.aspx");
        // The uid is the checkbox value just before the login-name cell in the refreshed list; it
        // is an empty string if the name is not listed.
        var uid = Regex.Match(admin.Html, "value=\"(\\d+)\" /></td><td>" + name + "<").Groups[1].Value;
        if (role != null)
        {
            await admin.Get("admin/Users_SetRight.aspx?id=" + uid);
            // The role picker posts value:text pairs, and here the role name serves as both, e.g.
            // "manager:manager".
            await admin.Submit("Button1", new() { ["ctlRoles"] = role + ":" + role });
        }
        return uid;
    }

    /// <summary>Creates a project on Project_Addedit as the given user, managed by the given uid; returns its pid.</summary>
    internal static async Task<string> AddProject(Browser user, string name, string mgrid, string startdate = "")
    {
        await user.Get("worklog/Project_Addedit.aspx");
        await user.Submit(P + "lb_addProj", new() { [P + "txt_projectname"] = name, [P + "txt_description"] = "说明" + name,
            [P + "ddl_projectmgr"] = mgrid, [P + "txt_startdate"] = startdate, [P + "txt_during"] = "10" });
        // After a successful add, the page's HTML holds a Project_AddEdit.aspx?pid= link, and the
        // new pid is read from it.
        Assert.True(Alerted(user, "操作成功，请定义项目分类和项目人员名单"));
        var pid = Regex.Match(user.Html, "Project_AddEdit.aspx\\?pid=(\\d+)").Groups[1].Value;
        // Reloads the edit page of the new project so callers can post its category and edit
        // buttons straight away.
        await user.Get("worklog/Project_Addedit.aspx?pid=" + pid);
        return pid;
    }

    /// <summary>
    /// Adds users to a project through the mover control of Project_AddMembers. Each uid is matched
    /// to the option whose value starts with uid$, and that value and the option text are
    /// URL-escaped and joined as value:text, with pairs separated by commas. An unknown uid gives
    /// an empty match and so a bare ":" pair. Every post also appends "x:bad", an entry that names
    /// no listed user.
    /// </summary>
    internal static async Task AddMembers(Browser user, string pid, params string[] uids)
    {
        await user.Get("worklog/Project_AddMembers.aspx?pid=" + pid);
        var items = uids.Select(uid => Regex.Match(user.Html, "<option value=\"(" + uid + "\\$[^\"]*)\">([^<]*)<"))
            .Select(m => Uri.EscapeDataString(m.Groups[1].Value) + ":" + Uri.EscapeDataString(m.Groups[2].Value));
        await user.Submit("Button1", new() { ["BhMover1"] = string.Join(",", items.Append("x:bad")) });
    }

    [Fact]
    public async Task Addedit_CreatesEditsAndDeletesAProject()
    {
        var mgr = Name("pm");
        var mgrid = await AddUser(mgr, "manager");
        var admin = await Site.Login();
        var name = Name("项目");
        var pid = await AddProject(admin, name, mgrid, "2026-03-02");
        Assert.Contains("value=\"" + name + "\"", admin.Html);
        Assert.Contains("value=\"2026-03-02\"", admin.Html);
        Assert.Contains("<option selected=\"selected\" value=\"" + mgrid + "\">", admin.Html);

        // Edit renames the project, pauses it and clears its start date; the reloaded form must
        // show all three changes, so an empty date is not kept as the old one.
        await admin.Submit(P + "btn_edit", new() { [P + "txt_projectname"] = name + "改", [P + "rbl_status"] = "暂停", [P + "txt_startdate"] = "" });
        Assert.True(Alerted(admin, "操作成功"));
        await admin.Get("worklog/Project_Addedit.aspx?pid=" + pid);
        Assert.Contains("value=\"" + name + "改\"", admin.Html);
        Assert.Contains("value=\"暂停\" checked", admin.Html);
        Assert.DoesNotContain("2026-03-02", admin.Html);

        // Delete returns to the project home, where the name must no longer be listed.
        await admin.Submit(P + "btn_del");
        Assert.EndsWith("/worklog/Project_home.aspx", admin.Url);
        Assert.DoesNotContain(name, admin.Html);
    }

    [Fact]
    public async Task Addedit_CategoriesAndMembers_AreAddedToTheProject_EachMemberOnce()
    {
        var mgrid = await AddUser(Name("pm"), "manager");
        var member = Name("pu");
        var memberid = await AddUser(member);
        var admin = await Site.Login();
        var pid = await AddProject(admin, Name("项目"), mgrid);

        // Categories are added in reverse order, and the list below must show order 1 before order
        // 2.
        await admin.Submit(P + "lb_addcat", new() { [P + "txt_catname"] = "设计阶段", [P + "txt_orderid"] = "2" });
        await admin.Submit(P + "lb_addcat", new() { [P + "txt_catname"] = "需求阶段", [P + "txt_orderid"] = "1" });
        Assert.Matches("需求阶段</td><td>可见</td><td>1</td>(.|\\n)*设计阶段</td><td>可见</td><td>2</td>", admin.Html);
        // Both new categories are stored without a start date; the count is read through the SQL
        // helper of AdminToolsTests.
        Assert.Contains("<td>2</td>", await AdminToolsTests.Sql(admin, $"select count(*) from worklog_projectcat where pid={pid} and startdate is null"));

        await AddMembers(admin, pid, memberid);
        // A successful member post answers with a script that reloads the opener and closes the
        // popup.
        Assert.Contains("window.opener.location=window.opener.location;window.close();", admin.Html);
        // Posting the same member again, this time with the manager, must not give the member a
        // second row.
        await AddMembers(admin, pid, memberid, mgrid);
        await admin.Get("worklog/Project_Addedit.aspx?pid=" + pid);
        Assert.Single(Regex.Matches(admin.Html, "<td>" + member + "</td>"));
        Assert.Contains("名" + member, admin.Html);
    }

    [Fact]
    public async Task Addedit_IsReadOnlyForAnotherSupervisor_AndDeniedToAPlainUser()
    {
        var mgrid = await AddUser(Name("pm"), "manager");
        var other = Name("ps");
        await AddUser(other, "supervisor");
        var plain = Name("pp");
        await AddUser(plain);
        var pid = await AddProject(await Site.Login(), Name("项目"), mgrid);

        // A supervisor who neither created nor manages the project can read it but sees none of
        // the edit, delete, category or member controls.
        var supervisor = await Site.Login(other, "p1");
        await supervisor.Get("worklog/Project_Addedit.aspx?pid=" + pid);
        Assert.Contains("说明", supervisor.Html);
        Assert.DoesNotContain("btn_edit", supervisor.Html);
        Assert.DoesNotContain("btn_del", supervisor.Html);
        Assert.DoesNotContain("lb_addcat", supervisor.Html);
        Assert.DoesNotContain("添加项目人员", supervisor.Html);

        var user = await Site.Login(plain, "p1");
        await user.Get("worklog/Project_Addedit.aspx?pid=" + pid);
        // A user with no role is sent to the deny page.
        Assert.EndsWith("/worklog/deny.aspx", user.Url);
    }

    [Fact]
    public async Task Home_ListsMyProjectsToEdit_AndMyDepartmentsToView()
    {
        var dept = Name("部");
        var creator = Name("pc");
        // Creator and colleague share a fresh department and the supervisor role, but only the
        // creator makes the project.
        await AddUser(creator, "supervisor", dept);
        var colleague = Name("pd");
        await AddUser(colleague, "supervisor", dept);
        var mgrid = await AddUser(Name("pm"), "manager");
        var name = Name("项目");
        var pid = await AddProject(await Site.Login(creator, "p1"), name, mgrid);

        var browser = await Site.Login(creator, "p1");
        await browser.Get("worklog/Project_home.aspx");
        Assert.Contains(name, browser.Html);
        // The creator's row carries the red edit-and-delete button.
        Assert.Contains("<a href=Project_Addedit.aspx?pid=" + pid + "  class='btn btn-flat  btn-danger btn-sm' >编辑与删除</a>", browser.Html);

        browser = await Site.Login(colleague, "p1");
        await browser.Get("worklog/Project_home.aspx");
        Assert.DoesNotContain(name, browser.Html);
        // Ticking show-all posts the checkbox back and reveals the department's projects, with a
        // view-only button for the colleague.
        await browser.PostBack(P + "cb_showall", "", new() { [P + "cb_showall"] = "on" });
        Assert.Contains(name, browser.Html);
        Assert.Contains("<a href=Project_Addedit.aspx?pid=" + pid + "  class='btn btn-flat  btn-success btn-sm' >查看</a>", browser.Html);
    }

    [Fact]
    public async Task Home_IsRefusedToAUserWhoIsNoSupervisor()
    {
        var plain = Name("pp");
        await AddUser(plain);
        var browser = await Site.Login(plain, "p1");
        await browser.Get("worklog/Project_home.aspx");
        Assert.True(Alerted(browser, "您没有权限访问"));
    }

    [Fact]
    public async Task ProjectLog_ShowsTheEntriesOfMyProjectsByCategoryDateAndName()
    {
        var mgrid = await AddUser(Name("pm"), "manager");
        var member = Name("pu");
        var memberid = await AddUser(member);
        var admin = await Site.Login();
        var project = Name("项目");
        var pid = await AddProject(admin, project, mgrid);
        await admin.Submit(P + "lb_addcat", new() { [P + "txt_catname"] = "甲类", [P + "txt_orderid"] = "1" });
        await admin.Submit(P + "lb_addcat", new() { [P + "txt_catname"] = "乙类", [P + "txt_orderid"] = "2" });
        // The member is added to the project so that the member's project log page offers it.
        await AddMembers(admin, pid, memberid);

        var user = await Site.Login(member, "p1");
        await user.Get("worklog/project.aspx");
        // Choosing the project posts back and fills the category list, and both category ids are
        // read from it by name.
        await user.PostBack(P + "casddl1$ddl_projectname", "", new() { [P + "casddl1$ddl_projectname"] = pid });
        var catids = Regex.Matches(user.Html, "<option value=\"(\\d+)\">(甲类|乙类)</option>").ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
        var today = DateTime.Today.ToString("yyyy-MM-dd");
        // Entries are written through the ajax endpoint, which answers "1" on success; each
        // category gets one entry dated today.
        foreach (var (cat, text) in new[] { ("甲类", "做了甲"), ("乙类", "做了乙") })
            Assert.Equal("1", await user.Get($"m/ajax/log_new_post.aspx?projid={pid}&pname=P&catid={catids[cat]}&cname=C&entrydate={today}&during=2&priority=1&types=1&descript={Uri.EscapeDataString(text)}"));

        await user.Get("worklog/project.aspx");
        Assert.Contains(project + " / 甲类", user.Html);
        Assert.Contains("做了甲", user.Html);
        Assert.Contains("做了乙", user.Html);
        // Filters narrow by project, then by category, then by display name and date range; a name
        // or an old range that matches nothing hides the entry.
        await user.PostBack(P + "casddl1$ddl_projectname", "", new() { [P + "casddl1$ddl_projectname"] = pid });
        await user.PostBack(P + "casddl1$ddl_catname", "", new() { [P + "casddl1$ddl_catname"] = catids["乙类"] });
        Assert.DoesNotContain("做了甲", user.Html);
        Assert.Contains("做了乙", user.Html);
        await user.Submit(P + "Button1", new() { [P + "txt_username"] = "别人" });
        Assert.DoesNotContain("做了乙", user.Html);
        await user.Submit(P + "Button1", new() { [P + "txt_username"] = "名" + member, [P + "txt_start"] = today, [P + "txt_end"] = today });
        Assert.Contains("做了乙", user.Html);
        await user.Submit(P + "Button1", new() { [P + "txt_username"] = "", [P + "txt_start"] = "2000-01-01", [P + "txt_end"] = "2000-01-31" });
        Assert.DoesNotContain("做了乙", user.Html);

        // The admin is not a member, so this project's entries do not show on the admin's project
        // log.
        await admin.Get("worklog/project.aspx");
        Assert.DoesNotContain(project + " / 甲类", admin.Html);
    }

    [Fact]
    public async Task GanttStatisticsAndHelp_ShowTheProjects()
    {
        var mgrid = await AddUser(Name("pm"), "manager");
        var admin = await Site.Login();
        var project = Name("项目");
        var pid = await AddProject(admin, project, mgrid, "2026-05-04");
        await admin.Submit(P + "lb_addcat", new() { [P + "txt_catname"] = "统计类", [P + "txt_orderid"] = "1" });
        await admin.Get("worklog/project.aspx");
        await admin.PostBack(P + "casddl1$ddl_projectname", "", new() { [P + "casddl1$ddl_projectname"] = pid });
        var catid = Regex.Match(admin.Html, "<option value=\"(\\d+)\">统计类</option>").Groups[1].Value;
        // One entry of 3.5 hours in the category feeds the statistics rows checked below.
        await admin.Get($"m/ajax/log_new_post.aspx?projid={pid}&pname=P&catid={catid}&cname=C&entrydate=2026-05-06&during=3.5&priority=1&types=1&descript=x");

        // each page is reached from 我的项目 through the project menu, and stat_project from stat_proj
        async Task Follow(string href)
        {
            // Asserts that the link is on the current page before following it, so the menu path
            // is tested and not just the URL.
            Assert.Contains("<a href=\"" + href + "\">", admin.Html);
            await admin.Get("worklog/" + href);
        }
        await admin.Get("worklog/Project_home.aspx");
        await Follow("project.aspx");
        await Follow("Project_Addedit.aspx");
        await Follow("project_gantt.aspx");
        Assert.Contains("项目进度", admin.Html);
        // Within one table row, the gantt must show the posted start date and the duration of 10
        // that AddProject sends.
        Assert.Matches(new Regex(project + "</td>(?:(?!</tr>).)*<td>2026-05-04</td><td>10.00</td>", RegexOptions.Singleline), admin.Html);
        await Follow("proj_Helper.aspx");
        Assert.Contains("项目帮助", admin.Html);
        await Follow("stat_proj.aspx");
        // stat_proj shows the project with counts 1 and 1 and 3.50 hours, and stat_project gives
        // the same figures for its category.
        Assert.Matches(project + "</td>.*<td>1</td><td>1</td><td>3.50</td>", admin.Html);
        await Follow("stat_project.aspx");
        Assert.Matches(project + "</td><td>统计类</td><td>1</td><td>1</td><td>3.50</td>", admin.Html);
    }
}
