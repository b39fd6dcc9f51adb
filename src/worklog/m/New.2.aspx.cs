using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using Worklog.BLL;
namespace Worklog.m
{
    public partial class New : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName ;

            if (!Page.IsPostBack)
            {
                txt_entrydate.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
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
            ddl_categoryList.Items.Clear();
            ddl_categoryList.AppendDataBoundItems = true;
            ddl_categoryList.Items.Add(new ListItem("==请选择类别==", ""));
            if (ddl_projectlist.SelectedItem.Value != "")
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




        protected void Add_Click(object sender, EventArgs e)
        {
            if (ddl_categoryList.SelectedItem == null)
            {
                Helper.Result(this, "请先设置项目类别");
                return;
            }
            string attach = SaveAttach();

            string sql = @"
insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";
            SqlParameter[] parm = { 
                                    new SqlParameter("@catid",ddl_categoryList.SelectedItem.Value)
                                     ,
                                     new SqlParameter("@entrydate",txt_entrydate.Text)
                                     ,
                                     new SqlParameter("@during",Request["total"])
                                     ,
                                     new SqlParameter("@description",txt_description.Text)
                                     ,
                                     new SqlParameter("@uid",uid)
                                     ,
                                     new SqlParameter("@username",username)
                                     ,
                                     new SqlParameter("@status","")
                                     ,
                                      new SqlParameter("@pname",ddl_projectlist.SelectedItem.Text),
                                      new SqlParameter("@cname",ddl_categoryList.SelectedItem.Text),
                                      new SqlParameter("@projid",ddl_projectlist.SelectedItem.Value),
                                      new SqlParameter("@attach",attach),
                                      new SqlParameter("@priority",ddl_priority.Text)
                                     ,
                                     new SqlParameter("@types",rbl_types.Text)
                                 };
            DBHelper.Instance.ExeNonquery(sql, parm);
            txt_description.Text = "";
            Session[WorklogStatus.Worklog_Project_Log]=null;
            Helper.ResultAjax(this, "添加成功", "New.aspx");
        }






        public string SaveAttach()
        {
            StringBuilder sb = new StringBuilder();
            string allow_ext = Helper.ReadConfigValue (Helper.ReadConfigXml("~/app_data/allow_ext.xml"),"allow_ext").ToString();
            string root_path = "../uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            string path = System.Web.HttpContext.Current.Server.MapPath(root_path);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            HttpFileCollection files = System.Web.HttpContext.Current.Request.Files;
            for (int i = 0; i < files.Count; i++)
            {
                var file = files[i];
                if (file.FileName != "")
                {
                    string name = System.IO.Path.GetFileName(file.FileName);
                    string ext = System.IO.Path.GetExtension(file.FileName).ToLower();
                    string name2 = Guid.NewGuid().ToString() + ext;
                    if (allow_ext.Contains(ext))
                    {
                        file.SaveAs(Server.MapPath(root_path + name2));
                        sb.Append(" <a href=\"" + root_path + name2 + "\">" + name + "</a>");
                    }
                }
            }

            return sb.ToString();

        }
    }
}
