using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.Worklog
{
    public partial class project : System.Web.UI.Page
    {
        public string projectId="";
        public string catId="";

        public int i = 0;
        public static string temp = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.GetUserId <= 0) { Response.Redirect("../login.aspx"); }
            if (!Page.IsPostBack)
            {
                ViewState["mgrids"] = UserRoleHelper.GetMgrIds();                
                txt_start.Text = System.DateTime.Today.AddMonths(-1).ToString("yyyy-MM-dd");
                txt_end.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                DataSet ds = new DataSet();
                GetGPD(out projectId, out catId);
                InitPage(projectId, catId);
            }
        }
        protected void rpt_entrylist_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
             
        }

        public void GetGPD(out string projectId,out string catId)
        {
            projectId = "";
            catId = "";
            System.Web.UI.WebControls.DropDownList ddl_projectname = (System.Web.UI.WebControls.DropDownList)casddl1.FindControl("ddl_projectname");
            System.Web.UI.WebControls.DropDownList ddl_catname = (System.Web.UI.WebControls.DropDownList)casddl1.FindControl("ddl_catname");           

             if (ddl_projectname.SelectedItem != null) projectId = ddl_projectname.SelectedItem.Value;
             if (ddl_catname.SelectedItem != null) catId = ddl_catname.SelectedItem.Value;
        }

        /// <summary>
        ///  获取catid下面的全部日志
        /// </summary>
        /// <param name="catid"></param>
        /// <returns></returns>
        public DataSet GetEntryFromCatid(object catid)
        {

            string cmdText = "";
             if (this.txt_username.Text == "")
             {
                 cmdText = @" 
                                    select * from worklog_project_log where catid=" + catid + @"
                                     and entrydate>=@start and entrydate<@end "
                                     +ViewState["mgrids"] +
                                     @" order by entrydate asc  
                                    ";    
             }
             else
             { cmdText = @" 
                                    select * from worklog_project_log where catid=" + catid + @"
                                     and entrydate>=@start and entrydate<@end 
                                                                         and username like @username " 
                                                                         +ViewState["mgrids"] +
                                                                         @" order by entrydate asc  
                                    ";
             }
             SqlParameter[] parameters = new SqlParameter[]{
                    new SqlParameter("@start",txt_start.Text),
                    new SqlParameter("@end",System.DateTime.Parse(txt_end.Text).AddDays(1)),
                    new SqlParameter("@username","%" + txt_username.Text + "%")
              };
             return DBHelper.Instance.ExeDataSet(cmdText, parameters);            
        }

        public void InitPage(string ProjectId, string DepartId)
    {
        SqlParameter[] parameterF = new SqlParameter[]{
                    new SqlParameter("@projectid",ProjectId),
                     new SqlParameter("@catid",DepartId)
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
", parameterF);
        
        rpt_entrylist.DataSource = ds;
        rpt_entrylist.DataBind();

    
    }




        public void Casddl_changed(object sender,CasEventArgs e)
        { 
              GetGPD(out projectId, out catId);
              InitPage(projectId, catId);
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            GetGPD(out projectId, out catId);
            InitPage(projectId, catId);
        }
    }
}
