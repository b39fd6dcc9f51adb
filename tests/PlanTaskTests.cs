/*
 * Covers plan categories, plans, milestones, targets, traffic lights, the legacy plan tree and
 * tasks through their pages, mostly in sessions from Site.Login. Helpers build the setup the tests
 * chain on. Register makes an account and looks up its uid in the admin user picker. CreatePlan
 * adds a category and a plan and reads the plan id from the resulting URL, and
 * AddMilestoneAndTarget adds one milestone with one target and returns both ids. Tests drive
 * postbacks with explicit field values and pull ids and control names out of the returned HTML
 * with regular expressions, so they depend on the exact markup.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Plan categories, plans and sharing; milestones and targets; traffic lights; plan tree; tasks.</summary>
[Collection("site")]
public class PlanTaskTests(Site site)
{
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>
    /// Six hex characters of a GUID follow the prefix, so each run gets its own names.
    /// </summary>
    static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..6];

    /// <summary>Registers a new account (display name "显示" + name) and returns its browser and uid.</summary>
    static async Task<(Browser, string)> Register(string name)
    {
        var browser = new Browser();
        await browser.Get("register.aspx");
        await browser.Submit("submit", new() { ["username"] = name, ["password"] = "p1", ["confirmpassword"] = "p1", ["email"] = name + "@example.com", ["txt_displayname"] = "显示" + name });
        // The uid is read from the user picker, searched in a separate admin session.
        var admin = await Site.Login();
        await admin.Get("worklog/addlotuser.aspx");
        await admin.Submit("Search", new() { ["txt_username"] = name });
        // The picker shows each option as display text followed by the username in parentheses,
        // and the option value is the uid.
        return (browser, Regex.Match(admin.Html, "<option value=\"(\\d+)\">[^<]*\\(" + name + "\\)").Groups[1].Value);
    }

    /// <summary>Adds a category and a plan under it through the pages; returns the plan id.</summary>
    static async Task<string> CreatePlan(Browser browser, string plan)
    {
        await browser.Get("worklog/Plan_Category.aspx");
        await browser.Submit(P + "addBigCat", new() { [P + "txt_catname"] = plan + "分类" });
        // The grid row pairs the category id with its name; the id is what the big-category list
        // on plan_createplan expects.
        var cat = Regex.Match(browser.Html, "<td>(\\d+)</td><td>" + plan + "分类</td>").Groups[1].Value;
        await browser.Get("worklog/plan_createplan.aspx");
        await browser.PostBack(P + "lb_addPlan", "", new() { [P + "ddl_bigcat"] = cat, [P + "txt_planname"] = plan });
        // After the plan is added, the page URL carries the new plan's id.
        return Regex.Match(browser.Url, "id=(\\d+)").Groups[1].Value;
    }

    /// <summary>Adds a milestone and one target under it in Plan_Milestone; returns the milestone and target ids.</summary>
    static async Task<(string, string)> AddMilestoneAndTarget(Browser browser, string plan, string target, string end)
    {
        await browser.Get("worklog/Plan_Milestone.aspx?id=" + plan);
        await browser.Submit(P + "btn_add_milestone", new() { [P + "txt_new_milestone"] = target + "里程碑" });
        // The current_mid input just before the milestone's bold name holds its id, which is
        // posted back when adding the target.
        var mid = Regex.Match(browser.Html, "name=\"current_mid\" value=\"(\\d+)\" /> <b>" + target + "里程碑").Groups[1].Value;
        await browser.Submit(P + "btn_add_target", new() { ["current_mid"] = mid, [P + "txtTask"] = target, [P + "txtPlanStartDate"] = "2020-1-1", [P + "txtPlanEndDate"] = end });
        // The target's edit link carries both mid and tid, and the tid is taken from the link
        // under this milestone.
        return (mid, Regex.Match(browser.Html, "Plan_Target.aspx\\?mid=" + mid + "&tid=(\\d+)").Groups[1].Value);
    }

    [Fact]
    public async Task PlanCategory_IsAddedReorderedRenamedAndDeleted()
    {
        var browser = await Site.Login();
        var (a, b) = (Unique("甲"), Unique("乙"));
        await browser.Get("worklog/Plan_Category.aspx");
        await browser.Submit(P + "addBigCat", new() { [P + "txt_catname"] = a });
        await browser.Submit(P + "addBigCat", new() { [P + "txt_catname"] = b });
        // Each category row has an order box whose name ends in projOrderId; box names and row
        // names are taken to come in the same order.
        var orders = Regex.Matches(browser.Html, "name=\"([^\"]*projOrderId)\"").Select(m => m.Groups[1].Value).ToList();
        var row = Regex.Matches(browser.Html, "<td>\\d+</td><td>([^<]*)</td>").Select(m => m.Groups[1].Value).ToList();
        // b gets -9 and every other row 9, so b should sort first: for rows a and b the post is
        // a=9, b=-9.
        await browser.Submit(P + "btnUpdateBigCatOrder", orders.ToDictionary(o => o, o => row[orders.IndexOf(o)] == b ? "-9" : "9"));
        await browser.Get("worklog/Plan_Category.aspx");
        // b's cell must be found, at index 0 or later, and no later than a's, so b is listed first
        // after the reload.
        Assert.InRange(browser.Html.IndexOf("<td>" + b + "</td>"), 0, browser.Html.IndexOf("<td>" + a + "</td>"));

        // Row 0 is b after the reorder, so Edit$0 opens b's name box.
        await browser.PostBack(P + "GridView1", "Edit$0");
        var box = Regex.Match(browser.Html, "value=\"" + b + "\" name=\"([^\"]*)\"").Groups[1].Value;
        // The save link's target is read from its __doPostBack call, where the quotes appear
        // encoded as &#39;.
        var save = Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">保存").Groups[1].Value;
        await browser.PostBack(save, "", new() { [box] = b + "改" });
        Assert.Contains("<td>" + b + "改</td>", browser.Html);
        // Row 0 is still the renamed category, so Delete$0 removes it.
        await browser.PostBack(P + "GridView1", "Delete$0");
        Assert.DoesNotContain(b + "改", browser.Html);
    }

    [Fact]
    public async Task CreatePlan_RenamesAndSharesItWithAUserReadWrite()
    {
        var browser = await Site.Login();
        var plan = Unique("计划");
        var id = await CreatePlan(browser, plan);
        // A newly created plan reopens in edit mode, which offers the update link used next.
        Assert.Contains("lb_updatePlan", browser.Html);
        await browser.PostBack(P + "lb_updatePlan", "", new() { [P + "txt_planname"] = plan + "改" });
        Assert.Contains("value=\"" + plan + "改\"", browser.Html);

        var name = Unique("share");
        var (_, uid) = await Register(name);
        var popup = await Site.Login();
        // t=w shares the plan with write access, through the pop-up in its own session.
        await popup.Get("worklog/addlotuser.aspx?page=plan_createplan&planid=" + id + "&t=w");
        // BhMover1 carries the chosen user as the uid followed by ":x", and posting Close makes
        // the pop-up reload its opener on the plan page.
        await popup.Submit("Close", new() { ["BhMover1"] = uid + ":x" });
        Assert.Contains("window.opener.location='plan_createplan.aspx?id=" + id + "'", popup.Html);
        await browser.Get("worklog/plan_createplan.aspx?id=" + id);
        // The share row shows the display name, an empty cell and the read-write label.
        Assert.Contains("<td>显示" + name + "</td><td></td><td>读写</td>", browser.Html);
    }

    [Fact]
    public async Task MyPlans_DisableAndEnableAPlan()
    {
        var browser = await Site.Login();
        var plan = Unique("我的");
        var id = await CreatePlan(browser, plan);
        // The plan page keeps its category selected, and Plan_My needs that category chosen to
        // list the plan.
        var cat = Regex.Match(browser.Html, "<option selected=\"selected\" value=\"(\\d+)\"").Groups[1].Value;
        await browser.Get("worklog/Plan_My.aspx");
        await browser.PostBack(P + "lb_lists", "", new() { [P + "lb_lists"] = cat });
        Assert.Contains(">" + plan + "</a>", browser.Html);
        // The status image button that currently shows 0.gif is the one clicked.
        var button = Regex.Match(browser.Html, "name=\"([^\"]*ib_status)\"[^>]*src=\"images/0.gif\"").Groups[1].Value;
        // An image button submits its click coordinates as name.x and name.y, so posting these two
        // keys counts as a click.
        await browser.Submit(null, new() { [button + ".x"] = "1", [button + ".y"] = "1" });
        await browser.Get("worklog/plan_createplan.aspx?id=" + id);
        // After the toggle, the plan page shows its checkbox checked.
        Assert.Contains("checked=\"checked\"", browser.Html);
    }

    [Fact]
    public async Task Milestone_GetsTargetsAndIsRenamedAndTheTargetEditAddsAHistoryLine()
    {
        var browser = await Site.Login();
        var plan = await CreatePlan(browser, Unique("建"));
        var target = Unique("目标");
        var (mid, tid) = await AddMilestoneAndTarget(browser, plan, target, "2030-2-1");
        // Dates typed as 2020-1-1 and 2030-2-1 are shown zero-padded.
        Assert.Contains("<td>2020-01-01</td><td>2030-02-01</td>", browser.Html);

        await browser.Get("worklog/Plan_AddEditMilestone.aspx?mid=" + mid);
        await browser.Submit(P + "btnSave", new() { [P + "txtMilestone"] = target + "新名", [P + "ddl_priority"] = "紧急" });
        Assert.Contains("value=\"" + target + "新名\"", browser.Html);
        var name = Unique("u");
        await ProjectTests.AddUser(name);
        var other = await Site.Login(name, "p1");
        // A second, newly added user saves another name here, and the reload below must still show
        // the name set by the first session.
        await other.Get("worklog/Plan_AddEditMilestone.aspx?mid=" + mid);
        await other.Submit(P + "btnSave", new() { [P + "txtMilestone"] = name, [P + "ddl_priority"] = "紧急" });
        await browser.Get("worklog/Plan_AddEditMilestone.aspx?mid=" + mid);
        Assert.Contains("value=\"" + target + "新名\"", browser.Html);

        await browser.Get("worklog/Plan_Target.aspx?mid=" + mid + "&tid=" + tid);
        // per is the target's percentage; saving 60 must succeed and add a history line.
        await browser.PostBack("lbSaveTask", "", new() { ["per"] = "60" });
        Assert.Contains("alert('操作成功')", browser.Html);
        // The history shows the modify line, with a CRLF after it, ahead of the earlier add line.
        Assert.Matches("(?s)修改了计划任务 \\r\\n.*添加了计划任务", browser.Html);

        // Without a tid the page adds a new target, and on success it closes its layer in the
        // parent page.
        await browser.Get("worklog/Plan_Target.aspx?mid=" + mid);
        await browser.PostBack("lbSaveTask", "", new() { ["txtTask"] = target + "二", ["txtPlanStartDate"] = "2030-1-1", ["txtPlanEndDate"] = "2030-3-1" });
        Assert.Contains("parent.layer.close", browser.Html);
        await browser.Get("worklog/Plan_Milestone.aspx?id=" + plan);
        Assert.Contains("<td>" + target + "二</td>", browser.Html);
        // The percentage saved above, 60, now shows in the milestone table.
        Assert.Contains("<td>60</td>", browser.Html);
    }

    [Fact]
    public async Task Lights_LockRefusesTheTargetEdit_AndCloseTurnsItGray()
    {
        var browser = await Site.Login();
        var plan = await CreatePlan(browser, Unique("灯"));
        var target = Unique("灯目标");
        // An end date of 2020-2-1 is already past, which gives the red light checked below.
        var (mid, tid) = await AddMilestoneAndTarget(browser, plan, target, "2020-2-1");
        var cat = Regex.Match((await browser.Get("worklog/plan_createplan.aspx?id=" + plan)), "<option selected=\"selected\" value=\"(\\d+)\"").Groups[1].Value;
        await browser.Get("worklog/Plan_Lights.aspx");
        // The category is chosen first so that the plan dropdown holds this plan for the next
        // postback.
        await browser.PostBack(P + "ddl_plancatname", "", new() { [P + "ddl_plancatname"] = cat });
        await browser.PostBack(P + "ddl_planname", "", new() { [P + "ddl_planname"] = plan });
        Assert.Contains("<h4>" + target + "里程碑</h4>", browser.Html);
        // The lights page heads its sections by milestone, not by target name.
        Assert.DoesNotContain("<h4>" + target + "</h4>", browser.Html);
        Assert.Contains("images/red.jpg", browser.Html);

        // lock=1 locks the target, after which the page offers the lock=0 link to unlock it.
        await browser.Get("worklog/Plan_Lights.aspx?TLock=" + tid + "&lock=1");
        Assert.Contains("Plan_Lights.aspx?TLock=" + tid + "&lock=0", browser.Html);
        await browser.Get("worklog/Plan_Target.aspx?mid=" + mid + "&tid=" + tid);
        // A locked target opens with an alert and without the save link.
        Assert.Contains("alert('目标任务已经被锁定，无法进行编辑')", browser.Html);
        Assert.DoesNotContain("__doPostBack(&#39;lbSaveTask", browser.Html);

        // TID closes the target: its light turns gray and an open icon is offered.
        await browser.Get("worklog/Plan_Lights.aspx?TID=" + tid);
        Assert.Contains("images/gray.jpg", browser.Html);
        Assert.Contains("images/open.gif", browser.Html);
    }

    [Fact]
    public async Task ProjectPlanTree_ShowsANodesMilestonesAndTargets_AndDeletesAMilestoneWithItsAuditRows()
    {
        // nothing in the site writes the legacy plan: the administrator puts one in through the SQL console
        var admin = await Site.Login();
        var milestone = Unique("里程碑");
        // The same treeid is passed as the page id below, so the tree shows this milestone.
        await AdminToolsTests.Sql(admin, $"insert into tb_milestones(treeid,userid,milestonetype,milestones) values(4242,1,N'阶段',N'{milestone}')");
        // The console output is HTML, so the first numeric cell holds the new id.
        var mid = Regex.Match(await AdminToolsTests.Sql(admin, $"select id from tb_milestones where milestones=N'{milestone}'"), @"<td>(\d+)</td>").Groups[1].Value;
        // Two targets go under the milestone, one at 30 percent and one with no percentage.
        await AdminToolsTests.Sql(admin, $"insert into tb_target(mid,target,percentage) values({mid},N'目标{milestone}',30); insert into tb_target(mid,target) values({mid},N'次目标')");

        await admin.Get("worklog/Project_plan.aspx?id=4242");
        Assert.Contains("ContentPlaceHolder1_tv_dept", admin.Html);
        Assert.Contains(milestone, admin.Html);
        Assert.Contains("目标" + milestone, admin.Html);

        // The tid is taken from the first lock link on the page.
        var tid = Regex.Match(admin.Html, @"Project_plan.aspx\?TLock=(\d+)&lock=1").Groups[1].Value;
        await admin.Get($"worklog/Project_plan.aspx?TLock={tid}&lock=1");
        await admin.Get($"worklog/Project_plan.aspx?TID={tid}");
        await admin.Get("worklog/Project_plan.aspx?id=4242");
        Assert.DoesNotContain($"Project_plan.aspx?TLock={tid}&lock=1", admin.Html);
        // After the lock and then the close, the lock link is gone and the target links the open
        // icon instead.
        Assert.Contains($"Project_plan.aspx?TID={tid}><img src=style/plan/images/open.gif", admin.Html);

        // Passing mid deletes that milestone, after which the audit table must hold exactly two
        // Delete rows for its id.
        await admin.Get($"worklog/Project_plan.aspx?id=4242&mid={mid}");
        Assert.DoesNotContain(milestone, admin.Html);
        Assert.Contains("<td>2</td>", await AdminToolsTests.Sql(admin, $"select count(*) from tb_UpdateLogs where mid={mid} and operate='Delete'"));
    }

    [Fact]
    public async Task Task_IsAssignedByDisplayName_ProcessedByTheAssignee_RatedAndClosedByItsAuthor()
    {
        var name = Unique("task");
        var (assignee, uid) = await Register(name);
        var author = await Site.Login();
        var subject = Unique("任务");
        await author.Get("worklog/Task_I_Asign.aspx");
        // The assignee box takes display names separated by a full-width comma, and the second
        // name matches no user.
        await author.PostBack(P + "lb_addtask", "", new() { [P + "txt_subject"] = subject, [P + "txt_attr"] = "开发", [P + "txt_to"] = "2030-1-1",
            [P + "txt_during"] = "8", [P + "txt_rang"] = "全部", [P + "txt_assignuser"] = "显示" + name + "，无此人" });
        // The checkbox value just before the Task_Detail link in the task's row is the task id.
        var tid = Regex.Match(author.Html, "value=\"(\\d+)\" /></td>\\s*<td><a href=\"Task_Detail.aspx\\?tid=\\d+\">" + subject).Groups[1].Value;
        // Only the known assignee is stored, written with a trailing semicolon.
        Assert.Contains("<td>显示" + name + ";</td>", author.Html);

        await assignee.Get("worklog/Task_Asign_Me.aspx");
        Assert.Contains(">" + subject + "</a>", assignee.Html);
        // A quick read with no ids checked changes nothing, so the task stays listed.
        await assignee.PostBack(P + "lb_quick_read", "", new() { ["hf_ids"] = "" });
        Assert.Contains(">" + subject + "</a>", assignee.Html);
        // Marking the task finished and then processing moves it off the assigned list and into
        // the assignee's own task log.
        await assignee.PostBack(P + "lb_quick_process_finished", "", new() { ["hf_ids"] = tid });
        await assignee.PostBack(P + "lb_process");
        Assert.DoesNotContain(">" + subject + "</a>", assignee.Html);
        await assignee.Get("worklog/mylog_task.aspx");
        Assert.Contains(">" + subject + "</a>", assignee.Html);

        await author.Get("worklog/Task_Detail.aspx?tid=" + tid);
        Assert.Contains("value=\"finished\" checked=\"checked\"", author.Html);
        // The rating pop-up takes a stamp from the author, and 4 must come back through the
        // parent's setcomm call.
        await author.Get("worklog/ajax_comm_task.aspx?tid=" + tid + "&uid=" + uid);
        await author.Submit("btnsubmit", new() { ["stamp"] = "4" });
        Assert.Contains("parent.setcomm(" + uid + ",4)", author.Html);
        await author.Get("worklog/Task_Detail.aspx?tid=" + tid);
        Assert.Contains("id=\"point_" + uid + "\">4<", author.Html);
        // Closing the task brings up the reopen link; deleting it afterwards removes it from the
        // list.
        await author.PostBack(P + "lb_close");
        Assert.Contains("重新开启任务", author.Html);
        await author.PostBack(P + "lb_del");
        Assert.DoesNotContain(subject, author.Html);
    }

    [Fact]
    public async Task TaskDetail_IsReadOnlyForOthers_AndMyList_MarksOnlyUnfinishedPastTasksOverdue()
    {
        var author = await Site.Login();
        await author.Get("worklog/Task_I_Asign.aspx");
        var (late, done) = (Unique("逾期"), Unique("完成"));
        // Both tasks fall due on 2020-1-1, already past, so only the one marked finished avoids
        // the red overdue mark.
        foreach (var s in new[] { late, done })
            await author.PostBack(P + "lb_addtask", "", new() { [P + "txt_subject"] = s, [P + "txt_attr"] = "k", [P + "txt_to"] = "2020-1-1", [P + "txt_during"] = "1", [P + "txt_rang"] = "r" });
        var id = Regex.Match(author.Html, "value=\"(\\d+)\" /></td>\\s*<td><a href=\"Task_Detail.aspx\\?tid=\\d+\">" + done).Groups[1].Value;
        await author.PostBack(P + "lb_change_finished", "", new() { ["hf_ids"] = id });
        // The tempered pattern ((?!</tr>).)* cannot cross the row's end, so red.jpg must sit in
        // the same row as the title.
        Assert.Matches("(?s)" + late + "((?!</tr>).)*images/red.jpg", author.Html);
        Assert.DoesNotMatch("(?s)" + done + "((?!</tr>).)*images/red.jpg", author.Html);

        var (other, _) = await Register(Unique("other"));
        // A user who neither wrote nor was assigned the task sees the update button disabled and
        // gets no delete link.
        await other.Get("worklog/Task_Detail.aspx?tid=" + id);
        Assert.Matches("name=\"ctl00\\$ContentPlaceHolder1\\$btnUpdate\"[^>]*disabled", other.Html);
        Assert.DoesNotContain("__doPostBack(&#39;ctl00$ContentPlaceHolder1$lb_del", other.Html);
    }

    [Fact]
    public async Task SharedPlan_ShowsItsTargetsToTheReader_AndTheEditLinkOnlyForReadWrite()
    {
        var owner = await Site.Login();
        var plan = await CreatePlan(owner, Unique("共享"));
        var target = Unique("共享目标");
        await AddMilestoneAndTarget(owner, plan, target, "2030-2-1");
        var name = Unique("reader");
        var (reader, uid) = await Register(name);
        // The same reader is shared first with r and then with w. The target is visible both
        // times, but the Plan_Milestone edit link appears only after w.
        foreach (var t in new[] { "r", "w" })
        {
            var popup = await Site.Login();
            await popup.Get("worklog/addlotuser.aspx?page=plan_createplan&planid=" + plan + "&t=" + t);
            await popup.Submit("Close", new() { ["BhMover1"] = uid + ":x" });
            await reader.Get("worklog/Task_Plan.aspx?planid=" + plan);
            Assert.Contains("<td>" + target + "</td>", reader.Html);
            Assert.Equal(t == "w", reader.Html.Contains("Plan_Milestone.aspx?id=" + plan));
        }
    }
}
