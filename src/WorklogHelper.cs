using System.Web;
using System.Web.SessionState;
using System.Data;
using System;


public static class WorklogHelper
{
    // 判断当前用户是否在相应的角色里面
    public static bool IsInAnyRoles(string[] myroles, string rolelists)
    {
        string[] searchroles = rolelists.Split(new[] { ';' });
        foreach (string m in myroles)
        {
            if (!string.IsNullOrEmpty(m))
                foreach (string s in searchroles)
                {
                    if (m == s.ToLower()) return true;
                }
        }
        return false;
    }

    public static string GetFilter() { // 设置 角色过滤器
        string myrole = UserHelper.Role;
        string[] myroles = myrole.ToLower().Split(';');
        string strFilter = "";
        if (IsInAnyRoles(myroles, "general manager")  )
        {
        }
        else if (IsInAnyRoles(myroles, "manager"))
        {
            System.Data. DataTable roledt = DBHelper.Instance.ExeDataSet(" select distinct uid from users_usersinroles where rolename='general manager' ").Tables[0];
            foreach (DataRow dr in roledt.Rows) {
                strFilter += " and (uid<>" +dr["uid"]?.ToString () + ") " ;
            }
        }
        else if (IsInAnyRoles(myroles, "supervisor"))
        {
            System.Data.DataTable roledt = DBHelper.Instance.ExeDataSet(" select distinct uid from users_usersinroles where rolename='general manager' or rolename='manager' ").Tables[0];
            foreach (DataRow dr in roledt.Rows)
            {
                strFilter += " and (uid<>" + dr["uid"]?.ToString() + ") ";
            }
        }
        else {
            System.Data.DataTable roledt = DBHelper.Instance.ExeDataSet(" select distinct uid from users_usersinroles where rolename='general manager' or rolename='manager' or rolename='supervisor'   ").Tables[0];
            foreach (DataRow dr in roledt.Rows)
            {
                strFilter += " and (uid<>" + dr["uid"]?.ToString() + ") ";
            }
        }

        return strFilter;
    }
}
