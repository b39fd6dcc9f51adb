/*
 * Shortcuts for the current user and lookups of users by role. MyRole and MyId pass through to
 * UserHelper. The audit methods join users_users to users_usersinroles and concatenate one field
 * per matching user, each followed by ';'. The supporter methods return DataSets of users in a
 * given role.
 */
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
 

/// <summary>
/// 用户通用函数
/// </summary>
public class U {
    public static string MyRole
    {
        get { return  UserHelper.MyRole ; }
    }

    public static string MyId
    {
        get {
            return   UserHelper.GetUserId.ToString() ;  }
    }

    // 用于分派 默认的审计人员 ids
    public static string GetDefaultAuditUids()
    {
        string sql = " select  distinct users_users.uid from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid \r\nwhere users_usersinroles.rolename='audit'   " ;
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        string ret = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // With audit uids 3 and 7 the result is like "3;7;", and with no audit users it is an
            // empty string.
            ret += dr["uid"]?.ToString() + ";";
        }
        return ret;
    }

    public static string GetDefaultAuditEmails()
    {
        string sql = " select  distinct users_users.email from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid \r\nwhere users_usersinroles.rolename='audit'   " ;
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        string ret = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // The result has the same shape as the uid list, with each address followed by ';'. A
            // database null adds only the ';'.
            ret += dr["email"]?.ToString() + ";";
        }
        return ret;
    }

    public static DataSet GetSupporter()
    {

        // Returns status, username, uid, display name and phone for users holding the supporter
        // role.
        string sql = " select distinct status,username, users_users.uid, users_users.displayname,tel from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='supporter'  ";
        return DBHelper.Instance.ExeDataSet(sql);
    }
    public static DataSet GetXjSupporter()
    {

        // Same as GetSupporter, but for the xjsupporter role.
        string sql = " select distinct status,username, users_users.uid, users_users.displayname,tel from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='xjsupporter'  ";
        return DBHelper.Instance.ExeDataSet(sql);
    }
    public static DataSet GetWxdw()
    {

        string sql = " select distinct avtor,intro, users_users.uid, title, users_users.displayname,tel, status from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='supporter' order by title asc  ";
        // Unlike the two queries above, this one goes through Helper.GetCache under the key
        // "supporter_list", and its rows are ordered by title.
        return Helper.GetCache("supporter_list", sql) as DataSet;
    }


}
