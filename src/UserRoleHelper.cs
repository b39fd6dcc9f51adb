/*
 * Builds an SQL fragment that leaves out users holding the exclude role.
 */
using System.Data;

/// <summary>
/// 用户和角色的帮助类
/// </summary>
public class UserRoleHelper
{
    public static string GetMgrIds()
    {
        string sql = " select  distinct uid from users_usersinroles where rolename='exclude'  ";
            string ret = " and uid not in (-1, ";

        DataSet ds= DBHelper.Instance.ExeDataSet( sql );
        foreach (DataRow dr  in ds.Tables[0].Rows ) {
            ret += dr["uid"]?.ToString() + " ,";
        }

        // -1 and -2 bracket the list so the commas stay valid with or without rows. For uid 5 the
        // text is " and uid not in (-1, 5 , -2)".
        ret+= " -2)";
       

        return ret;

    }


}
