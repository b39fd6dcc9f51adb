/*
 * Reads the signed-in user's uid from the Forms identity name. On every property access it queries
 * that user's row or role names again, caching nothing between calls. An unauthenticated request
 * gets uid 0, and the queries simply run with it.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web;

/// <summary>
/// 当前登录用户:Forms 票据的名称即用户的 uid
/// </summary>
public class UserHelper
{
    public static int GetUserId
    {
        get
        {
            int uid = 0;
            if (HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated)
            {
                // A name that is not an integer leaves uid at 0.
                int.TryParse(HttpContext.Current.User.Identity.Name, out uid);
            }
            return uid;
        }
    }

    private static DataRow GetUser()
    {
        DataTable dt = UsersHelper.GetUserInfoById(GetUserId);
        // When no row exists this gives null, which the name properties turn into an empty string.
        return dt.Rows.Count > 0 ? dt.Rows[0] : null;
    }

    /// <summary>
    /// 显示名
    /// </summary>
    public static string GetUserName
    {
        get
        {
            DataRow dr = GetUser();
            return dr == null ? "" : dr["displayname"].ToString();
        }
    }

    /// <summary>
    /// 登录名
    /// </summary>
    public static string GetLoginName
    {
        get
        {
            DataRow dr = GetUser();
            return dr == null ? "" : dr["username"].ToString();
        }
    }

    /// <summary>
    /// 当前用户的角色,以分号分隔
    /// </summary>
    public static string MyRole
    {
        get
        {
            string roles = "";
            DataSet ds = DBHelper.Instance.ExeDataSet("select rolename from users_usersinroles where uid=@uid", new SqlParameter("@uid", GetUserId));
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Each name is followed by a semicolon, so roles a and b give a;b;, and no roles
                // give an empty string.
                roles += dr["rolename"] + ";";
            }
            return roles;
        }
    }

    public static string Role
    {
        get { return MyRole; }
    }

    public static bool IsInRole(string rolename)
    {
        // Passes the single name as the list to check against MyRole.
        return R.IsInAnyRoles(rolename, MyRole);
    }

    /// <summary>
    /// 是否属于以分号分隔的角色中的任一个
    /// </summary>
    public static bool IsInAnyRoles(string rolelist)
    {
        return R.IsInAnyRoles(rolelist, MyRole);
    }
}
