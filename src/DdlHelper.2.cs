using System.Linq;
using System.Web;
using System.Runtime.CompilerServices;
using System.Data; 

public class DdlHelper   
{

    public DdlHelper()
    { }


    public static void FillProject(System.Web.UI.WebControls.DropDownList ddlProjectName)
    {
        ddlProjectName.Items.Clear();
        ddlProjectName.AppendDataBoundItems = true;
        ddlProjectName.Items.Add(new System.Web.UI.WebControls.ListItem("请选择一个项目", ""));


        string sql = "";
        if (UserHelper.IsInAnyRoles("administrators"))
        {
            sql = "select id,projectname from worklog_projects where visible=N'可见'  order by porder asc";
        }
        else
        {
            sql = " select id,projectname from worklog_projects where visible=N'可见' and id in ( select  pid from worklog_projectmembers where uid=" + UserHelper.GetUserId + ") order by porder asc ";
        }
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);

        DataTable dt = ds.Tables[0];

        ddlProjectName.DataSource = dt;
        ddlProjectName.DataTextField = "projectname";
        ddlProjectName.DataValueField = "id";
        ddlProjectName.DataBind();


    }

    public static void FillCatName(System.Web.UI.WebControls.DropDownList ddlCatname, string parentId)
    {

        ddlCatname.Items.Clear();
        ddlCatname.Enabled = false;
        ddlCatname.AppendDataBoundItems = true;
        ddlCatname.Items.Add(new System.Web.UI.WebControls.ListItem("请选择一个类别", ""));
        if (!string.IsNullOrEmpty(parentId))
        {
            ddlCatname.Enabled = true;
       DataSet ds = DBHelper.Instance.ExeDataSet("select id,catname from worklog_projectcat where pid=" + int.Parse(parentId) + "   order by orderid asc  ");

            DataTable dt = ds.Tables[0];
            ddlCatname.DataSource = dt;  
            ddlCatname.DataTextField = "catname";
            ddlCatname.DataValueField = "id";
            ddlCatname.DataBind();
        }
    }


    public static void FillPlanCat(System.Web.UI.WebControls.DropDownList ddlProjectName,int uid)
    { 
        ddlProjectName.Items.Clear();
        ddlProjectName.AppendDataBoundItems = true;
        ddlProjectName.Items.Add(new System.Web.UI.WebControls.ListItem("请选择计划类别", ""));


        string sql = ""; 
        sql = " select id,catName from  worklog_plancat where parentid=0 and uid=" + uid +" order by orderid asc "; 

        DataSet ds = DBHelper.Instance.ExeDataSet(sql);

        DataTable dt = ds.Tables[0];

        ddlProjectName.DataSource = dt;
        ddlProjectName.DataTextField = "catName";
        ddlProjectName.DataValueField = "id";
        ddlProjectName.DataBind();
    }

    public static void FillPlan(System.Web.UI.WebControls.DropDownList ddlCatname, string parentId,int uid)
    {

        ddlCatname.Items.Clear();
        ddlCatname.Enabled = false;
        ddlCatname.AppendDataBoundItems = true;
        ddlCatname.Items.Add(new System.Web.UI.WebControls.ListItem("请选择一个计划", ""));
        if (!string.IsNullOrEmpty(parentId))
        {

            ddlCatname.Enabled = true;
            string sql = "select id,catName from  worklog_plancat where parentid=" + int.Parse(parentId) + " and uid=" + uid + " and disabled=0 order by orderid asc "; 
           DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            DataTable dt = ds.Tables[0];
            ddlCatname.DataSource = dt;
            ddlCatname.DataTextField = "catname";
            ddlCatname.DataValueField = "id";
            ddlCatname.DataBind();
        }
    }

}
