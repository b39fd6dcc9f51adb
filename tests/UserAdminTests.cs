/*
 * Tests the user administration pages as the admin: batch and single user creation, search, export
 * and delete, batch edits, department moves, roles given to one user or a batch, roles and
 * departments, the department rebuild, the pinyin rebuild, directory views and the admin home
 * pages. BatchAdd fills the rows of the Users_Lists batch form at seven inputs per row, and
 * AddUser builds on it to return the new uid read from the list. Names carry random suffixes, so
 * tests can share one database.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Users, roles and departments admin, directory views, admin home.</summary>
[Collection("site")]
public class UserAdminTests(Site site)
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static string Name(string prefix) => prefix + Guid.NewGuid().ToString("N")[..6];

    /// <summary>Fills the batch-add rows of Users_Lists, one row per user: login, password, name, dept, mail, tel, staff code.</summary>
    static async Task BatchAdd(Browser admin, params string[][] rows)
    {
        await admin.Get("admin/Users_Lists.aspx");
        // Inputs are matched in page order, so row r takes matches r*7 to r*7+6 and the second row
        // starts at match 7; more rows than the form renders throw an out-of-range index.
        var cells = Regex.Matches(admin.Html, "name=\"([^\"]*)\" class=\"txt(\\d)\"");
        var values = new Dictionary<string, string>();
        for (var r = 0; r < rows.Length; r++)
            for (var c = 0; c < 7; c++) values[cells[r * 7 + c].Groups[1].Value] = rows[r][c];
        await admin.Submit(P + "btn_addbatch", values);
    }

    static async Task<string> AddUser(Browser admin, string name, string displayname, string dept = "默认部门")
    {
        // Each user gets password p1, a mail, tel 100 and a staff code made from the login name.
        await BatchAdd(admin, [name, "p1", displayname, dept, name + "@example.com", "100", "S" + name]);
        await admin.Get("admin/Users_Lists.aspx");
        // The uid is the checkbox value in front of the login-name cell; it is empty if the name
        // is not listed.
        return Regex.Match(admin.Html, "value=\"(\\d+)\" /></td><td>" + name + "<").Groups[1].Value;
    }

    /// <summary>
    /// Reads the role names the page adds through AddListItem calls, in page order, taking the
    /// quoted second argument of each call.
    /// </summary>
    static string[] Roles(Browser page) => Regex.Matches(page.Html, @"AddListItem\([^,]*,'([^']*)'").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public async Task UsersList_BatchAddsSearchesExportsAndDeletes()
    {
        var admin = await Site.Login();
        var a = Name("la");
        var b = Name("lb");
        await BatchAdd(admin, [a, "p1", "甲" + a, "默认部门", "", "", ""], [b, "p1", "乙" + b, "默认部门", "", "", ""]);
        Assert.Equal("操作成功", admin.Alert);

        await admin.Get("admin/Users_Lists.aspx");
        // The department filter starts on the all-departments option.
        Assert.Contains("<option selected=\"selected\" value=\"\">全部</option>", admin.Html);
        await admin.Submit(P + "btn_search", new() { [P + "txtsearchname"] = "甲" + a });
        Assert.Contains(a, admin.Html);
        Assert.DoesNotContain(b, admin.Html);

        // Export answers with the file itself; a zip starts with PK, so the xlsx is checked by its
        // first bytes.
        await admin.PostBack(P + "btn_export");
        Assert.StartsWith("PK", admin.Html);

        await admin.Get("admin/Users_Lists.aspx");
        var uid = Regex.Match(admin.Html, "value=\"(\\d+)\" /></td><td>" + a + "<").Groups[1].Value;
        // Delete posts the checked ids through the hidden field; the first user goes and the
        // second stays.
        await admin.PostBack(P + "btn_del", "", new() { ["hf_ids"] = uid });
        Assert.Equal("操作成功", admin.Alert);
        Assert.DoesNotContain(a, admin.Html);
        Assert.Contains(b, admin.Html);
    }

    [Fact]
    public async Task UsersList_BatchAdd_RefusesAHalfFilledRow_AndSkipsATakenName()
    {
        var admin = await Site.Login();
        var a = Name("ha");
        // The second row has a login but no password, which refuses the whole batch, so the valid
        // first row is not added either.
        await BatchAdd(admin, [a, "p1", "", "", "", "", ""], [Name("hb"), "", "", "", "", "", ""]);
        Assert.Equal("登录名或者密码无法为空", admin.Alert);
        await admin.Get("admin/Users_Lists.aspx");
        Assert.DoesNotContain(a, admin.Html);

        // A row that reuses the admin login is skipped instead of failing the batch: admin keeps
        // password admin, and the other row is added.
        await BatchAdd(admin, ["admin", "other", "冒名", "", "", "", ""], [a, "p1", "", "", "", "", ""]);
        Assert.Equal("操作成功", admin.Alert);
        Assert.Contains("/worklog/", (await Site.Login("admin", "admin")).Url);
        Assert.Contains("/worklog/", (await Site.Login(a, "p1")).Url);
    }

    [Fact]
    public async Task EditUser_AddsEditsAndDeletesOneUser()
    {
        var admin = await Site.Login();
        var name = Name("eu");
        await admin.Get("admin/Users_EditUser.aspx");
        Assert.Contains("rel=\"默认部门\"", admin.Html);
        // The add posts sex and the secretary box; adding the same login a second time is refused.
        await admin.Submit(P + "add", new() { [P + "username"] = name, [P + "password"] = "p1", [P + "txt_displayname"] = "丙",
            [P + "txt_department"] = "默认部门", [P + "ddl_sex"] = "女", [P + "cb_issec"] = "on" });
        Assert.Equal("添加成功", admin.Alert);
        await admin.Submit(P + "add", new() { [P + "username"] = name, [P + "password"] = "p1" });
        Assert.Equal("用户名存在", admin.Alert);

        await admin.Get("admin/Users_Lists.aspx");
        var uid = Regex.Match(admin.Html, "value=\"(\\d+)\" /></td><td>" + name + "<").Groups[1].Value;
        await admin.Get("admin/Users_EditUser.aspx?id=" + uid);
        // The update posts only name, office and the manager box, and leaves every other field out
        // of the form.
        await admin.Submit(P + "update", new() { [P + "txt_displayname"] = "丙二", [P + "office"] = "B12", [P + "cb_ismgr"] = "on" });
        Assert.Equal("更新成功", admin.Alert);
        await admin.Get("admin/Users_EditUser.aspx?id=" + uid);
        Assert.Contains("value=\"丙二\"", admin.Html);
        // the secretary box ticked when adding and the manager box ticked when editing are both kept
        Assert.Matches("cb_issec\"[^>]*checked", admin.Html);
        Assert.Matches("cb_ismgr\"[^>]*checked", admin.Html);
        Assert.Contains("<option selected=\"selected\" value=\"女\">", admin.Html);
        Assert.Contains("/worklog/", (await Site.Login(name, "p1")).Url);

        // Deleting from the edit page returns to the list.
        await admin.Submit(P + "del");
        Assert.EndsWith("Users_Lists.aspx", admin.Url);
        Assert.DoesNotContain(name, admin.Html);
    }

    [Fact]
    public async Task BatchEdit_AndMoveDept_ChangeTheCheckedUsers()
    {
        var admin = await Site.Login();
        var dept = Name("部");
        await admin.Get("admin/Users_Dept.aspx");
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = dept, [P + "txt_orderid"] = "0" });
        var a = await AddUser(admin, Name("ba"), "丁");
        var b = await AddUser(admin, Name("bb"), "戊");

        // The batch editor takes the uids from the query; a submit with every field empty is
        // ignored under its own alert, and one filled field is enough to update.
        await admin.Get("admin/EditUser_batch.aspx?uids=" + a + "," + b);
        await admin.Submit("update");
        Assert.Equal("所有信息都为空，系统忽略更新", admin.Alert);
        await admin.Submit("update", new() { ["office"] = "C3" });
        Assert.Equal("操作成功", admin.Alert);

        await admin.Get("admin/User_MoveDept.aspx?uids=" + a + "," + b);
        await admin.Submit("Button1", new() { ["ddl_dept"] = dept });
        Assert.Equal("操作成功", admin.Alert);

        await admin.Get("admin/Users_Lists.aspx");
        await admin.Submit(P + "btn_search", new() { [P + "ddl_dept"] = dept });
        // Both moved users show the new department in the filtered list.
        Assert.Equal(2, Regex.Matches(admin.Html, "<td>" + dept + "</td>").Count);
        await admin.Get("admin/Users_EditUser.aspx?id=" + b);
        Assert.Contains("value=\"C3\"", admin.Html);
    }

    [Fact]
    public async Task SetRight_GivesOneUserRoles_AndABatchKeepsOrResetsThem()
    {
        var admin = await Site.Login();
        var a = await AddUser(admin, Name("ra"), "己");
        var b = await AddUser(admin, Name("rb"), "庚");
        await admin.Get("admin/Users_SetRight.aspx?id=" + a);
        Assert.Contains("己", admin.Html);
        // Roles are posted as comma-separated value:text pairs, and the page reads them back in
        // the posted order.
        await admin.Submit("Button1", new() { ["ctlRoles"] = "manager:manager,audit:audit" });
        Assert.Equal("操作成功", admin.Alert);
        await admin.Get("admin/Users_SetRight.aspx?id=" + a);
        Assert.Equal(["manager", "audit"], Roles(admin));

        await admin.Get("admin/Users_SetRight.aspx?uids=" + a + "," + b);
        // A plain batch save adds the role to what each user already had, so a keeps manager and
        // audit.
        await admin.Submit("Button1", new() { ["ctlRoles"] = "supporter:supporter" });
        await admin.Get("admin/Users_SetRight.aspx?id=" + a);
        Assert.Equal(["manager", "audit", "supporter"], Roles(admin));

        await admin.Get("admin/Users_SetRight.aspx?uids=" + a + "," + b);
        // Reset replaces the roles of every listed user with the posted ones.
        await admin.Submit("reset", new() { ["ctlRoles"] = "exclude:exclude" });
        await admin.Get("admin/Users_SetRight.aspx?id=" + a);
        Assert.Equal(["exclude"], Roles(admin));
        await admin.Get("admin/Users_SetRight.aspx?id=" + b);
        Assert.Equal(["exclude"], Roles(admin));
    }

    [Fact]
    public async Task SetRight_ListPicker_ChecksTheUsersRoles()
    {
        var admin = await Site.Login();
        var a = await AddUser(admin, Name("lp"), "辛");
        await admin.Get("admin/setright.aspx?id=" + a);
        // The checkbox list names each box by its own control name, found here by its supervisor
        // value.
        var box = Regex.Match(admin.Html, "name=\"([^\"]*)\" value=\"supervisor\"").Groups[1].Value;
        await admin.Submit("Button1", new() { [box] = "supervisor" });
        Assert.Equal("操作成功", admin.Alert);
        await admin.Get("admin/setright.aspx?id=" + a);
        Assert.Matches("checked=\"checked\" value=\"supervisor\"", admin.Html);
        Assert.DoesNotMatch("checked=\"checked\" value=\"manager\"", admin.Html);
    }

    [Fact]
    public async Task SetRight_IsDeniedToAUserWhoIsNoAdministrator()
    {
        var admin = await Site.Login();
        var name = Name("na");
        await AddUser(admin, name, "壬");
        var user = await Site.Login(name, "p1");
        // A user without admin rights is sent to the deny page.
        await user.Get("admin/Users_SetRight.aspx?id=1");
        Assert.EndsWith("/deny.aspx", user.Url);
    }

    [Fact]
    public async Task Roles_AreAddedListedAndDeleted()
    {
        var admin = await Site.Login();
        var role = Name("角色");
        await admin.Get("admin/Users_Role.aspx");
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = role });
        // The role id is read from its list row, and the role then appears as an option in the
        // batch role picker.
        var id = Regex.Match(admin.Html, "value=\"(\\d+)\" /></td><td>" + role + "<").Groups[1].Value;
        Assert.NotEqual("", id);
        await admin.Get("admin/Users_SetRight.aspx?uids=1");
        Assert.Contains(">" + role + "</option>", admin.Html);

        await admin.Get("admin/Users_Role.aspx");
        await admin.PostBack(P + "lb_delete", "", new() { ["hf_ids"] = id });
        Assert.DoesNotContain(role, admin.Html);
    }

    [Fact]
    public async Task Departments_AreAddedOrderedAndDeleted()
    {
        var admin = await Site.Login();
        var a = Name("甲部");
        var b = Name("乙部");
        await admin.Get("admin/Users_Dept.aspx");
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = a, [P + "txt_orderid"] = "900" });
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = b, [P + "txt_orderid"] = "901" });
        // Lower order numbers are listed first.
        Assert.True(admin.Html.IndexOf(a) < admin.Html.IndexOf(b));
        var c = Name("丙部");
        // An empty order is stored as 0, and the match below finds that input after the new
        // department's name.
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = c, [P + "txt_orderid"] = "" });
        Assert.Contains(c, admin.Html);

        var order = Regex.Match(admin.Html, "value=\"900\" name=\"([^\"]*)\"").Groups[1].Value;
        // The blank-order department's input is the first value "0" input after its name; it is
        // posted blank along with 902 for the first department, after which b lists before a.
        var blank = new Regex("value=\"0\" name=\"([^\"]*)\"").Match(admin.Html, admin.Html.IndexOf(c)).Groups[1].Value;
        await admin.PostBack(P + "lb_update_order", "", new() { [order] = "902", [blank] = "" });
        Assert.True(admin.Html.IndexOf(b) < admin.Html.IndexOf(a));
        // A delete with no ids checked keeps every department.
        await admin.PostBack(P + "lb_delete", "", new() { ["hf_ids"] = "" });
        Assert.Contains(b, admin.Html);
        await admin.Get("admin/Users_EditUser.aspx");
        // The user editor offers departments as rel attributes.
        Assert.Contains("rel=\"" + a + "\"", admin.Html);

        await admin.Get("admin/Users_Dept.aspx");
        var id = Regex.Match(admin.Html, "value=\"(\\d+)\" /></td><td>" + a + "<").Groups[1].Value;
        await admin.PostBack(P + "lb_delete", "", new() { ["hf_ids"] = id });
        Assert.DoesNotContain(a, admin.Html);
        Assert.Contains(b, admin.Html);
    }

    [Fact]
    public async Task DeptReset_RebuildsTheDepartmentsFromTheUsers()
    {
        var admin = await Site.Login();
        var dept = Name("重建部");
        var empty = Name("空部");
        // One department exists only in a user's record, the other only in the department list.
        await AddUser(admin, Name("dr"), "癸", dept);
        await admin.Get("admin/Users_Dept.aspx");
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = empty, [P + "txt_orderid"] = "0" });

        await admin.Get("admin/Users_Dept_Reset.aspx");
        // The rebuild keeps the department a user belongs to and drops the one no user has.
        await admin.Submit("Button2");
        Assert.Equal("操作成功", admin.Alert);
        await admin.Get("admin/Users_Dept.aspx");
        Assert.Contains(dept, admin.Html);
        Assert.Contains("默认部门", admin.Html);
        Assert.DoesNotContain(empty, admin.Html);
    }

    [Fact]
    public async Task Pinyin_RebuildLetsTheAddressBookFindUsersByInitials()
    {
        var admin = await Site.Login();
        var name = Name("py");
        await AddUser(admin, name, "欧阳修");
        await admin.Get("admin/Users_Xfpinyin.aspx");
        // Rebuilding pinyin lets the address book match a user by the initials of the display
        // name, here OYX.
        await admin.Submit("btn_fix_pin");
        Assert.Equal("操作成功", admin.Alert);

        await admin.Get("Book/searchusers.aspx");
        await admin.Submit("btn_search", new() { ["txt_search"] = "OYX" });
        Assert.Contains(name, admin.Html);
        Assert.DoesNotContain(">admin<", admin.Html);
    }

    [Fact]
    public async Task Directory_ShowsUsersByRoleDeptAndInTheStaffList()
    {
        var admin = await Site.Login();
        var name = Name("dv");
        var uid = await AddUser(admin, name, "子");
        // The role view lists the users of the administrators role, admin among them.
        await admin.Get("admin/Users_Query.aspx?t=role&name=administrators");
        Assert.Contains("<td>admin</td>", admin.Html);
        await admin.Get("admin/Users_Query.aspx?t=dept");
        // Picking a department in the list box posts it back.
        await admin.PostBack("lb_lists", "", new() { ["lb_lists"] = "默认部门" });
        Assert.Contains("<td>" + name + "</td>", admin.Html);

        var dept = Name("部");
        await admin.Get("admin/Users_Dept.aspx");
        await admin.Submit(P + "btn_add", new() { [P + "txt_catname"] = dept, [P + "txt_orderid"] = "0" });
        var other = Name("dw");
        await AddUser(admin, other, "丑", dept);
        await admin.Get("admin/Dept_User.aspx");
        Assert.Contains("<td>" + name + "</td>", admin.Html);
        // The department link's postback target is read from the HTML-escaped __doPostBack call,
        // then replayed.
        await admin.PostBack(Regex.Match(admin.Html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)"">" + dept + "<").Groups[1].Value);
        Assert.Contains("<td>" + other + "</td>", admin.Html);
        Assert.DoesNotContain("<td>" + name + "</td>", admin.Html);

        await admin.Get("Addin/stafflist/default.aspx");
        await admin.Submit("Button1", new() { ["txt_username"] = name });
        Assert.Contains("userdetail.aspx?id=" + uid, admin.Html);
        // The tree node argument for the default department is read the same way and posted back.
        var node = Regex.Match(admin.Html, @"__doPostBack\(&#39;tv_dept&#39;,&#39;([^&]*)&#39;\)"">默认部门").Groups[1].Value;
        await admin.PostBack("tv_dept", node);
        Assert.Contains("userdetail.aspx?id=" + uid, admin.Html);
        await admin.Get("Addin/stafflist/userdetail.aspx?id=" + uid);
        Assert.Contains("value=\"" + name + "\"", admin.Html);

        await admin.Get("Book/popup.aspx");
        await admin.Submit("Search", new() { ["txtAD"] = name });
        // The popup option value joins uid, login, display name and department with $.
        Assert.Contains("<option value=\"" + uid + "$" + name + "$子$默认部门$", admin.Html);
    }

    [Fact]
    public async Task AdminHome_AndAboutPages_Show()
    {
        var admin = await Site.Login();
        await admin.Get("admin/default.aspx");
        // The admin home shows the site path between slashes.
        Assert.Matches("网站路径: <span[^>]*>/.+/</span>", admin.Html);
        await admin.Get("admin/About_Intro.aspx");
        Assert.Contains("关于", admin.Html);
        await admin.Get("admin/Icons.aspx");
        Assert.Contains("&#xe079;", admin.Html);
        await admin.Get("admin/about.aspx");
        Assert.Contains("关于", admin.Html);
    }
}
