/*
 * Exercises the admin tools in a browser logged in through Site.Login: mail settings against local
 * SMTP and Exchange endpoints, database backup and temp clearing, the file manager, the SQL
 * console, LDAP directory import and Excel user import. Ports and the Exchange capture folder come
 * from environment variables, with fixed defaults, through Env. Sql reads results back as HTML
 * table cells on the DB_Mgr page, which later tests use to check what imports wrote.
 * UploadPicture, OpenFolders and Workbook prepare files and navigate folders for the tests that
 * need them.
 */
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>Directory import, Excel import, mail settings, maintenance, file and database managers.</summary>
[Collection("site")]
public class AdminToolsTests(Site site)
{
    /// <summary>
    /// Name prefix ASP.NET gives controls inside the master page's content placeholder. Fields of
    /// pages built on that master must be posted with it, or the server won't bind them.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// Uses the environment value when the variable is set and the given default otherwise, so the
    /// result is never null.
    /// </summary>
    static string Env(string name, string value) => Environment.GetEnvironmentVariable(name) ?? value;

    /// <summary>
    /// Loads the SQL console and runs the statement. Callers mostly inspect admin.Html afterwards,
    /// where each result row appears as tr/td cells.
    /// </summary>
    internal static async Task<string> Sql(Browser admin, string sql)
    {
        await admin.Get("admin/DB_Mgr.aspx");
        return await admin.Submit(P + "btn_exe", new() { [P + "txt_sql"] = sql });
    }

    [Fact]
    public async Task MailSettings_SmtpTestMail_ArrivesAtTheMailServer()
    {
        var admin = await Site.Login();
        var to = "smtp" + Guid.NewGuid().ToString("N")[..6] + "@example.com";
        await admin.Get("admin/Config_Email.aspx");
        // The SMTP host and port point at the local mail catcher. Site.Mail then finds the test
        // message by its unique recipient.
        await admin.Submit(P + "test", new() { [P + "txt_smtp"] = "127.0.0.1", [P + "txt_port"] = Env("SMTP_PORT", "2525"), [P + "txt_testemail"] = to });
        Assert.Equal("系统已经发送邮件，请检测收件箱", admin.Alert);
        Assert.Contains("您收到此邮件说明邮件配置正确", Site.Mail(to));
    }

    [Fact]
    public async Task MailSettings_ExchangeTestMail_ReachesTheExchangeService()
    {
        var admin = await Site.Login();
        var to = "ews" + Guid.NewGuid().ToString("N")[..6] + "@example.com";
        await admin.Get("admin/Config_Email_EWS.aspx");
        await admin.Submit(P + "btn_test", new() { [P + "txt_ews_exchangewebservice"] = $"http://127.0.0.1:{Env("EWS_PORT", "2526")}/EWS/Exchange.asmx", [P + "txt_text"] = to });
        Assert.Equal("请检查邮箱", admin.Alert);
        // The Exchange endpoint saves each request as a file in EWS_DIR. At least one saved file
        // must carry the recipient inside an EmailAddress element.
        Assert.Contains(Directory.GetFiles(Env("EWS_DIR", "data/run/ews")), f => File.ReadAllText(f).Contains("<t:EmailAddress>" + to));
    }

    /// <summary>Uploads and crops a picture (the avatar pages): a file in uploads/yyyy-MM/ and one in temp/.</summary>
    static async Task<string> UploadPicture(Browser admin)
    {
        await admin.Get("admin/upload.aspx");
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
        await admin.Submit("Button1", files: new() { ["f"] = ("p.png", png) });
        // Captures the uploaded picture's path under /uploads/ from the preview img before
        // cropping. FileManager splits it on '/' into the month folder and the file name.
        var picture = Regex.Match(admin.Html, @"src=""/uploads/([^""]+)""").Groups[1].Value;
        await admin.Submit("Button1", new() { ["x1"] = "0", ["y1"] = "0", ["x2"] = "1", ["y2"] = "1" });
        return picture;
    }

    /// <summary>
    /// Opens File_Mgr and goes down one folder per name. For each name it fires the postback of the
    /// btnItemName link whose visible text is exactly that name. The regex matches the HTML-encoded
    /// quotes (&amp;#39;) the page renders.
    /// </summary>
    static async Task OpenFolders(Browser admin, params string[] folders)
    {
        await admin.Get("admin/File_Mgr.aspx");
        foreach (var folder in folders)
            await admin.PostBack(Regex.Match(admin.Html, @"__doPostBack\(&#39;([^&]*btnItemName)&#39;,&#39;&#39;\)"">" + folder + "<").Groups[1].Value);
    }

    [Fact]
    public async Task Maintenance_BacksUpTheDatabase_AndClearsTemp()
    {
        var admin = await Site.Login();
        await UploadPicture(admin);
        await admin.Get("admin/tool.aspx");
        await admin.Submit(P + "btn_back");
        // The backup button answers with a script redirect to ../dbback/worklog_<digits>.bak. Only
        // the part after ../ is kept, so it resolves against the base URL.
        var bak = Regex.Match(admin.Html, @"location.href='\.\./(dbback/worklog_\d+\.bak)'").Groups[1].Value;
        var response = await new HttpClient().GetAsync(new Uri(new Uri(Browser.BaseUrl), bak));
        Assert.True(response.IsSuccessStatusCode && (await response.Content.ReadAsByteArrayAsync()).Length > 0);

        // Clearing must leave temp with no item links, even though the upload above had just put a
        // file there.
        await admin.Submit(P + "btn_clear");
        Assert.Equal("操作成功", admin.Alert);
        await OpenFolders(admin, "temp");
        Assert.DoesNotContain("btnItemName", admin.Html);
    }

    [Fact]
    public async Task FileManager_EditsATextFile_AndDeletesAFile()
    {
        var admin = await Site.Login();
        // The path is app-relative (~/) and URL-escaped into the f query value.
        var path = "admin/File_Edit.aspx?f=" + Uri.EscapeDataString("~/template/listreport.txt");
        await admin.Get(path);
        // Takes the textarea's current text, HTML-decoded, so it can be written back unchanged at
        // the end.
        var text = System.Net.WebUtility.HtmlDecode(Regex.Match(admin.Html, @"<textarea id=""txt""[^>]*>(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
        // The editor's content is posted through the hidden field hf_value. After a reload the
        // appended comment must appear HTML-escaped inside the textarea.
        await admin.Submit("btn_save", new() { ["hf_value"] = text + "<!-- 编辑 -->" });
        Assert.Equal("操作成功", admin.Alert);
        Assert.Contains("&lt;!-- 编辑 --&gt;", await admin.Get(path));
        // Restores the template's original text so later runs and other tests see it unchanged.
        await admin.Submit("btn_save", new() { ["hf_value"] = text });

        var picture = (await UploadPicture(admin)).Split('/');
        await OpenFolders(admin, "uploads", picture[0]);
        // Finds the ib_del image button in the same table row as the file name. The tempered
        // pattern stops at </tr>, so the match cannot run into the next row's button.
        var del = Regex.Match(admin.Html, @">" + picture[1] + @"<(?:(?!</tr>).)*name=""([^""]*ib_del)""", RegexOptions.Singleline).Groups[1].Value;
        // An image button click is posted as name.x and name.y coordinates.
        await admin.Submit(null, new() { [del + ".x"] = "1", [del + ".y"] = "1" });
        // After the delete the manager still lists the month folder but no longer the file.
        Assert.Contains("~/uploads/" + picture[0] + "<", admin.Html);
        Assert.DoesNotContain(picture[1], admin.Html);
    }

    [Fact]
    public async Task DatabaseManager_ListsTables_AndRunsAStatement()
    {
        var admin = await Site.Login();
        await admin.Get("admin/DB_Mgr.aspx");
        // The table list must offer Users_Users as an option value.
        Assert.Contains("<option value=\"Users_Users\">", admin.Html);
        await Sql(admin, "select displayname from users_users where username='admin'");
        Assert.Contains("<td>管理员</td>", admin.Html);
    }

    [Fact]
    public async Task Directory_TestsAnLdapPath_AndImportsItsPeopleAndDepartments()
    {
        var admin = await Site.Login();
        // The base DN follows the host and port. The same path is used for the connection test and
        // for the import.
        var ldap = $"LDAP://127.0.0.1:{Env("LDAP_PORT", "3389")}/DC=example,DC=local";
        await admin.Get("admin/Imports_AD_Users2.aspx");
        await admin.Submit("btn_test", new() { ["txt_ad"] = ldap, ["txt_username"] = "lisi" });
        Assert.Equal("恭喜你测试成功，请单击导入数据", admin.Alert);
        // A username that isn't in the directory must make the test report failure.
        await admin.Submit("btn_test", new() { ["txt_ad"] = ldap, ["txt_username"] = "nobody" });
        Assert.Equal("很遗憾，操作失败", admin.Alert);
        await admin.Submit("btn_imports", new() { ["txt_ad"] = ldap });
        Assert.Equal("操作完成", admin.Alert);
        await Sql(admin, "select username from users_users where username='wangwu'");
        Assert.Contains("<td>wangwu</td>", admin.Html);

        await admin.Get("admin/Imports_AD_Dept.aspx");
        await admin.Submit("btn_import");
        // Selects the literal 'blank' once per department with an empty name. Its absence shows
        // the department import created none.
        await Sql(admin, "select 'blank' from users_dept where catname=''");
        Assert.DoesNotContain("<td>blank</td>", admin.Html);
        await admin.Get("admin/Imports_AD_Users.aspx");
        await admin.Submit("btn_import");
        Assert.StartsWith("操作成功", admin.Alert);
        await Sql(admin, "select catname from users_dept where catname=N'研发部'");
        Assert.Contains("<td>研发部</td>", admin.Html);
        await Sql(admin, "select displayname, office, company from users_users where username='zhangsan'");
        // All whitespace is stripped from the HTML so the three cells compare as one string.
        Assert.Contains("<td>张三</td><td>A101</td><td>示例公司</td>", Regex.Replace(admin.Html, @"\s", ""));
    }

    [Fact]
    public async Task ExcelImport_RefusesAMissingOrWrongFile()
    {
        var admin = await Site.Login();
        await admin.Get("admin/Imports_Excel_Users.aspx");
        await admin.Submit("Button1");
        Assert.Equal("请选择上传文件！", admin.Alert);
        // A .csv upload is refused by its extension whatever its content.
        await admin.Submit("Button1", files: new() { ["fudExcel"] = ("users.csv", "a,b"u8.ToArray()) });
        Assert.Equal("上传文件扩展必须是(xls/xlsx)文件！", admin.Alert);
    }

    /// <summary>An .xlsx workbook whose sheet has the import template's columns and two people, {id}a and {id}b.</summary>
    static byte[] Workbook(string sheetName, string id, string display)
    {
        var workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
        var sheet = workbook.CreateSheet(sheetName);
        // The header row carries the template's column titles. Each person's username, mail and
        // password derive from id, and the display name is display plus 甲 or 乙.
        string[][] rows = [["登录名", "显示名", "密码", "员工号", "部门", "邮件", "电话"],
            [id + "a", display + "甲", "pa", "1001", "研发部", id + "a@example.com", "5551"],
            [id + "b", display + "乙", "pb", "1002", "默认部门", id + "b@example.com", "5552"]];
        for (var r = 0; r < rows.Length; r++)
        {
            var row = sheet.CreateRow(r);
            for (var c = 0; c < rows[r].Length; c++)
                row.CreateCell(c).SetCellValue(rows[r][c]);
        }
        // Writing the workbook to a MemoryStream yields the bytes posted as users.xlsx.
        var stream = new MemoryStream();
        workbook.Write(stream);
        return stream.ToArray();
    }

    [Fact]
    public async Task ExcelImport_AddsThePeopleOfTheSheet_UpdatesThemOnTheNextImport_OnBothImportPages()
    {
        var admin = await Site.Login();
        var id = "x" + Guid.NewGuid().ToString("N")[..6];
        // Opens the page and posts the workbook under prefix + fudExcel, adding the delete-members
        // checkbox only when delete is true. The prefix is empty for the standalone page and P for
        // the page under the master.
        async Task Import(string page, string prefix, string sheet, string display, bool delete = false)
        {
            await admin.Get(page);
            await admin.Submit(prefix + "Button1", delete ? new() { [prefix + "cb_deletemember"] = "on" } : null, new() { [prefix + "fudExcel"] = ("users.xlsx", Workbook(sheet, id, display)) });
        }
        await Import("admin/Imports_Excel_Users.aspx", "", "员工模板", "旧");
        Assert.Equal("导入成功", admin.Alert);
        Assert.Contains("/worklog/", (await Site.Login(id + "a", "pa")).Url);
        Assert.Contains("/worklog/", (await Site.Login(id + "b", "pb")).Url);

        // Importing the same usernames again with display 新 must update the people, not add
        // duplicates.
        await Import("admin/Imports_Excel_Users.aspx", "", "员工模板", "新");
        await Sql(admin, $"select username, displayname, staffcode, department, email, tel from users_users where username like '{id}%' order by username");
        // The query orders by username, so a comes before b. The closing </table> right after b
        // shows no third row matched.
        Assert.Contains($"<tr><td>{id}a</td><td>新甲</td><td>1001</td><td>研发部</td><td>{id}a@example.com</td><td>5551</td></tr>"
            + $"<tr><td>{id}b</td><td>新乙</td><td>1002</td><td>默认部门</td><td>{id}b@example.com</td><td>5552</td></tr></table>", Regex.Replace(admin.Html, @"\s", ""));

        // The only sheet here has another name, so the import is refused by sheet name. With
        // delete checked, the earlier user must still log in, so nothing was removed.
        await Import("admin/Imports_Excel_Users.aspx", "", "Sheet1", "新", true);
        Assert.Equal("没有找到‘员工模板’工作表", admin.Alert);
        Assert.Contains("/worklog/", (await Site.Login(id + "a", "pa")).Url);

        // Prefixing y gives fresh usernames, so the second page's import adds new people instead
        // of updating the first ones.
        id = "y" + id;
        await Import("admin/ImportMember.aspx", P, "员工模板", "旧");
        Assert.Equal("导入成功", admin.Alert);
        await admin.Get("admin/ImportMember.aspx");
        // Delete is checked but no file is sent: the page must refuse, and the login that follows
        // shows no member was deleted.
        await admin.Submit(P + "Button1", new() { [P + "cb_deletemember"] = "on" });
        Assert.Equal("请选择上传文件！", admin.Alert);
        Assert.Contains("/worklog/", (await Site.Login(id + "a", "pa")).Url);
    }
}
