/*
 * Fills dropdown lists for projects, project categories, plan categories and plans. Each method
 * clears the list and adds a prompt item with an empty value. It sets AppendDataBoundItems so
 * binding keeps that prompt, then binds id as value and a name column as text.
 */
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Data.OleDb;

using System.Data.Common;

public class DdlHelper
{
    public DdlHelper()
    {
    }
    public static void FillProject(DropDownList ddlProjectName)
    {
        ddlProjectName.Items.Clear();
        ddlProjectName.AppendDataBoundItems = true;
        ddlProjectName.Items.Add(new ListItem("请选择一个项目", ""));
        string sql = "";
       
        //选择所有 可见的项目
        if (UserHelper.IsInAnyRoles("administrators") )
        {
            sql = "select id,projectname from worklog_projects where visible=N'可见'  order by porder asc" ;
        }
        else
        {
               sql = " select id,projectname from worklog_projects where visible=N'可见' and id in ( select  pid from worklog_projectmembers where uid=" + UserHelper.GetUserId.ToString() + ") order by porder asc ";
        }
        DataTable dt = DBHelper.Instance.ExeDataSet( sql).Tables[0];


        ddlProjectName.DataSource = dt;
        ddlProjectName.DataTextField = "projectname";
        ddlProjectName.DataValueField = "id";
        ddlProjectName.DataBind();
    }
    public static void FillCatName(DropDownList ddlCatname, string parentId)
    {
        ddlCatname.Items.Clear();
        // The list starts disabled and is enabled only once a parent id is given.
        ddlCatname.Enabled = false;
        ddlCatname.AppendDataBoundItems = true;
        ddlCatname.Items.Add(new ListItem("请选择一个类别", ""));
        // A null or empty parentId leaves only the prompt in a disabled list.
        if (!string.IsNullOrEmpty(parentId))
        {
            ddlCatname.Enabled = true;
            // parentId goes through SqlInt, so "12" queries pid=12 and "abc" queries pid=0, which
            // is used as the number in the query.
            DataTable dt = DBHelper.Instance.ExeDataSet("select id,catname from worklog_projectcat where pid=" + SqlInt(parentId) + "   order by orderid asc  ").Tables[0];
            ddlCatname.DataSource = dt;
            ddlCatname.DataTextField = "catname";
            ddlCatname.DataValueField = "id";
            ddlCatname.DataBind();
        }
    }
    public static void FillPlanCat(DropDownList ddlProjectName, int uid)
    {
        ddlProjectName.Items.Clear();
        ddlProjectName.AppendDataBoundItems = true;
        ddlProjectName.Items.Add(new ListItem("请选择计划类别", ""));
        string sql = "";
        // Only top-level plan categories (parentid 0) owned by uid are listed, ordered by orderid.
        sql = " select id,catName from  worklog_plancat where parentid=0 and uid=" + uid.ToString() + " order by orderid asc ";
        DataTable dt = DBHelper.Instance.ExeDataSet(sql).Tables[0];
        ddlProjectName.DataSource = dt;
        ddlProjectName.DataTextField = "catName";
        ddlProjectName.DataValueField = "id";
        ddlProjectName.DataBind();
    }


    public static void FillPlan(DropDownList ddlCatname, string parentId, int uid)
    {
        ddlCatname.Items.Clear();
        ddlCatname.Enabled = false;
        ddlCatname.AppendDataBoundItems = true;
        ddlCatname.Items.Add(new ListItem("请选择一个计划", ""));
        if (!string.IsNullOrEmpty(parentId))
        {
            ddlCatname.Enabled = true;
            // Lists the child plans of the chosen category for uid, leaving out rows with disabled
            // set, ordered by orderid.
            string sql = "select id,catName from  worklog_plancat where parentid=" + SqlInt(parentId) + " and uid=" + uid.ToString()  +" and disabled=0 order by orderid asc ";
            DataTable dt = DBHelper.Instance.ExeDataSet(sql).Tables[0];
            ddlCatname.DataSource = dt;
            ddlCatname.DataTextField = "catname";
            ddlCatname.DataValueField = "id";
            ddlCatname.DataBind();
        }
    }

    /// <summary>
    /// Anything int.TryParse rejects, such as null, "" or "1.5", becomes "0". "07" becomes "7".
    /// </summary>
    private static string SqlInt(string value)
    {
        int number;
        int.TryParse(value, out number);
        return number.ToString();
    }
}
