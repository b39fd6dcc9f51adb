/*
 * Mobile page for adding a work-log entry. On first load it fills the project list and the
 * category list for the selected project, and changing the project refills the categories.
 * Add_Click requires a category, saves the uploaded files through SaveAttach and inserts the entry
 * into worklog_project_log. It then clears the Worklog_Project_Log session value and passes a
 * success message to Helper.ResultAjax.
 */
using DNHelper;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Worklog.BLL;
using System.Data.SqlClient;
using System.Text;

namespace Worklog.m
{
    public partial class New : System.Web.UI.Page
    {
        /// <summary>
        /// Set from UserHelper on every request, postbacks included, before any event handler runs.
        /// </summary>
        public int uid = 0;
        public string username = "";

        protected void Page_Load(object sender, EventArgs e)
        {

            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            if (!this.Page.IsPostBack)
            {
                // The entry date defaults to today as yyyy-MM-dd only on first load, so a postback
                // keeps what the user typed.
                this.txt_entrydate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                Bind();
                
            }

        }

        public void Bind()
        {

            //绑定项目
            BindProject();
            // Must run after BindProject, because the categories are read for the project selected
            // after binding, the first in the list.
            BindCat();

        }

        //绑定类别
        public void BindCat()
        {
            ddl_categoryList.Items.Clear();
            // AppendDataBoundItems keeps the placeholder ahead of the bound rows. Add_Click treats
            // the placeholder's empty value as "no category".
            ddl_categoryList.AppendDataBoundItems = true;
            ddl_categoryList.Items.Add(new ListItem("==请选择类别==", ""));

            // With no projects, or an empty selected value, the list holds only the placeholder.
            if (ddl_projectlist.SelectedItem != null && ddl_projectlist.SelectedItem.Value != "")
            {
                ddl_categoryList.DataSource = ProjectHelper.GetMyProjectCat(int.Parse(ddl_projectlist.SelectedItem.Value));
                ddl_categoryList.DataTextField ="catname";
                ddl_categoryList.DataValueField ="id";
                ddl_categoryList.DataBind();
            }
            else{
            
            }
        }

        //绑定项目
        public void BindProject()
        {
          
            ddl_projectlist.DataSource = ProjectHelper.GetMyProject(uid);
            ddl_projectlist.DataTextField = "projectname";
            ddl_projectlist.DataValueField = "id";
            ddl_projectlist.DataBind();

        }

 

        //选择项目
        protected void ddl_projectlist_Project(object sender, EventArgs e)
        {

            BindCat();

        }


        //添加一项 

        protected void Add_Click(object sender, EventArgs e)
        {

            // A placeholder selection or an empty list stops the insert and shows a message.
            if (ddl_categoryList.SelectedItem == null || ddl_categoryList.SelectedItem.Value == "")
            {
                Helper.Result(this, "请先设置项目类别");
                return;
            }


            // Uploads are written to disk before the insert runs, and their links are stored in
            // attach.
            string attach = SaveAttach();

            string sql = @"
insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";

            // during comes from the total request field rather than from a control. < and > are
            // stripped from the description. priority and types take the selected values of the
            // two radio lists through Text.
            SqlParameter[] pa = { 
                                   new SqlParameter("@catid", ddl_categoryList.SelectedItem.Value), 
                                   new SqlParameter("@entrydate", txt_entrydate.Text), 
                                   new SqlParameter("@during", Request["total"]), 
                                   new SqlParameter("@description", txt_description.Text.Replace("<","").Replace(">","")), 
                                   new SqlParameter("@uid", uid), 
                                   new SqlParameter("@username", username), 
                                   new SqlParameter("@status", ""), 
                                   new SqlParameter("@pname", ddl_projectlist.SelectedItem.Text),
                                   new SqlParameter("@cname", ddl_categoryList.SelectedItem.Text), 
                                   new SqlParameter("@projid",ddl_projectlist.SelectedItem.Value  ), 

                                  new SqlParameter("@attach", attach),

                                   new SqlParameter("@priority", this.ddl_priority.Text),
                                   new SqlParameter("@types", this.rbl_types.Text),

                               };

            DBHelper.Instance.ExeNonquery(sql, pa);


            txt_description.Text = "";

            // Sets the Worklog_Project_Log session slot to null after the insert, as log_new_post
            // also does.
            Session[WorklogStatus.Worklog_Project_Log] = null;

            Helper.ResultAjax(this, "添加成功", "New.aspx");

            return;
        }

        public string SaveAttach()
        {

            StringBuilder sb = new StringBuilder();

            // The allow_ext setting is read from app_data/allow_ext.xml, and an extension passes
            // when that text contains it.
            string parameter = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();
            // Files go into one folder per month, ../uploads/yyyy-MM/, which is created on first
            // use.
            string filepath = "../uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            string serverpath = HttpContext.Current.Server.MapPath(filepath);
            if (!System.IO.Directory.Exists(serverpath))
                System.IO.Directory.CreateDirectory(serverpath); //目录不存在则新建目录    


            int count = HttpContext.Current.Request.Files.Count;

            for (int i = 0; i < count; i++)
            {

                HttpPostedFile f = HttpContext.Current.Request.Files[i];
                if (f.FileName != "")
                {
                    string name = System.IO.Path.GetFileName(f.FileName);
                    string ext = System.IO.Path.GetExtension(f.FileName).ToLower();
                    // A new GUID name with the lowercased original extension keeps stored files
                    // apart. The original name is kept only as the link text.
                    string newname = Guid.NewGuid().ToString() + ext;

                    // A file whose extension is not found in the setting text is skipped and adds
                    // no link.
                    if (parameter.Contains(ext))
                    {

                       
                            f.SaveAs(Server.MapPath(filepath + newname));

                            // Each saved file adds one anchor with a leading space, and the result
                            // is "" when nothing is saved.
                            sb.Append(" <a href=\"" + filepath + newname + "\">"+name+"</a>");

                   }

                }

            }

            return sb.ToString();
        }



    }
}
