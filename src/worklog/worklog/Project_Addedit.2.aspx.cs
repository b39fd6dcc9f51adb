using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog.BLL;

namespace Worklog.Worklog
{
    public partial class Project_Addedit : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        public int pid = 0;
        public bool isshow = true;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

             if(Request.QueryString["returnurl"] == "dept_log")
             {
                 ph_back.Visible = false; ph_back2.Visible = true;
             }
            else
             {
                 ph_back.Visible=true; ph_back2.Visible = false;
             }
            if (!UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
            {
                Response.Redirect("deny.aspx");
            }
            if(Request.QueryString["pid"]!=null)
            {
                pid = int.Parse(Request.QueryString["pid"]);
            }
            if (!Page.IsPostBack)
            {
                ProjectHelper.BindStatus(rbl_status);
                this.rbl_status.SelectedIndex = 0;
                ProjectHelper.BindVisible(rbl_visible);
                rbl_visible.SelectedIndex = 0;

                ddl_projectmgr.DataSource = ProjectUser.GetManage();
                ddl_projectmgr.DataTextField = "name";
                ddl_projectmgr.DataValueField = "uid";
                ddl_projectmgr.DataBind();

                if (pid > 0)
                {
                    this.lb_addProj.Visible = false;
                    this.pnl_detail.Visible = true;
                    this.btn_edit.Visible = true;
                    RestoreProj(pid);
                    BindCat(pid);
                }
                else
                {
                    object maxNo = DBHelper.Instance.ExeScalar(" select MAX(porder) from worklog_projects where uid=" + uid);                 
                    if (string.IsNullOrEmpty (string.Concat(maxNo))) maxNo="1";                 
                    txt_porder.Text = ((int.Parse(maxNo.ToString())) + 5).ToString();
                    btn_del.Visible = false;
                    this.lb_addProj.Visible = true;
                    this.btn_edit.Visible = false;
                    this.pnl_detail.Visible = false;
                }
            }
        }

        protected void Editproj_Click(object sender, EventArgs e)
        {
            string sql = @" update worklog_projects set projectname=@projectname,
description=@description, rate=@rate,
during=@during,status=@status,visible=@visible,mgrid=@mgrid,
mgrname=@mgrname,startdate=@startdate,porder=@porder where id=@id
select @id 
";

            SqlParameter[] paramter = new SqlParameter[]{
                 new SqlParameter("@projectname",this.txt_projectname.Text),
                 new SqlParameter("@description",txt_description.Text),
                  new SqlParameter("@during",txt_during.Text==""?"0":txt_during.Text),
                 new SqlParameter("@status",rbl_status.SelectedItem.Value),
                 new SqlParameter("@visible",rbl_visible.SelectedItem.Value),
                  new SqlParameter("@uid",uid),
                 new SqlParameter("@username",username),
                  new SqlParameter("@mgrid",ddl_projectmgr.SelectedItem.Value),
                  new SqlParameter("@mgrname",ddl_projectmgr.SelectedItem.Text.Split('(')[0]),
                  new SqlParameter("@startdate",txt_startdate.Text=="" ?"1900-1-1":txt_startdate.Text),
                   new SqlParameter("@porder",txt_porder.Text),
                  new SqlParameter("@id",Request.QueryString["pid"]),
                   new SqlParameter ("@rate",txt_rate.Text)
                      };

            int projectid = int.Parse(DBHelper.Instance.ExeScalar(sql, paramter).ToString());
            if(Request.QueryString["returnurl"] == "dept_log")
            {
                Helper.Result(this, "操作成功", "project_addedit.aspx?pid=" + projectid + "&returnurl=dept_log");
            }
            else
            {
                Helper.Result(this, "操作成功", "project_addedit.aspx?pid=" + projectid);
            }
        }
        protected void Addproj_Click(object sender, EventArgs e)
        {
            if(ddl_projectmgr.SelectedItem==null)
            {
                Helper.Result(this, "请先设定项目负责人");
                return;
            }
            string sql = @" 
 insert into worklog_projects(projectname,description,createdate,during,status,visible,uid,username,mgrid,mgrname,startdate,porder,rate) 
 values(@projectname,@description,getdate(),@during,@status,@visible,@uid,@username,@mgrid,@mgrname,@startdate,@porder,@rate)
 select scope_identity();
";
            SqlParameter[] paramter = new SqlParameter[]{
                 new SqlParameter("@projectname",this.txt_projectname.Text),
                 new SqlParameter("@description",txt_description.Text),
                  new SqlParameter("@during",txt_during.Text==""?"0":txt_during.Text),
                 new SqlParameter("@status",rbl_status.SelectedItem.Value),
                 new SqlParameter("@visible",rbl_visible.SelectedItem.Value),
                  new SqlParameter("@uid",uid),
                 new SqlParameter("@username",username),
                  new SqlParameter("@mgrid",ddl_projectmgr.SelectedItem.Value),
                  new SqlParameter("@mgrname", ddl_projectmgr.SelectedItem.Text.Split('(')[0]),
                  new SqlParameter("@startdate",txt_startdate.Text==""?"1900-1-1":txt_startdate.Text),
                   new SqlParameter("@porder",txt_porder.Text),
                   new SqlParameter("@rate",txt_rate.Text)
                      };

            int projectid = int.Parse (DBHelper.Instance.ExeScalar(sql, paramter).ToString());
            if (Request.QueryString["returnurl"] == "dept_log")
            {
                Helper.Result(this, "操作成功，请定义项目分类和项目人员名单", "Project_AddEdit.aspx?pid=" + projectid + "&returnurl=dept_log");
            }
            else
            {
                Helper.Result(this, "操作成功，请定义项目分类和项目人员名单", "Project_AddEdit.aspx?pid=" + projectid);
            }
        }
        protected void lb_addcat_Click(object sender, EventArgs e)
        {
            string sql = @" 
insert into worklog_projectcat (pid,orderid,visible,abbr,catname,uid,username,startdate)
values(@pid,@orderid,@visible,@abbr,@catname,@uid,@username,@startdate)   ";
            SqlParameter para = new SqlParameter("@startdate",(object)System.Data.DbType.Date);
            SqlParameter[] parameter = new SqlParameter[]{
                  new SqlParameter("@pid" ,pid),
                   new SqlParameter("@orderid",txt_orderid.Text),
                   new SqlParameter("@visible",ddl_visible.SelectedValue),
                    new SqlParameter("@abbr",""),
                     new SqlParameter("@catname",txt_catname.Text),
                     new SqlParameter("@uid",uid),
                     new SqlParameter("@username",username),
                         para
                      };

            DBHelper.Instance.ExeNonquery(sql, parameter);
            this.txt_catname.Text = "";
            this.ListView1.DataBind();
        }

        /// <summary>
        /// 编辑页面的，绑定分类
        /// </summary>
        /// <param name="_pid"></param>
        public void BindCat(int _pid)
        {
        }

        /// <summary>
        ///  还原页面
        /// </summary>
        /// <param name="_pid"></param>
        public void RestoreProj(int _pid)
        { 
            DataTable tbl = DBHelper.Instance.ExeDataSet(" select * from worklog_projects where id="+_pid).Tables[0];
           
            if (tbl.Rows.Count > 0)
            {
                DataRow row = tbl.Rows[0];
                this.txt_projectname.Text = row["projectname"].ToString();
                try
                {
                     this.ddl_projectmgr.SelectedValue = row["mgrid"].ToString();
                }
                catch { }
                rbl_status.SelectedIndex = -1;
                this.rbl_status.Items.FindByValue(row["status"].ToString()).Selected = true;

                rbl_visible.SelectedIndex = -1;
                this.rbl_visible.Items.FindByValue(row["visible"].ToString()).Selected = true;

        
                DateTime  stdate=DateTime.Parse(row["startdate"].ToString());
                if (stdate.Year == 1900) { this.txt_startdate.Text = ""; }
                else { this.txt_startdate.Text = stdate.ToString("yyyy-MM-dd"); }

                this.txt_rate.Text = row["rate"].ToString();              
                this.txt_during.Text = row["during"].ToString();
                this.txt_porder.Text = row["porder"].ToString();
                this.txt_description.Text = row["description"].ToString();                                
     
                if (row["uid"].ToString() == uid.ToString() || row["mgrid" ].ToString()== uid.ToString())
                {
                
                }
                else
                {
                    if (!UserHelper.IsInAnyRoles("administrators"))
                    {
             
                        btn_del.Visible = false;     
                        btn_edit.Visible = false;
                        lb_addcat.Visible = false;
                        div_add.Visible = false;
                        isshow = false;
                    }
                }
            }
        }
        protected void del_Click(object sender, EventArgs e)
        {
            string sql = " delete from worklog_projects  WHERE id=" + pid;
            DBHelper.Instance.ExeNonquery(sql);
            if(Request.QueryString["returnurl"] == "dept_log")
            {
                Response.Redirect("../admin/dept_log.aspx");
            }
            else
            {
                Response.Redirect("project_list.aspx");
            }
            
        }

    }
}
