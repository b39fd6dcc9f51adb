/*
 * Lets the current user record time against a project category and list those records. On first
 * load Bind fills the projects, then the categories of the selected project, then calls the member
 * and entry steps, which have empty bodies. The order matters because BindCat reads the project
 * drop-down's selection. Changing the project rebinds the categories. AddEntry_Click inserts a row
 * and rebinds gv_list, whose data source receives the user id in its Selecting event.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace Worklog.Worklog
{
    public class Project_log : System.Web.UI.Page
    {
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected global::Worklog.UserControls.proj proj1;
        protected System.Web.UI.WebControls.TextBox txt_during;
        protected System.Web.UI.WebControls.RadioButtonList rbl_status;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.DropDownList ddl_projectlist;
        protected System.Web.UI.WebControls.DropDownList ddl_categoryList;
        protected System.Web.UI.WebControls.TextBox txt_entrydate;
        protected System.Web.UI.WebControls.TextBox txt_description;
        protected System.Web.UI.WebControls.Button AddEntry;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected System.Web.UI.WebControls.GridView gv_list;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            if (!Page.IsPostBack)
            {
                txt_entrydate.Text = DateTime.Today.ToString("yyyy-MM-dd");
              
                Bind();
            }
        }

        public void Bind() {
            BindProject();
            BindCat();
            GetProjectMember();
            BindEntry();
        }

        public void BindProject() {
            ddl_projectlist.DataSource =BLL.ProjectHelper.GetMyProject(uid);
            ddl_projectlist.DataTextField = "projectname";
            ddl_projectlist.DataValueField = "id";
            ddl_projectlist.DataBind();
        }

        public void BindEntry() { 
        
        }

        public void BindCat() {
            // With no projects there is no selection, so the category list stays unbound;
            // AddEntry_Click then refuses to insert.
            if (ddl_projectlist.SelectedItem != null)
            {
                ddl_categoryList.DataSource = BLL.ProjectHelper.GetMyProjectCat(int.Parse(ddl_projectlist.SelectedItem.Value));
                ddl_categoryList.DataTextField = "catname";
                ddl_categoryList.DataValueField = "id";
                ddl_categoryList.DataBind();
            }
        }

        protected void ddl_projectlist_Project(object sender, EventArgs e)
        {
            BindCat();
            GetProjectMember();
            BindEntry();
        }
        protected void AddEntry_Click(object sender, EventArgs e)
        {
            // An entry needs a category. Without one, the user is asked to set project categories
            // and nothing is inserted.
            if (ddl_categoryList.SelectedItem == null)
            {
                Helper.Result(this,"请先设置项目类别");
                return;
            }
              string sql=@"

insert into worklog_project_log (catid,entrydate,during,description,uid,username,status)
values(@catid,@entrydate,@during,@description,@uid,@username,@status)
";
            // The category id comes from the drop-down value and the status from the radio list.
            // The date and duration text go in as typed.
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@catid", ddl_categoryList.SelectedItem.Value),
            new SqlParameter("@entrydate", txt_entrydate.Text),
            new SqlParameter("@during", txt_during.Text),
            new SqlParameter("@description", txt_description.Text),
            new SqlParameter("@uid",uid),
            new SqlParameter("@username", username),
             new SqlParameter("@status", rbl_status.SelectedValue)
            };
            DBHelper.Instance.ExeNonquery(sql, ps);
            gv_list.DataBind();
        }

        public void GetProjectMember()
        {
         
        }
        protected void ddl_userlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindEntry();
        
        }
        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // Takes the id straight from UserHelper so the grid holds only the current user's
            // records.
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
        }

    }
}
