/*
 * Role checks for the current user. Each Is... property calls GetRole with a Session key and a
 * semicolon-separated role list. GetRole uses a Session value when present, otherwise asks
 * UserHelper.IsInAnyRoles and stores the result only when it is true. Each lower role's list also
 * contains the roles above it.
 */
using System;
using System.Web;
using System.Web.SessionState;

/// <summary>
/// 角色判断
/// </summary>
public class R
{
    public static Boolean IsAdmin {
        get {
            return GetRole("isadmin", Administrators);
        }
    }
    public static Boolean IsManager
    {
        get
        {
            return GetRole("IsManager", Manager);
        }
    }

    public static Boolean IsSupervisor
    {
        get
        {
            return GetRole("IsSupervisor", Supervisor);
        }
    }

    public static Boolean IsGeneralManager
    {
        get
        {
            return GetRole("IsGeneralManager", GeneralManager);
        }
    }

    private static bool GetRole( string key , string rolelist)
    {
                // 判断是否属于相应角色，先从 Session 中拿，如果没有拿到，则重新判断
        bool ok = false;
        // Only a true answer is stored, so false is checked again on every call. A stored true
        // lasts for the session even if the user's roles later change.
        if (HttpContext.Current.Session[key] != null)
        {
            ok = bool.Parse(HttpContext.Current.Session[key].ToString());
        }
        else
        {
            if ( UserHelper.IsInAnyRoles(rolelist) )
            {
                ok = true;
                HttpContext.Current.Session[key] = true;
            }
        }

      return ok;
    }

    public static bool IsInAnyRoles(string SearchRole, string MyRole)
    {
        // Any search list containing "all roles" matches every user.
        if (SearchRole.ToLower().Contains("all roles") == true) return true;
        // Both lists are lowercased and split on ';', so "Manager;" against "a;manager" matches on
        // "manager". Empty entries in MyRole, such as those left by a trailing ';', are skipped.
        string[] myroles = MyRole.ToLower().Split(';');
        string[] searchroles = SearchRole.ToLower().Split(';');

        foreach (string m in myroles)
        {
            if (!string.IsNullOrEmpty(m))
            {
                foreach (string s in searchroles)
                {
                    if (m == s.ToLower()) return true;
                }
            }
        }
        return false;
    }


     public static string Administrators = "Administrators";
     public static string GeneralManager = "administrators;general manager;";
     public static string Manager = "administrators;general manager;manager;";
     public static string Supervisor = "administrators;general manager;manager;supervisor";

}
