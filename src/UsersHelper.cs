using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;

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
            ADUserInfo u = ADHelper.SearchAdUsers(username).Find(x => x.Username.ToLower() == username.ToLower()) ?? new ADUserInfo { Username = username, DisplayName = username };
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
        DBHelper.Instance.ExeNonquery("update users_users set lastlogin=getdate() where uid=@uid", new SqlParameter("@uid", uid));
        FormsAuthentication.SetAuthCookie(uid.ToString(), false);
        // 母版页从 userinfo cookie 读取头像
        DataTable dt = GetUserInfoById(uid);
        HttpCookie cookie = new HttpCookie("userinfo");
        cookie["avtor"] = HttpUtility.UrlEncode(dt.Rows[0]["avtor"].ToString());
        HttpContext.Current.Response.Cookies.Add(cookie);
    }

    public static void Logout()
    {
        FormsAuthentication.SignOut();
    }

    public static DataTable GetUserInfoById(int uid)
    {
        return DBHelper.Instance.ExeDataSet("select * from users_users where uid=@uid", new SqlParameter("@uid", uid)).Tables[0];
    }
}
