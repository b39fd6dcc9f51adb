/*
 * Form page for logging a work entry against one of the user's projects and one of that project's
 * categories. On first load it sets the date to today, fills the project list, then fills the
 * category list from the selected project; changing the project rebinds the categories.
 * AddEntry_Click inserts a parameterized row into worklog_project_log, clears the text fields and
 * nulls a session entry.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Worklog.BLL;
namespace Worklog.m
{
    public class _writelog : System.Web.UI.Page
    {
        protected DropDownList ddl_projectlist;
        protected DropDownList ddl_categoryList;
        protected TextBox txt_entrydate;
        protected DropDownList txt_during;
        protected DropDownList ddl_priority;
        protected DropDownList rbl_types;
        protected TextBox txt_description;
        protected TextBox txt_attach;
        /// <summary>
        /// Set again on every load, postbacks included, because a new page object serves each
        /// request.
        /// </summary>
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // Binding only on the first load lets the lists keep the user's selections from view
            // state across postbacks.
            if (!Page.IsPostBack)
            {
                
                txt_entrydate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                Bind();
                
            }            
        }
        public void Bind()
        {
            BindProject();
            BindCat();

        }
        public void BindProject()
        {
            ddl_projectlist.DataSource = ProjectHelper.GetMyProject(uid);
            ddl_projectlist.DataTextField = "projectname";
            ddl_projectlist.DataValueField = "id";
            ddl_projectlist.DataBind();
        }
        public void BindCat()
        {
            // Clearing first matters because AppendDataBoundItems keeps existing items; without
            // it, each project change would stack another prompt and another set of categories.
            ddl_categoryList.Items.Clear();
            ddl_categoryList.AppendDataBoundItems = true;
            ddl_categoryList.Items.Add(new ListItem("==请选择类别==", ""));
            // When no project is selected, the prompt with an empty value stays alone, and
            // AddEntry_Click treats that as no category.
            if (ddl_projectlist.SelectedItem != null && ddl_projectlist.SelectedItem.Value != "")
            {
                ddl_categoryList.DataSource = ProjectHelper.GetMyProjectCat(int.Parse(ddl_projectlist.SelectedItem.Value));
                ddl_categoryList.DataTextField = "catname";
                ddl_categoryList.DataValueField = "id";
                ddl_categoryList.DataBind();
            }
        }
        protected void ddl_projectlist_Project(object sender, EventArgs e)
        {
            BindCat();
        }

        protected void AddEntry_Click(object sender, EventArgs e)
        {
            // Rejects the submit when only the prompt is selected, showing a message and inserting
            // nothing.
            if (ddl_categoryList.SelectedItem == null || ddl_categoryList.SelectedItem.Value == "")
            {
                Helper.Result(this, "请先设置项目类别");
                return;
            }


            string sql = @"

insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";
            // pname and cname store the display texts of the chosen items next to their ids, and
            // status is saved as an empty string.
            SqlParameter[] parameters = {
				  new SqlParameter("@catid", ddl_categoryList.SelectedItem.Value),
				  new SqlParameter("@entrydate",txt_entrydate.Text),
				  new SqlParameter("@during",txt_during.Text),
				  new SqlParameter("@description",txt_description.Text),
				  new SqlParameter("@uid",uid),
				  new SqlParameter("@username", username),
				  new SqlParameter("@status", ""),
				  new SqlParameter("@pname", ddl_projectlist.SelectedItem.Text),
				  new SqlParameter("@cname", ddl_categoryList.SelectedItem.Text),
				  new SqlParameter("@projid", ddl_projectlist.SelectedItem.Value),
				  new SqlParameter("@attach",txt_attach.Text),
                  new SqlParameter("@priority",ddl_priority.Text),
                    new SqlParameter("@types",rbl_types.Text)
                                        };

            DBHelper.Instance.ExeNonquery(sql, parameters);

            txt_description.Text = "";
            txt_attach.Text = "";
            // Setting the WorklogStatus.Worklog_Project_Log session entry to null after each
            // insert discards whatever value was held under that key.
            Session[WorklogStatus.Worklog_Project_Log] = null;

        }
    }
}
