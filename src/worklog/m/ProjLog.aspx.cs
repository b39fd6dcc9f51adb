/*
 * Mobile page that lists project categories and their recent work-log entries. The project and
 * category come from the two drop-down lists inside the casddl1 control. InitPage binds the
 * visible project and category pairs matching them to rpt_entrylist. GetEntryFromCatid returns one
 * category's entries for the period and order chosen in rbl_date and rbl_order, and Search_Click
 * repeats the read-and-bind steps on postback.
 */
using DNHelper;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Worklog.UserControls;
using Worklog.BLL;
using System.Data.SqlClient;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Data;
using DayPilot.Web.Ui.Data.Events;
using DayPilot.Web.Ui.Enums;


namespace Worklog.m
{
    public partial class ProjLog : System.Web.UI.Page
    {

        /// <summary>
        /// Filled through the out arguments of GetSelectedProjectCat.
        /// </summary>
        public string projectId = "";
        public string catId = "";

        public int i = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.GetSelectedProjectCat(out projectId, out catId);

                this.InitPage(projectId, catId);
            }
        }

 

        public void GetSelectedProjectCat(out string projectId, out string catId)
        {

            // Both start as "", so a list with nothing selected means no filter in InitPage.
            projectId = "";
            catId = "";

            // Both lists are looked up by id inside casddl1 on every call.
            DropDownList dropProject = (DropDownList)casddl1.FindControl("ddl_projectname");
            DropDownList dropCat = (DropDownList)casddl1.FindControl("ddl_catname");

            if (dropProject.SelectedItem != null)
            {
                projectId = dropProject.SelectedItem.Value;
            }

            if (dropCat.SelectedItem != null)
            {
                catId = dropCat.SelectedItem.Value;
            }

        }

        //获取类别的工作日志
        public DataSet GetEntryFromCatid(object catid)
        {
            string sql = "";

            string datestr = this.rbl_date.SelectedItem.Value;
            // Only "desc", in any letter case, sorts descending; any other value, blank included,
            // sorts ascending, so only these two words reach the SQL text.
            string ordstr = string.Equals(this.rbl_order.SelectedItem.Value.Trim(), "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";

            // week1, week2 and month go back 7, 14 and 30 days from today's midnight, e.g. week2
            // keeps entries from 14 days ago onward. Any other value leaves sql empty.
            if (datestr == "week1")
            {
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>='" + DateTime.Today.AddDays(-7)+"' order by entrydate " + ordstr  ;
            }

            if (datestr == "week2")
            {
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>='" + DateTime.Today.AddDays(-14) + "' order by entrydate " + ordstr;
            }

            if (datestr == "month")
            {
                sql = "select * from worklog_project_log where catid=@catid  and entrydate>='" + DateTime.Today.AddDays(-30) + "' order by entrydate " + ordstr;
            }

            SqlParameter[] ps = { new SqlParameter("@catid", catid) };

            return DBHelper.Instance.ExeDataSet(sql, ps);
        }

        public void InitPage(string ProjectId, string CatId)
        {

            
            SqlParameter[] parms = {
                                     new SqlParameter("@projectid", ProjectId),
                                     new SqlParameter("@catid", CatId)
                                      
                                  };


            // An empty project or category id matches everything through the "='' " test, so with
            // nothing selected every visible pair is returned. The visible filter on
            // worklog_projects drops categories whose project is not visible.
            DataSet ds = DBHelper.Instance.ExeDataSet(@" 

    select  projectname,catname ,worklog_projects.id as pid, worklog_projectcat.id as catid from
    worklog_projectcat 
    left join worklog_projects on worklog_projectcat.pid=worklog_projects.id

     where worklog_projects.visible=N'可见'  and worklog_projectcat.visible=N'可见' 
     
    and ( 
           (worklog_projects.id=@projectid or @projectid='')  and  (worklog_projectcat.id=@catid or @catid='')
        )
    order by  worklog_projects.porder asc, worklog_projects.id desc, worklog_projectcat.orderid asc , worklog_projectcat.id desc  
", parms);

            this.rpt_entrylist.DataSource = ds;
            this.rpt_entrylist.DataBind();         

        }


        /// <summary>
        /// Page_Load binds only on the first request, so a search reads the current selections and
        /// rebinds here.
        /// </summary>
        protected void Search_Click(object sender, EventArgs e)
        {

            this.GetSelectedProjectCat(out projectId, out catId);

            this.InitPage(projectId, catId);

        }

    }
}
