using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Worklog.m
{
    public partial class ProjLog : System.Web.UI.Page
    {
        public string projectId = "";
        public string catId = "";
        public int i = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                GetGPD(out projectId, out catId);
                InitPage(projectId, catId);
            }
        }




        public void GetGPD(out string projectId, out string catId)
        {
            projectId = "";
            catId = "";
            DropDownList ddl_projectname = (DropDownList)casddl1.FindControl("ddl_projectname");
            DropDownList ddl_catname = (DropDownList)casddl1.FindControl("ddl_catname");

            if (ddl_projectname.SelectedItem != null)
            {
                projectId = ddl_projectname.SelectedItem.Value;
            }
            if (ddl_catname.SelectedItem != null)
            {
                catId = ddl_catname.SelectedItem.Value;
            }
        }



        public DataSet GetEntryFromCatid(object catid)
        {
            string sql = "";
            string dt = rbl_date.SelectedItem.Value;
            string order = rbl_order.SelectedItem.Value;
            if (dt == "week1")
            {
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>='" + DateTime.Today.AddDays(-7) + "' order by entrydate " + order;
            }
            if (dt == "week2")
            {
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>='" + DateTime.Today.AddDays(-14) + "' order by entrydate " + order;
            }
            if (dt == "month")
            {
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>='" + DateTime.Today.AddDays(-30) + "' order by entrydate " + order;
            }
            SqlParameter[] parm = { new SqlParameter("@catid", catid ?? DBNull.Value) };
            return DBHelper.Instance.ExeDataSet(sql, parm);
        }


        public void InitPage(string ProjectId, string DepartId)
        {
            SqlParameter[] mypara = 
                                {
                                        new SqlParameter( "@projectid" ,ProjectId),
                                        new SqlParameter( "@catid" ,DepartId)
                                };
            DataSet ds = DBHelper.Instance.ExeDataSet(@" 

    select  projectname,catname ,worklog_projects.id as pid, worklog_projectcat.id as catid from
    worklog_projectcat 
    left join worklog_projects on worklog_projectcat.pid=worklog_projects.id

     where worklog_projects.visible=N'可见'  and worklog_projectcat.visible=N'可见' 
     
    and ( 
           (worklog_projects.id=@projectid or @projectid='')  and  (worklog_projectcat.id=@catid or @catid='')
        )
    order by  worklog_projects.porder asc, worklog_projects.id desc, worklog_projectcat.orderid asc , worklog_projectcat.id desc  
", mypara);
            rpt_entrylist.DataSource = ds;
            rpt_entrylist.DataBind();

        }

        protected void Search_Click(object sender, EventArgs e)
        {
            GetGPD(out projectId, out catId);
            InitPage(projectId, catId);

        }
    }
}
