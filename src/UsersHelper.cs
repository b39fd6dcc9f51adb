/*
 * Manages local accounts in users_users and role membership in users_roles and users_usersinroles,
 * through DBHelper with SQL parameters. Password login, AD login and registration all end in
 * SignIn, which updates the login counters, issues the Forms ticket named by the uid and writes
 * the avatar cookie, so the uid must already have a row. Passwords written or compared here go
 * through Helper.Encrypt, except the empty password given to accounts created from AD. Users are
 * linked to roles by role name, so renaming or deleting a role has to update the link rows first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;

/// <summary>
/// 用户账户:登录、注销和用户信息
/// </summary>
public class UsersHelper
{
    /// <summary>
    /// 用户名和密码正确时登记 Forms 票据(名称为 uid),返回 uid,否则返回 0
    /// </summary>
    public static int Login(string username, string password)
    {
        object o = DBHelper.Instance.ExeScalar("select uid from users_users where username=@username and password=@password",
            new SqlParameter("@username", username), new SqlParameter("@password", Helper.Encrypt(password)));
        // ExecuteScalar returns null when no row matches.
        if (o == null || o == DBNull.Value)
        {
            return 0;
        }
        int uid = Convert.ToInt32(o);
        SignIn(uid);
        return uid;
    }

    /// <summary>
    /// AD 验证通过后:本系统没有该账号时从 AD 同步一个,登记 Forms 票据并返回 uid
    /// </summary>
    public static int LoginAd(string username)
    {
        object o = DBHelper.Instance.ExeScalar("select uid from users_users where username=@username", new SqlParameter("@username", username));
        if (o == null || o == DBNull.Value)
        {
            // SearchAdUsers matches substrings, so the exact account is picked here, ignoring
            // case. If AD has no such entry, a bare record is stored with the account name as its
            // display name.
            ADUserInfo u = ADHelper.SearchAdUsers(username).Find(x => x.Username.ToLower() == username.ToLower()) ?? new ADUserInfo { Username = username, DisplayName = username };
            // scope_identity() returns the new uid in the same batch as a decimal, which is why
            // Convert.ToInt32 is used.
            o = DBHelper.Instance.ExeScalar(@"insert into users_users(username,password,displayname,email,tel,department,avtor,createdate,lastlogin)
                values(@username,'',@displayname,@email,@tel,@department,'images/avtor.jpg',getdate(),getdate()); select scope_identity()",
                new SqlParameter("@username", username), new SqlParameter("@displayname", u.DisplayName), new SqlParameter("@email", u.Email),
                new SqlParameter("@tel", u.Tel), new SqlParameter("@department", u.Department));
        }
        int uid = Convert.ToInt32(o);
        SignIn(uid);
        return uid;
    }

    private static void SignIn(int uid)
    {
        DBHelper.Instance.ExeNonquery("update users_users set lastlogin=getdate(), logintimes=logintimes+1 where uid=@uid", new SqlParameter("@uid", uid));
        // The Forms ticket is a non-persistent cookie whose name is the uid, and
        // UserHelper.GetUserId parses it back.
        FormsAuthentication.SetAuthCookie(uid.ToString(), false);
        // 母版页从 userinfo cookie 读取头像
        DataTable dt = GetUserInfoById(uid);
        HttpCookie cookie = new HttpCookie("userinfo");
        // Reads the row just updated, so an unknown uid leaves no row and this throws. With no
        // Expires set, the cookie lasts only for the browser session.
        cookie["avtor"] = HttpUtility.UrlEncode(dt.Rows[0]["avtor"].ToString());
        HttpContext.Current.Response.Cookies.Add(cookie);
    }

    public static void Logout()
    {
        // Only the Forms ticket is removed; the userinfo cookie set by SignIn stays.
        FormsAuthentication.SignOut();
    }

    public static DataTable GetUserInfoById(int uid)
    {
        // Returns an empty table, not null, when the uid has no row.
        return DBHelper.Instance.ExeDataSet("select * from users_users where uid=@uid", new SqlParameter("@uid", uid)).Tables[0];
    }
    /// <summary>
    /// 添加用户,用户名已存在时返回 0,否则返回新用户的 uid;isstaff/ismgr/issec 为员工、经理、秘书标记
    /// </summary>
    public static int AddUser(string username, string password, string displayname, string office, string fax, string tel, string email,
        string department, string avtor, string sex, string title, string staffcode, string intro, string isstaff = "1", string ismgr = "0", string issec = "0")
    {
        object o = DBHelper.Instance.ExeScalar("select count(*) from users_users where username=@username", new SqlParameter("@username", username));
        // A username that is already taken returns 0 without inserting.
        if (Convert.ToInt32(o) > 0)
        {
            return 0;
        }
        // An empty avtor falls back to images/avtor.jpg. The flags default to staff, not manager
        // and not secretary.
        o = DBHelper.Instance.ExeScalar(@"insert into users_users(username,password,displayname,office,fax,tel,email,department,avtor,sex,title,staffcode,intro,isstaff,ismgr,issec,createdate,lastlogin)
            values(@username,@password,@displayname,@office,@fax,@tel,@email,@department,@avtor,@sex,@title,@staffcode,@intro,@isstaff,@ismgr,@issec,getdate(),getdate()); select scope_identity()",
            new SqlParameter("@username", username), new SqlParameter("@password", Helper.Encrypt(password)), new SqlParameter("@displayname", displayname),
            new SqlParameter("@office", office), new SqlParameter("@fax", fax), new SqlParameter("@tel", tel), new SqlParameter("@email", email),
            new SqlParameter("@department", department), new SqlParameter("@avtor", avtor == "" ? "images/avtor.jpg" : avtor), new SqlParameter("@sex", sex),
            new SqlParameter("@title", title), new SqlParameter("@staffcode", staffcode), new SqlParameter("@intro", intro),
            new SqlParameter("@isstaff", isstaff), new SqlParameter("@ismgr", ismgr), new SqlParameter("@issec", issec));
        return Convert.ToInt32(o);
    }

    /// <summary>
    /// 注册:添加用户并像登录一样登记票据
    /// </summary>
    public static int Register(string username, string password, string displayname, string office, string fax, string tel, string email,
        string department, string avtor, string sex, string title, string staffcode, string intro)
    {
        int uid = AddUser(username, password, displayname, office, fax, tel, email, department, avtor, sex, title, staffcode, intro);
        // uid 0 means the name was taken, so no ticket is issued.
        if (uid > 0)
        {
            SignIn(uid);
        }
        return uid;
    }

    /// <summary>
    /// 更新用户资料,密码为空时不修改密码
    /// </summary>
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname, string tel,
        string fax, string office, string title, string staffcode, string avtor, string sex, string intro)
    {
        // A null mobile, an empty company and a null isstaff leave those columns and the flags
        // unchanged.
        UpdateUser(uid, username, password, email, department, displayname, tel, fax, office, title, staffcode, avtor, sex, intro, null, "");
    }

    /// <summary>
    /// 同上,另外更新手机;company 为空时不修改;isstaff 为 null 时不修改员工、经理、秘书标记
    /// </summary>
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname, string tel,
        string fax, string office, string title, string staffcode, string avtor, string sex, string intro, string mobile, string company,
        string isstaff = null, string ismgr = "0", string issec = "0")
    {
        string sql = @"update users_users set username=@username,email=@email,department=@department,displayname=@displayname,tel=@tel,fax=@fax,
            office=@office,title=@title,staffcode=@staffcode,avtor=@avtor,sex=@sex,intro=@intro";
        // Optional clauses are appended only when a value is supplied. All parameters are still
        // passed, and the unused ones are simply not referenced.
        if (password != "") sql += ",password=@password";
        if (mobile != null) sql += ",mobile=@mobile";
        if (company != "") sql += ",company=@company";
        if (isstaff != null) sql += ",isstaff=@isstaff,ismgr=@ismgr,issec=@issec";
        DBHelper.Instance.ExeNonquery(sql + " where uid=@uid",
            new SqlParameter("@username", username), new SqlParameter("@email", email), new SqlParameter("@department", department),
            new SqlParameter("@displayname", displayname), new SqlParameter("@tel", tel), new SqlParameter("@fax", fax), new SqlParameter("@office", office),
            new SqlParameter("@title", title), new SqlParameter("@staffcode", staffcode), new SqlParameter("@avtor", avtor), new SqlParameter("@sex", sex),
            new SqlParameter("@intro", intro), new SqlParameter("@password", Helper.Encrypt(password)), new SqlParameter("@mobile", mobile ?? ""),
            new SqlParameter("@company", company), new SqlParameter("@uid", uid),
            new SqlParameter("@isstaff", isstaff ?? ""), new SqlParameter("@ismgr", ismgr), new SqlParameter("@issec", issec));
        // Clears application cache entries whose keys start with users_users_, so those results
        // are loaded again on next use.
        Helper.Refresh("users_users_");
    }

    /// <summary>
    /// 找回密码:邮件发送验证码(与 Book.getpassword 相同)
    /// </summary>
    public static bool SendCode(string email)
    {
        return Book.getpassword.SendCode(email);
    }

    /// <summary>
    /// 验证码正确且未超过 24 小时时设置新密码
    /// </summary>
    public static bool GetPwd(int uid, string code, string newpwd)
    {
        int display;
        // A non-numeric code fails before any query runs.
        if (!int.TryParse(code, out display))
        {
            return false;
        }
        // datediff(hh, ...) counts hour boundaries crossed, so a code created at 10:59 is 1 hour
        // old at 11:01. It is accepted until the difference reaches 24.
        object o = DBHelper.Instance.ExeScalar("select count(*) from users_getpwd where uid=@uid and display=@display and datediff(hh,createdate,getdate())<24",
            new SqlParameter("@uid", uid), new SqlParameter("@display", display));
        if (Convert.ToInt32(o) == 0)
        {
            return false;
        }
        // Any matching code row is enough. Code rows are not removed here, so the same code still
        // works within the window.
        DBHelper.Instance.ExeNonquery("update users_users set password=@password where uid=@uid",
            new SqlParameter("@password", Helper.Encrypt(newpwd)), new SqlParameter("@uid", uid));
        return true;
    }

    /// <summary>
    /// 绑定部门列表,showall 时首项为"全部"
    /// </summary>
    public static void BindDept(ListControl ddl, bool showall = true)
    {
        ddl.DataSource = DeptHelper.GetDept();
        ddl.DataTextField = "catname";
        // Both the text and the value are the department name.
        ddl.DataValueField = "catname";
        ddl.DataBind();
        if (showall)
        {
            // Inserted after DataBind, because DataBind clears existing items before binding.
            ddl.Items.Insert(0, new ListItem("全部", ""));
        }
    }

    /// <summary>
    /// 删除用户及其角色
    /// </summary>
    public static void DeleteUser(int uid)
    {
        // Role links are deleted first; both statements run in one batch with the same @uid.
        DBHelper.Instance.ExeNonquery("delete from users_usersinroles where uid=@uid; delete from users_users where uid=@uid", new SqlParameter("@uid", uid));
        Helper.Refresh("users_users_");
    }

    /// <summary>
    /// 按关键字(登录名、姓名、拼音首字母)查找用户,关键字为空时返回全部
    /// </summary>
    public static DataSet GetAllUsers(string key)
    {
        // A null or empty key gives %%, which matches every row whose compared values are not
        // NULL. The name match runs on username and displayname joined together.
        return DBHelper.Instance.ExeDataSet("select * from users_users where username+displayname like @key or pinyin like @key order by displayname asc",
            new SqlParameter("@key", "%" + key + "%"));
    }

    /// <summary>
    /// 所有角色:id, rolename, issystem
    /// </summary>
    public static DataTable GetAllRoles()
    {
        return DBHelper.Instance.ExeDataSet("select id,rolename,issystem from users_roles order by id asc").Tables[0];
    }

    /// <summary>
    /// 用户的角色,以分号分隔
    /// </summary>
    public static string GetUserRolesString(int uid)
    {
        string roles = "";
        // Same query and format as UserHelper.MyRole, but for any uid.
        DataSet ds = DBHelper.Instance.ExeDataSet("select rolename from users_usersinroles where uid=@uid", new SqlParameter("@uid", uid));
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            roles += dr["rolename"] + ";";
        }
        return roles;
    }

    /// <summary>
    /// 用户的角色改为给定的角色
    /// </summary>
    public static void UpdateUserRoles(int uid, string[] rolenames)
    {
        // Replaces rather than merges: all existing links are deleted first.
        DBHelper.Instance.ExeNonquery("delete from users_usersinroles where uid=@uid", new SqlParameter("@uid", uid));
        foreach (string rolename in rolenames)
        {
            if (rolename != "")
            {
                // Empty names are skipped and the existence check keeps duplicates out, so [a, "",
                // a] leaves one link to a.
                DBHelper.Instance.ExeNonquery("if(not exists(select * from users_usersinroles where uid=@uid and rolename=@rolename)) insert into users_usersinroles(uid,rolename) values(@uid,@rolename)",
                    new SqlParameter("@uid", uid), new SqlParameter("@rolename", rolename));
            }
        }
    }

    /// <summary>
    /// 角色改名,用户的角色随之改名
    /// </summary>
    public static void UpdateRoles(int id, string rolename)
    {
        // Link rows are renamed first because their subquery reads the old name from users_roles.
        // Renaming the role first would make the subquery return the new name and leave the links
        // unchanged.
        DBHelper.Instance.ExeNonquery(@"update users_usersinroles set rolename=@rolename where rolename=(select rolename from users_roles where id=@id);
            update users_roles set rolename=@rolename where id=@id", new SqlParameter("@id", id), new SqlParameter("@rolename", rolename));
    }

    /// <summary>
    /// 删除角色及用户的该角色
    /// </summary>
    public static void DeleteRoles(int id)
    {
        // Uses the same order for the same reason: the subquery needs the role row to still exist.
        DBHelper.Instance.ExeNonquery(@"delete from users_usersinroles where rolename=(select rolename from users_roles where id=@id);
            delete from users_roles where id=@id", new SqlParameter("@id", id));
    }

    public static void CreateRoles(string rolename)
    {
        DBHelper.Instance.ExeNonquery("insert into users_roles(rolename) values(@rolename)", new SqlParameter("@rolename", rolename));
    }
}
