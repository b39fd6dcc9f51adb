/*
 * Edits the worklog project given by the id query value. Its projectname is chosen from the
 * department names in users_dept, and its manager from ProjectUser.GetManage. On first load both
 * lists are bound and then preselected from the project's current projectname and mgrid. Saving
 * writes the chosen department, manager id, manager name and the current user's name back to the
 * project row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

namespace Worklog.Admin
{
    public class Update_Dept_Log : System.Web.UI.Page
    {

        #region  Web 窗体设计器生成的代码
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.DropDownList ddl_dept;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.DropDownList ddl_mgr;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.Button btn_add;


        #endregion
        #region init

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                DataSet dept = DBHelper.Instance.ExeDataSet("select catname  from users_dept");
                DataSet mgr = global::Worklog.BLL.ProjectUser.GetManage();

                this.ddl_dept.DataSource = dept;
                this.ddl_dept.DataTextField = "catname";
                this.ddl_dept.DataValueField = "catname";
                this.ddl_dept.DataBind();

                this.ddl_mgr.DataSource = mgr;
                this.ddl_mgr.DataTextField = "name";
                this.ddl_mgr.DataValueField = "uid";
                this.ddl_mgr.DataBind();

                // int.Parse makes a missing or non-numeric id throw before any query runs.
                string sql = @"  select projectname,mgrid from worklog_projects where id=" + int.Parse(Request.QueryString["id"]);

               System.Data.DataSet ds = DBHelper.Instance.ExeDataSet(sql);

                // FindByValue returns null when the stored value is not in the list; the exception
                // this throws is swallowed, so the list keeps its default selection.
                try
                {
                    this.ddl_dept.Items.FindByValue(ds.Tables[0].Rows[0]["projectname"].ToString()).Selected = true;
                }
                catch
                {

                }

                try
                {
                    this.ddl_mgr.Items.FindByValue(ds.Tables[0].Rows[0]["mgrid"].ToString()).Selected = true;

                }
                catch
                {


                }

            }
        }

        #endregion

        #region 保存
        protected void btn_add_Click(object sender, System.EventArgs e)
        {

            // mgrname is the manager's display text cut at the first '(', so "Name (IT)" is stored
            // as "Name " with the trailing space kept. lastupdateby becomes empty when no user
            // name is available.
            string sql = " update worklog_projects set projectname='" + this.ddl_dept.Text.Replace("'", "''") + @"', mgrid=" + int.Parse(this.ddl_mgr.SelectedItem.Value) + @", mgrname='" + this.ddl_mgr.SelectedItem.Text.Split('(')[0].Replace("'", "''") + @"', lastupdateby='" + (UserHelper.GetUserName ?? "").Replace("'", "''") + @"' where id=" + int.Parse(Request.QueryString["id"]);

            DBHelper.Instance.ExeNonquery(sql);


            Helper.Result(this, "操作成功");


        }
        #endregion




    }
}
