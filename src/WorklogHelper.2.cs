using System;
using System.Linq;
using System.Web;
using System.Data;

public static class WorklogHelper
{
    /// <summary>
    /// 判断用户角色是否属于以分号分隔的角色列表中的任意一个
    /// </summary>
    public static bool IsInAnyRoles(string[] myroles, string rolelists)
    {
        string[] roles = rolelists.Split(';');
        foreach (string myrole in myroles)
        {
            if (string.IsNullOrEmpty(myrole))
            {
                continue;
            }
            foreach (string role in roles)
            {
                if (myrole == role.ToLower())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 按当前用户的角色生成排除上级用户的过滤条件
    /// </summary>
    public static string GetFilter()
    {
        string[] myroles = UserHelper.Role.ToLower().Split(';');
        string filter = "";
        if (IsInAnyRoles(myroles, "general manager"))
        {
            return filter;
        }

        string sql;
        if (IsInAnyRoles(myroles, "manager"))
        {
            sql = " select distinct uid from users_usersinroles where rolename='general manager' ";
        }
        else if (IsInAnyRoles(myroles, "supervisor"))
        {
            sql = " select distinct uid from users_usersinroles where rolename='general manager' or rolename='manager' ";
        }
        else
        {
            sql = " select distinct uid from users_usersinroles where rolename='general manager' or rolename='manager' or rolename='supervisor'   ";
        }

        DataTable dt = DBHelper.Instance.ExeDataSet(sql).Tables[0];
        foreach (DataRow dr in dt.Rows)
        {
            filter += " and (uid<>" + dr["uid"] + ") ";
        }
        return filter;
    }
}
