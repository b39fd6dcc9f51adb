/*
 * Shows the visible categories of the user's projects together with their log entries, filtered by
 * a date range and optionally by username. On the first load it stores the filter text from
 * UserRoleHelper.GetMgrIds in ViewState and sets the range to the last month up to today. It then
 * reads the selected project and category from casddl1 and binds rpt_entrylist through InitPage. A
 * cascade change and Button1 repeat the same two steps. GetEntryFromCatid takes a category id and
 * returns its entries using the current filters.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.SqlClient;
using Worklog.BLL;
using Worklog.UserControls;

namespace Worklog.Worklog
{
    public partial class project : System.Web.UI.Page
    {
        /// <summary>
        /// An empty projectId or catId means no filter on that level.
        /// </summary>
        public string projectId = "";
        public string catId = "";
        public int i = 0;
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            //判定登陆状态
            uid = UserHelper.GetUserId;
            // Users without a positive id are sent to the login page.
            if (uid <= 0)
            {
                Response.Redirect("../login.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                // ViewState keeps the manager filter across postbacks, and GetEntryFromCatid
                // appends it directly after its date conditions.
                this.ViewState["mgrids"] = UserRoleHelper.GetMgrIds();
                this.txt_start.Text = DateTime.Today.AddMonths(-1).ToString("yyyy-MM-dd");
                this.txt_end.Text = DateTime.Today.ToString("yyyy-MM-dd");

                this.GetSelectedProjectCat(out projectId, out catId);
                this.InitPage(projectId, catId);
            }
        }
        protected void rpt_entrylist_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
           
        }
        public void GetSelectedProjectCat(out string projectId, out string catId)
        {
            // Both outputs start empty, so a dropdown with no selection leaves that level
            // unfiltered.
            projectId = "";
            catId = "";
            DropDownList ddlproject = (DropDownList)this.casddl1.FindControl("ddl_projectname");
            DropDownList ddlcat = (DropDownList)this.casddl1.FindControl("ddl_catname");
            if (ddlproject.SelectedItem != null)
            {
                projectId = ddlproject.SelectedItem.Value;
            }
            if (ddlcat.SelectedItem != null)
            {
                catId = ddlcat.SelectedItem.Value;
            }
        }

        public DataSet GetEntryFromCatid(object catid)
        {
            string sql = "";
            SqlParameter[] sqlpara;
            if (this.txt_username.Text == "")
            {
                // The end date is made inclusive by comparing with the day after it: an end of day
                // D becomes "before midnight of D+1". DateTime.Parse throws if txt_end holds no
                // valid date.
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>=@start and entrydate<@end " + this.ViewState["mgrids"] + " order by entrydate asc  ";
                sqlpara = new SqlParameter[] {
                    new SqlParameter("@catid", catid),
                    new SqlParameter("@start", txt_start.Text),
                    new SqlParameter("@end", DateTime.Parse(txt_end.Text).AddDays(1))
                };
            }
            else
            {
                // With a username entered, only entries whose username contains the typed text are
                // returned.
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>=@start and entrydate<@end  and username like N'%' + @username + N'%' " + this.ViewState["mgrids"] + " order by entrydate asc  ";
                sqlpara = new SqlParameter[] {
                    new SqlParameter("@catid", catid),
                    new SqlParameter("@start", txt_start.Text),
                    new SqlParameter("@end", DateTime.Parse(txt_end.Text).AddDays(1)),
                    new SqlParameter("@username", this.txt_username.Text)
                };
            }
            return DBHelper.Instance.ExeDataSet(sql, sqlpara);
        }
        public static string temp = "";
        public void InitPage(string ProjectId, string CatId)
        {
            DataSet ds_prelist = ProjectHelper.GetMyProject(uid);
            // The list gets -1 and -2 around the ids so that it is valid SQL even when it is
            // empty. For example, ids 3 and 7 give "(-1,3,7, -2) ", and no projects give "(-1, -2)
            // ".
            string myprojects = "(-1,";
            foreach (DataRow item in ds_prelist.Tables[0].Rows)
            {
                myprojects = myprojects + item["id"] + ",";
            }
            myprojects += " -2) ";
            // Both the project and the category must carry the visible value. An empty @projectid
            // or @catid turns its condition into always true, and rows are sorted by project
            // order, newest project, category order and newest category.
            string sql = " \r\n\r\n    select  projectname,catname ,worklog_projects.id as pid, worklog_projectcat.id as catid from\r\n    worklog_projectcat \r\n    left join worklog_projects on worklog_projectcat.pid=worklog_projects.id\r\n\r\n     where worklog_projects.visible=N'可见'  and worklog_projectcat.visible=N'可见' \r\n     \r\n    and ( \r\n           (worklog_projects.id=@projectid or @projectid='')  and  (worklog_projectcat.id=@catid or @catid='') \r\nand worklog_projects.id in "+ myprojects + "\r\n        )\r\n    order by  worklog_projects.porder asc, worklog_projects.id desc, worklog_projectcat.orderid asc , worklog_projectcat.id desc  \r\n";
            SqlParameter[] sqlpara = new SqlParameter[] {
                new SqlParameter("@projectid",ProjectId),
                new SqlParameter("@catid",CatId)
            };
            DataSet ds = DBHelper.Instance.ExeDataSet(sql, sqlpara);
            this.rpt_entrylist.DataSource = ds;
            this.rpt_entrylist.DataBind();
        }
        /// <summary>
        /// A change in the cascading dropdowns re-reads both selections and rebinds, just as
        /// Button1_Click does.
        /// </summary>
        public void Casddl_changed(Object sender, CasEventArgs e)
        {
            GetSelectedProjectCat(out projectId, out catId);
            InitPage(projectId, catId);
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            GetSelectedProjectCat(out projectId, out catId);
            InitPage(projectId, catId);
        }
    }
}
