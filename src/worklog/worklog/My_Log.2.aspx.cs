using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TalriNo.Data.SqlClient;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using TalriNo.Data;

using Worklog.BLL;

namespace Worklog.Worklog
{
    public partial class My_Log : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), "restore", "restoreatta();", true);
            if (!string.IsNullOrEmpty(Request.QueryString["dt"]))
            {
                txt_end.Text = txt_from.Text = DateTime.Parse(Request.QueryString["dt"]).ToString("yyyy-MM-dd");
            }
            else
            {
                //如果从cookie中读取日期
                if (Request.Cookies["cookielogdt1"] != null)
                {
                    try
                    {
                        if (Request.Cookies["cookielogdt1"].Value != "")
                        {
                            txt_from.Text = DateTime.Parse(Server.UrlDecode(Request.Cookies["cookielogdt1"].Value)).ToString("yyyy-MM-dd");
                        }
                    }
                    catch
                    {

                    }
                }
                if (Request.Cookies["cookielogdt2"] != null)
                {
                    try
                    {
                        if (Request.Cookies["cookielogdt2"].Value != "")
                        {
                            txt_end.Text = DateTime.Parse(Server.UrlDecode(Request.Cookies["cookielogdt2"].Value)).ToString("yyyy-MM-dd");
                        }
                    }
                    catch
                    {

                    }
                }
            }
            if (!Page.IsPostBack)
            {
                txt_entrydate.Text = System.DateTime.Today.ToString("yyyy-MM-dd");
                Bind();
            }
        }

        //获得数据
        public void Bind()
        {
            BindProject();
            BindCat();
        }

        //绑定用户被分配的项目
        public void BindProject()
        {
            DataSet ds = ProjectHelper.GetMyProject(uid);
            //如果只有一个项目，自动设置
            if (ds.Tables[0].Rows.Count == 1)
            {
                ddl_projectlist.AppendDataBoundItems = false;
            }
            else
            {
                ddl_projectlist.AppendDataBoundItems = true;
            }
            ddl_projectlist.DataSource = ds;
            ddl_projectlist.DataTextField = "projectname";
            ddl_projectlist.DataValueField = "id";
            ddl_projectlist.DataBind();
        }

        //绑定类表
        public void BindCat()
        {

            ddl_categoryList.Items.Clear();
            ddl_categoryList.AppendDataBoundItems = true;
            ddl_categoryList.Items.Add(new ListItem("==请选择类别==", ""));
            if (ddl_projectlist.SelectedItem.Value != "")
            {
                DataSet ds = ProjectHelper.GetMyProjectCat(int.Parse(ddl_projectlist.SelectedItem.Value));
                //如果只有一个类别，自动设置
                if (ds.Tables[0].Rows.Count == 1)
                {
                    ddl_categoryList.AppendDataBoundItems = false;
                }
                else
                {
                    ddl_categoryList.AppendDataBoundItems = true;
                }
                ddl_categoryList.DataSource = ds;
                ddl_categoryList.DataTextField = "catname";
                ddl_categoryList.DataValueField = "id";
                ddl_categoryList.DataBind();
            }
            else
            {

            }
        }
        protected void ddl_projectlist_Project(object sender, System.EventArgs e)
        {
            BindCat();
        }

        protected void ddl_categoryList_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void AddEntry_Click(object sender, System.EventArgs e)
        {
            if (ddl_categoryList.SelectedItem == null)
            {
                Helper.Result(this, "请先设置项目类别");
            }
            else
            {
                string sql = @"

insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";
                SqlParameter[] parms = new SqlParameter[]
                {
                   new SqlParameter("@catid",ddl_categoryList.SelectedItem.Value),
                    new SqlParameter("@entrydate",txt_entrydate.Text),
                   new SqlParameter("@during",txt_during.SelectedItem.Value),
                    new SqlParameter("@description",txt_description.Text),
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@username",username),
                    new SqlParameter("@status",""),
                    new SqlParameter("@pname",ddl_projectlist.SelectedItem.Text),
                    new SqlParameter("@cname",ddl_categoryList.SelectedItem.Text),
                    new SqlParameter("@projid",ddl_projectlist.SelectedItem.Value),
                    new SqlParameter("@attach",txt_attach.Text),
                    new SqlParameter("@priority",ddl_priority.Text),
                    new SqlParameter("@types",rbl_types.Text)

                };
                DBHelper.Instance.ExeNonquery(sql, parms);
                txt_description.Text = "";
                txt_attach.Text = "";
                Session[WorklogStatus.Worklog_Project_Log] = null;
                gv_list.DataBind();
            }
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = uid;
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
        }

        protected void btn_export_click(object sender, EventArgs e)
        {
            string sql = "";
            sql += " select pname as 项目,cname as 项目类别, username 姓名,  CONVERT(varchar(100), cdate, 23)  as 填写日期,  CONVERT(varchar(100), entrydate, 23)  as 日志日期  " +
                ",  during as 花费时间, priority as 优先级,  types as  类型, description as 日志内容 from " +
                " worklog_project_log where  1=1 ";
            if (txt_from.Text != "")
            {
                sql += " and entrydate>='" + txt_from.Text.Replace("'", "''") + "'";
            }
            if (txt_end.Text != "")
            {
                sql += " and entrydate<='" + txt_end.Text.Replace("'", "''") + "'";
            }
            if (ddl_priority2.SelectedItem.Value != "")
            {
                sql += " and priority='" + ddl_priority2.SelectedItem.Value.Replace("'", "''") + "'";
            }
            if (ddl_types2.SelectedItem.Value != "")
            {
                sql += " and types='" + ddl_types2.SelectedItem.Text.Replace("'", "''") + "'";
            }
            sql += " and uid="+this.uid+"" + " order by pname, cname ";
            var ds = DBHelper.Instance.ExeDataSet(sql);

            string path = "../temp/"+Guid.NewGuid()+".xlsx";

            ExcelHelper.TableToExcel(ds.Tables[0], path);
            Response.Redirect(path);
        }

        protected void gv_list_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow && (e.Row.RowState & DataControlRowState.Edit)==0 )
            {
                DataRowView row = e.Row.DataItem as DataRowView;
                string islock=row["islock"].ToString();
                //修改删除按钮 只允许 未审核过的进行操作
                Button btn_edit=e.Row.FindControl("btn_edit") as Button;
                Button btn_del = e.Row.FindControl("btn_del") as Button;
                ImageButton ib_lock = e.Row.FindControl("ib_lock") as ImageButton;
                if (islock=="1")
                {
                    ib_lock.Visible = true;
                    ib_lock.ImageUrl = "images/lock.jpg";
                    btn_edit.Visible = false;
                    btn_del.Visible = false;
                }
                else
                {
                    ib_lock.Visible =false;

                    btn_edit.Visible = true;
                    btn_del.Visible = true;
                    btn_edit.CssClass = "btn btn-xs  bg-green btn-flat islock0";
                    btn_del.CssClass = "btn btn-xs bg-red btn-flat  islock0";
                }

            }
        }
    }
}
