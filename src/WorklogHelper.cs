/*
 * Role filtering, tree building and date display for worklog pages. GetFilter lowercases the
 * current user's role string and builds an SQL fragment that hides users holding higher roles.
 * AddNodes walks a DataTable by id and parentid to fill a TreeView. GetAllProject supplies
 * projects as root rows for such a tree.
 */
using System.Web;
using System.Web.SessionState;
using System.Data;
using System;
using System.Web.UI.WebControls;


public static class WorklogHelper
{
    // 判断当前用户是否在相应的角色里面
    public static bool IsInAnyRoles(string[] myroles, string rolelists)
    {
        // Only myroles must already be lowercase for a match, since search entries are lowercased
        // at each comparison. An empty myroles entry never matches.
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
        // General managers get an empty filter. Each lower level also excludes everyone above it:
        // managers exclude general managers, supervisors also exclude managers, and all other
        // users also exclude supervisors.
        if (IsInAnyRoles(myroles, "general manager")  )
        {
        }
        else if (IsInAnyRoles(myroles, "manager"))
        {
            System.Data. DataTable roledt = DBHelper.Instance.ExeDataSet(" select distinct uid from users_usersinroles where rolename='general manager' ").Tables[0];
            foreach (DataRow dr in roledt.Rows) {
                // For general manager uids 4 and 9 the filter reads " and (uid<>4)  and (uid<>9)
                // ".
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

    // 按 id/parentid 递归生成树,节点链接到 pageUrl?id=
    public static void CreateTreeViewRecursive(TreeView tv, DataTable dt, int parentId, string pageUrl)
    {
        AddNodes(tv.Nodes, dt, parentId, pageUrl);
    }

    private static void AddNodes(TreeNodeCollection nodes, DataTable dt, int parentId, string pageUrl)
    {
        // Each call takes the rows whose parentid equals parentId and recurses with each row's id.
        // The rows must form a tree, because a row that is its own ancestor keeps the recursion
        // going.
        foreach (DataRow dr in dt.Select("parentid=" + parentId))
        {
            // Node text is name and value is id. The navigate URL is pageUrl plus "?id=" and the
            // id, for example plan.aspx?id=12.
            TreeNode node = new TreeNode(dr["name"].ToString(), dr["id"].ToString(), "", pageUrl + "?id=" + dr["id"], "");
            nodes.Add(node);
            AddNodes(node.ChildNodes, dt, Convert.ToInt32(dr["id"]), pageUrl);
        }
    }

    // 所有项目,作为计划树的顶层节点
    public static DataTable GetAllProject()
    {
        // Every project comes back with parentid 0, so passing 0 to CreateTreeViewRecursive makes
        // them top-level nodes.
        return DBHelper.Instance.ExeDataSet(" select id, projectname as name, 0 as parentid from worklog_projects order by porder asc ").Tables[0];
    }

    // 日期显示为 yyyy-MM-dd,空值和 1900 年显示为空
    public static string FormatDt(object dt)
    {
        DateTime d;
        // Null, empty, unparsable and year-1900 values all give an empty string.
        if (!DateTime.TryParse(Convert.ToString(dt), out d) || d.Year == 1900) return "";
        return d.ToString("yyyy-MM-dd");
    }
}
