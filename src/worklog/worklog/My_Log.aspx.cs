/*
 * Page where a user enters work-log entries and filters or exports their own log. On first load it
 * fills the date-range filter from a dt query value or from two cookies, sets the entry date to
 * today, and binds the project list and then that project's categories. Changing the project
 * rebinds the categories. Adding an entry inserts a parameterized row, clears the text fields and
 * rebinds the grid, whose data source is given the current user id. Export builds a filtered query
 * for the user, writes it to an .xlsx file under ../temp and redirects the browser to that file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

using Worklog.BLL;

/*
 * 类名： My_Log
 * 说明：新增工作日志页面
*/ 

namespace Worklog.Worklog
{
    public partial class My_Log : System.Web.UI.Page
    {

        /// <summary>
        /// Fields do not survive between requests, so Page_Load reads both again from UserHelper
        /// before any handler uses them.
        /// </summary>
        public  int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            #region 日期
            // A dt query value sets both ends of the range to that one day and takes priority over
            // the cookies.
            if (!this.Page.IsPostBack && !string.IsNullOrEmpty(Request.QueryString["dt"]))
            {
                txt_from.Text = txt_end.Text = DateTime.Parse(Request.QueryString["dt"]).ToString("yyyy-MM-dd");
            }
            else if (!this.Page.IsPostBack)
            {
                // Each cookie is URL-decoded and parsed on its own. An empty value leaves its box
                // untouched, and a value that fails to parse is passed over by the empty catch.
                if (Request.Cookies["cookielogdt1"] != null)
                {
                    try
                    {
                        if(Request.Cookies["cookielogdt1"].Value!="")
                        {
                            txt_from.Text =DateTime.Parse(Server.UrlDecode(Request.Cookies["cookielogdt1"].Value)).ToString("yyyy-MM-dd");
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
                            txt_end.Text =DateTime.Parse(Server.UrlDecode(Request.Cookies["cookielogdt2"].Value)).ToString("yyyy-MM-dd");
                        }
                    }
                    catch
                    {

                    }
                }
            }

            #endregion

            // Bind runs only on first load. On postbacks both lists keep their view-state items
            // and the current selections.
            if(!this.Page.IsPostBack)
            {
                txt_entrydate.Text = DateTime.Today.ToString("yyyy-MM-dd");   
                Bind();

            }

        }

       
        /// <summary>
        /// Order matters: BindCat reads the selected project, so projects must be bound first.
        /// </summary>
        public void Bind()
        {
            BindProject();
            BindCat();
        }

        public void BindProject()
        {

            DataSet ds = ProjectHelper.GetMyProject(uid);

            // With exactly one project, binding replaces the items already in the list, so that
            // project becomes the selection. With zero or several projects, the existing items are
            // kept ahead of the bound rows.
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

        public void BindCat()
        {
            // The list is cleared and given an empty-valued prompt first, so the prompt survives
            // binding whenever appending is on.
            ddl_categoryList.Items.Clear();
            ddl_categoryList.AppendDataBoundItems = true;
            ddl_categoryList.Items.Add(new ListItem("==请选择类别==", ""));

            // When the selected project has the empty value, only the prompt remains and no query
            // runs.
            if (ddl_projectlist.SelectedItem.Value != "")
            {
                DataSet ds = ProjectHelper.GetMyProjectCat(int.Parse(ddl_projectlist.SelectedItem.Value));

                // This is the same single-row rule as BindProject. A project with only one
                // category drops the prompt, so that category is preselected and the user has
                // nothing to choose.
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

        protected void ddl_projectlist_Project(object sender, EventArgs e)
        {
            // After the categories are rebound, the startup script registered on the category list
            // calls the client function restoreatta() once the partial postback returns.
            BindCat();
            ScriptManager.RegisterStartupScript(ddl_categoryList, typeof(DropDownList), "restore", "restoreatta();", true);
        }

        protected void ddl_categoryList_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void AddEntry_Click(object sender, EventArgs e)
        {
            // Adding stops when there is no category or the empty-valued prompt is selected.
            // Helper.Result is given the message to show.
            if(ddl_categoryList.SelectedItem==null || ddl_categoryList.SelectedItem.Value=="")
            {
                Helper.Result(this, "请先设置项目类别");
                return;
                
            }

            // Every value is passed as a parameter. status is always empty, pname and cname store
            // the display texts, and projid and catid store the list values.
            string sqlstxt1 = @"

insert into worklog_project_log (catid,entrydate,during,description,uid,username,status,pname,cname,projid,attach,priority,types)
values(@catid,@entrydate,@during,@description,@uid,@username,@status,@pname,@cname,@projid,@attach,@priority,@types)
";

            SqlParameter[] parameters1 = { 
                              new SqlParameter("@catid", ddl_categoryList.SelectedItem.Value), 
                              new SqlParameter("@entrydate", txt_entrydate.Text),
                              new SqlParameter("@during", txt_during.SelectedItem.Value),
                              new SqlParameter("@description", txt_description.Text.Replace("<","").Replace(">","")),
                              new SqlParameter("@uid",  uid),
                              new SqlParameter("@username", username),
                              new SqlParameter("@status", ""),
                              new SqlParameter("@pname", ddl_projectlist.SelectedItem.Text),
                              new SqlParameter("@cname", ddl_categoryList.SelectedItem.Text),
                              new SqlParameter("@projid", ddl_projectlist.SelectedItem.Value),
                              new SqlParameter("@attach", txt_attach.Text),
                              new SqlParameter("@priority", ddl_priority.Text),
                              new SqlParameter("@types", rbl_types.Text)
            };
            DBHelper.Instance.ExeNonquery(sqlstxt1, parameters1);

            txt_description.Text = "";
            txt_attach.Text = "";
            // The session entry named by WorklogStatus.Worklog_Project_Log is cleared before the
            // grid rebinds.
            Session[WorklogStatus.Worklog_Project_Log] =null;
            gv_list.DataBind();

        }

       

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // Fills the @uid parameter of SqlDataSource1's select command with the current user's
            // id each time the data source selects.
            e.Command.Parameters["@uid"].Value = uid;
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {

        }

        protected void btn_export_click(object sender, EventArgs e)
        {

            // The query starts with "where 1=1" so each optional filter below can be appended with
            // "and". A filter is added only when its box or list has a value.
            string sql = " select pname as 项目,cname as 项目类别, username 姓名,  CONVERT(varchar(100), cdate, 23)  as 填写日期,  CONVERT(varchar(100), entrydate, 23)  as 日志日期  ,  during as 花费时间, priority as 优先级,  types as  类型, description as 日志内容 from  worklog_project_log where  1=1";
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (txt_from.Text != "")
            {
                sql = sql + " and entrydate>=@from";
                parameters.Add(new SqlParameter("@from", txt_from.Text));
            }

            if (txt_end.Text != "")
            {
                sql = sql + " and entrydate<=@end";
                parameters.Add(new SqlParameter("@end", txt_end.Text));
            }

            if (ddl_priority2.SelectedItem.Value!= "")
            {
                sql = sql + " and priority=@priority";
                parameters.Add(new SqlParameter("@priority", ddl_priority2.SelectedItem.Value));
            }

            if(ddl_types2.SelectedItem.Value!="")
            {
                sql = sql + " and types=@types";
                // The types filter compares against the selected item's text, while the priority
                // filter uses its value.
                parameters.Add(new SqlParameter("@types", ddl_types2.SelectedItem.Text));
            }

            // The user filter and ordering are always appended last, so rows come grouped by
            // project name and then by category name.
            sql = sql + " and uid=" + uid.ToString() + " order by pname, cname ";


            DataSet ds = DBHelper.Instance.ExeDataSet(sql, parameters.ToArray());
            // The file name combines the date with a new GUID so that separate exports get
            // distinct files. The "yyy" format still prints a four-digit year such as 2015.
            string temppath = "../temp/工作日志" + DateTime.Now.ToString("yyy-MM-dd") + "_" + Guid.NewGuid().ToString() + ".xlsx";

            ExcelHelper.TableToExcel(ds.Tables[0], temppath);

            // Sends the browser to the generated file's relative path so it downloads the
            // workbook.
            Response.Redirect(temppath);
        }

        protected void gv_list_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows not in edit mode are changed. A row whose islock is "1" shows the
            // lock image and hides edit and delete; any other value hides the lock and shows both
            // buttons with the extra islock0 class.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                if ((e.Row.RowState &  DataControlRowState.Edit) == 0)
                {
                    // if not in edit row ...    
                    DataRowView rowView = (DataRowView)e.Row.DataItem;
                    string _status = rowView["islock"].ToString();

                    Button btn_edit = e.Row.FindControl("btn_edit") as Button;
                    Button btn_del = e.Row.FindControl("btn_del") as Button;
                    ImageButton ib_lock = e.Row.FindControl("ib_lock") as ImageButton;


                    if (_status == "1")
                    {
                        ib_lock.Visible = true;
                        ib_lock.ImageUrl = "images/lock.jpg";
                        btn_edit.Visible = false;
                        btn_del.Visible = false;
                    }
                    else
                    {
                        ib_lock.Visible = false ;
                        btn_edit.Visible = true;
                        btn_del.Visible = true;

                        //增加新的Cssclass
                        btn_edit.CssClass = "btn btn-xs  bg-green btn-flat islock0";
                        btn_del.CssClass = "btn btn-xs bg-red btn-flat  islock0";


                    }

                }
            }

        }

    }
}
