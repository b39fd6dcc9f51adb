/*
 * Checks passwords against Active Directory and reads user entries, using the LDAP path and lookup
 * account from ~/app_data/ad.xml. Both public methods first bind with the lookup account.
 * LoginByAccount then binds again as the found entry's DN with the given password, and
 * SearchAdUsers maps each match to an ADUserInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;

/// <summary>
/// AD 中的一个用户
/// </summary>
public class ADUserInfo
{
    public int Uid;
    public string Username = "";
    public string DisplayName = "";
    public string Email = "";
    public string Tel = "";
    public string Fax = "";
    public string Office = "";
    public string Title = "";
    public string Department = "";
    public string Company = "";
    public string City = "";
    public string Staffcode = "";
}

/// <summary>
/// 活动目录:LDAP 路径和查询账号保存在 ~/app_data/ad.xml
/// </summary>
public class ADHelper
{
    private static string Config(string key)
    {
        return Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/ad.xml"), key).ToString();
    }

    private static DirectoryEntry GetEntry(string username, string password)
    {
        return new DirectoryEntry(Config("ldappath"), username, password);
    }

    /// <summary>
    /// 以查询账号找到该账号的条目,再以条目的 DN 和密码绑定目录,成功即通过验证
    /// </summary>
    public static bool LoginByAccount(string username, string password)
    {
        // An empty password must be refused here, because LDAP treats a DN with no password as an
        // unauthenticated bind, which could let the second bind succeed.
        if (string.IsNullOrEmpty(password))
        {
            return false;
        }
        try
        {
            string dn;
            using (DirectoryEntry entry = GetEntry(Config("username"), Config("password")))
            using (DirectorySearcher searcher = new DirectorySearcher(entry))
            {
                searcher.Filter = "(&(objectClass=user)(samaccountname=" + Escape(username) + "))";
                SearchResult sr = searcher.FindOne();
                if (sr == null)
                {
                    return false;
                }
                dn = sr.Path.Substring(sr.Path.IndexOf('/', "LDAP://".Length) + 1);
            }
            using (DirectoryEntry entry = GetEntry(dn, password))
            {
                // The bind happens lazily, so RefreshCache is needed to force it; wrong
                // credentials then throw into the catch.
                entry.RefreshCache();
                return true;
            }
        }
        catch
        {
            // Any failure counts as a failed login, including an unreachable server or a missing
            // config file.
            return false;
        }
    }

    private static string Escape(string filter)
    {
        // The backslash is replaced first so the escapes added by the later replacements are not
        // escaped again; a*(b) becomes a\2a\28b\29.
        return filter.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29");
    }

    private static string Prop(SearchResult sr, string name)
    {
        // Only the first value is taken, and an attribute the entry lacks gives an empty string.
        return sr.Properties.Contains(name) ? sr.Properties[name][0].ToString() : "";
    }

    /// <summary>
    /// 按账号或显示名查找用户,filter 为空时返回全部
    /// </summary>
    public static List<ADUserInfo> SearchAdUsers(string filter)
    {
        List<ADUserInfo> list = new List<ADUserInfo>();
        // An empty filter becomes *, which matches any entry that has the attribute; any other
        // filter becomes a substring match. A null filter throws in Escape.
        string f = filter == "" ? "*" : "*" + Escape(filter) + "*";
        using (DirectoryEntry entry = GetEntry(Config("username"), Config("password")))
        using (DirectorySearcher searcher = new DirectorySearcher(entry))
        {
            // objectCategory=person leaves out computer accounts, which also have objectClass
            // user.
            searcher.Filter = "(&(objectClass=user)(objectCategory=person)(|(samaccountname=" + f + ")(displayname=" + f + ")))";
            foreach (SearchResult sr in searcher.FindAll())
            {
                ADUserInfo u = new ADUserInfo();
                u.Username = Prop(sr, "samaccountname");
                u.DisplayName = Prop(sr, "displayname");
                u.Email = Prop(sr, "mail");
                u.Tel = Prop(sr, "telephonenumber");
                u.Fax = Prop(sr, "facsimiletelephonenumber");
                u.Office = Prop(sr, "physicaldeliveryofficename");
                u.Title = Prop(sr, "title");
                u.Department = Prop(sr, "department");
                u.Company = Prop(sr, "company");
                u.City = Prop(sr, "l");
                u.Staffcode = Prop(sr, "employeeid");
                list.Add(u);
            }
        }
        return list;
    }
}
