/*
 * Creates or edits one worklog_projects row and adds categories to it, for users who pass the
 * Supervisor role check. Page_Load reads the current user and the pid query string. On the first
 * load it binds the status, visibility and manager lists, then either restores an existing project
 * through RestoreProj or proposes a sort order for a new one. Addproj_Click inserts the row and
 * Editproj_Click updates it, and both redirect back here with the project id, keeping
 * returnurl=dept_log when it was present. Editing and deleting are limited to the creator or the
 * manager unless the user is an administrator.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Worklog.BLL;
using System.Data.SqlClient;
using System.Data;

namespace Worklog.Worklog
{
    public partial class Project_Addedit : System.Web.UI.Page
    {
        /// <summary>
        /// uid and username are reloaded from UserHelper on every request. A pid of 0 means a new
        /// project is being created.
        /// </summary>
        public int uid = 0;
        public string username = "";
        public int pid = 0;
        /// <summary>
        /// isshow stays true unless RestoreProj finds that the user is neither creator, manager nor
        /// administrator.
        /// </summary>
        public bool isshow = true;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            // returnurl=dept_log decides which of the two back-link placeholders is shown.
            if (Request.QueryString["returnurl"] == "dept_log")
            {
                this.ph_back.Visible = false;
                this.ph_back2.Visible = true;
            }
            else
            {
                this.ph_back.Visible = true;
                this.ph_back2.Visible = false;
            }

            if (!UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
            {
                // Response.Redirect with a single argument ends the response, so nothing below
                // runs for users who fail the role check.
                Response.Redirect("deny.aspx");
            }

            if (Request.QueryString["pid"] != null)
            {
                // int.Parse throws when pid is present but not numeric.
                pid = int.Parse(Request.QueryString["pid"]);
            }

            if (!this.Page.IsPostBack)
            {
                // The first item is preselected, and RestoreProj later replaces this choice for
                // existing projects.
                ProjectHelper.BindStatus(this.rbl_status);
                this.rbl_status.SelectedIndex = 0;

                ProjectHelper.BindVisible(this.rbl_visible);
                this.rbl_visible.SelectedIndex = 0;

                // The manager list is bound before RestoreProj so that its stored manager id can
                // be selected.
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

                    this.BindCat(pid);
                }
                else
                {
                    // MAX(porder) over the user's own projects is NULL when they have none. Its
                    // string form is then empty and "1" is used instead.
                    var maxOrder = DBHelper.Instance.ExeScalar(" select MAX(porder) from worklog_projects where uid=" + uid);
                    string s = maxOrder != null ? maxOrder.ToString() : "";
                    if (string.IsNullOrEmpty(s))
                    {
                        maxOrder = "1";
                    }
                    // The proposed order is the maximum plus 5. For example, a maximum of 20 gives
                    // 25, and a user with no projects gets 6.
                    txt_porder.Text = (int.Parse(maxOrder.ToString()) + 5).ToString();

                    this.btn_del.Visible = false;
                    this.lb_addProj.Visible = true;
                    this.btn_edit.Visible = false;
                    this.pnl_detail.Visible = false;
                }
            }
        }
        protected void Editproj_Click(object sender, EventArgs e)
        {
            // For non-administrators the extra condition makes the update affect nothing unless
            // the user created or manages the project. The trailing select returns @id from the
            // query string either way.
            string sql = " update worklog_projects set projectname=@projectname,\r\ndescription=@description, rate=@rate,\r\nduring=@during,status=@status,visible=@visible,mgrid=@mgrid,\r\nmgrname=@mgrname,startdate=@startdate,porder=@porder where id=@id" + (UserHelper.IsInAnyRoles("administrators") ? "" : " and (uid=@uid or mgrid=@uid)") + "\r\nselect @id \r\n";
            SqlParameter[] sqlpara = new SqlParameter[] {
                new SqlParameter("@projectname",this.txt_projectname.Text),
                new SqlParameter("@description",this.txt_description.Text),
                new SqlParameter("@during",this.txt_during.Text==""?"0": this.txt_during.Text),
                new SqlParameter("@status",rbl_status.SelectedItem.Value),
                new SqlParameter("@visible",rbl_visible.SelectedItem.Value),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@mgrid",ddl_projectmgr.SelectedItem.Value),
                new SqlParameter("@mgrname",ddl_projectmgr.SelectedItem.Text.Split('(')[0]),
                new SqlParameter("@startdate",this.txt_startdate.Text == "" ?"1900-1-1":this.txt_startdate.Text),
                new SqlParameter("@porder",this.txt_porder.Text),
                new SqlParameter("@id",Request.QueryString["pid"]),
                new SqlParameter("@rate",this.txt_rate.Text)
            };

            var s = DBHelper.Instance.ExeScalar(sql, sqlpara);
            int pid = int.Parse(s.ToString());
            if (Request.QueryString["returnurl"] == "dept_log")
            {
                Helper.Result(this, "操作成功", "project_addedit.aspx?pid=" + pid + "&returnurl=dept_log");
            }
            else
            {

                Helper.Result(this, "操作成功", "project_addedit.aspx?pid=" + pid);
            }
           
        }

        protected void Addproj_Click(object sender, EventArgs e)
        {
            // With no manager list items nothing is inserted and only a message is shown.
            if (ddl_projectmgr.SelectedItem == null)
            {
                Helper.Result(this, "请先设定项目负责人");
            }
            else
            {
                // scope_identity returns the id generated by this insert, which becomes the pid of
                // the redirect.
                string sql = " \r\n insert into worklog_projects(projectname,description,createdate,during,status,visible,uid,username,mgrid,mgrname,startdate,porder,rate) \r\n values(@projectname,@description,getdate(),@during,@status,@visible,@uid,@username,@mgrid,@mgrname,@startdate,@porder,@rate)\r\n select scope_identity();\r\n";
                SqlParameter[] sqlpara = new SqlParameter[] {
                new SqlParameter("@projectname",this.txt_projectname.Text),
                new SqlParameter("@description",this.txt_description.Text),
                new SqlParameter("@during",this.txt_during.Text==""?"0": this.txt_during.Text),
                new SqlParameter("@status",rbl_status.SelectedItem.Value),
                new SqlParameter("@visible",rbl_visible.SelectedItem.Value),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@mgrid",ddl_projectmgr.SelectedItem.Value),
                new SqlParameter("@mgrname",ddl_projectmgr.SelectedItem.Text.Split('(')[0]),
                new SqlParameter("@startdate",this.txt_startdate.Text == "" ?"1900-1-1":this.txt_startdate.Text),
                new SqlParameter("@porder",this.txt_porder.Text),
                new SqlParameter("@rate",this.txt_rate.Text)
            };
                var s = DBHelper.Instance.ExeScalar(sql, sqlpara);
                int pid = int.Parse(s.ToString());
                if (Request.QueryString["returnurl"] == "dept_log")
                {
                    // The redirect reopens this page in edit mode for the new id, where categories
                    // and members can be defined.
                    Helper.Result(this, "操作成功，请定义项目分类和项目人员名单", "Project_AddEdit.aspx?pid=" + pid + "&returnurl=dept_log");
                }
                else
                {
                    Helper.Result(this, "操作成功，请定义项目分类和项目人员名单", "Project_AddEdit.aspx?pid=" + pid);
                }
            }
        }
        protected void lb_addcat_Click(object sender, EventArgs e)
        {
            // A category is inserted under the pid read in Page_Load, with an empty abbr and a
            // NULL start date.
            string sql = " \r\ninsert into worklog_projectcat (pid,orderid,visible,abbr,catname,uid,username,startdate)\r\nvalues(@pid,@orderid,@visible,@abbr,@catname,@uid,@username,@startdate)   ";
            SqlParameter[] sqlpara = new SqlParameter[] {
                new SqlParameter("@pid",pid),
                new SqlParameter("@orderid",this.txt_orderid.Text),
                new SqlParameter("@visible",this.ddl_visible.SelectedValue),
                new SqlParameter("@abbr",""),
                new SqlParameter("@catname",this.txt_catname.Text),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@startdate", DBNull.Value)
            };
            DBHelper.Instance.ExeNonquery(sql,sqlpara);
            // The name box is cleared and ListView1 is rebound so that the new category appears.
            this.txt_catname.Text = "";
            this.ListView1.DataBind();


        }
        public void BindCat(int _pid)
        {

        }
        public void RestoreProj(int _pid)
        {
            // If no row has this id, the form keeps its defaults.
            DataTable dt = DBHelper.Instance.ExeDataSet(" select * from worklog_projects where id=" + _pid).Tables[0];
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                this.txt_projectname.Text = dr["projectname"].ToString();
                // Setting SelectedValue to an id that is not in the list throws, and the exception
                // is ignored so the default manager stays selected.
                try { ddl_projectmgr.SelectedValue = dr["mgrid"].ToString(); } catch { }
                // Clearing the selection first leaves only the found item selected. The stored
                // status must match one of the bound values, because FindByValue returns null
                // otherwise.
                this.rbl_status.SelectedIndex = -1;
                rbl_status.Items.FindByValue(dr["status"].ToString()).Selected = true;
                this.rbl_visible.SelectedIndex = -1;
                rbl_visible.Items.FindByValue(dr["visible"].ToString()).Selected = true;
                DateTime dtime = DateTime.Parse(dr["startdate"].ToString());
                // Year 1900 is the value stored for an empty start date, so it is shown as blank.
                if (dtime.Year == 1900)
                {
                    this.txt_startdate.Text = "";
                }
                else
                {
                    this.txt_startdate.Text = dtime.ToString("yyyy-MM-dd");
                    
                }
                this.txt_rate.Text = dr["rate"].ToString();
                this.txt_during.Text = dr["during"].ToString();
                this.txt_porder.Text = dr["porder"].ToString();
                this.txt_description.Text = dr["description"].ToString();
                // Creators and managers, and also administrators, keep every control. Anyone else
                // loses the delete, edit and add-category controls and gets isshow set to false.
                if (dr["uid"].ToString() == uid.ToString() || dr["mgrid"].ToString() == uid.ToString())
                {

                }
                else
                {
                    if (UserHelper.IsInAnyRoles("administrators"))
                    {

                    }
                    else
                    {
                        this.btn_del.Visible = false;
                        this.btn_edit.Visible = false;
                        this.lb_addcat.Visible = false;
                        this.div_add.Visible = false;
                        this.isshow = false;
                    }
                }
            }
        }
        protected void del_Click(object sender,EventArgs e)
        {
            // Deletion uses the same creator-or-manager rule as Editproj_Click. Afterwards the
            // user returns to dept_log.aspx or Project_home.aspx, depending on returnurl.
            string sql = " delete from worklog_projects  WHERE id=" + this.pid + (UserHelper.IsInAnyRoles("administrators") ? "" : " and (uid=" + uid + " or mgrid=" + uid + ")");
            DBHelper.Instance.ExeNonquery(sql);
            if (Request.QueryString["returnurl"] == "dept_log")
            {
                Response.Redirect("../admin/dept_log.aspx");
            }
            else
            {
                Response.Redirect("Project_home.aspx");
            }
        }
    }
}
