/*
 * Builds a yearly KPI report of evaluation points for every user who shares a visible project with
 * the current user. Page_Load takes the year from the query string (or the current year), fills
 * the year list, selects that year and calls Bind. Bind fills two per-request DataSets and binds
 * one repeater row per evaluated user. GetName and GetPoint read those DataSets, so they only
 * return data after Bind has run in the same request; before that, Tables[0] is missing and both
 * fall back to an empty string.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Worklog.Worklog
{
    public partial class KPI_Rpt : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        public bool ismgr = false;
        public string worklogtemplate = "";
        /// <summary>
        /// Month ranges in GetPoint are built from this field, not from the drop-down.
        /// </summary>
        public int year = 2000;

        /// <summary>
        /// Filled by Bind; GetName reads dsUser and GetPoint reads dsKh, both through Tables[0].
        /// </summary>
        private DataSet dsUser = new DataSet();
        private DataSet dsKh = new DataSet();
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper .GetUserName;
            year = DateTime.Now.Year;

            if (Request.QueryString["year"] != null)
            {
                // The value must be numeric, because int.Parse throws before any of the try blocks
                // below.
                year=int.Parse ( Request.QueryString["year"]);
            }
            if (!this.Page.IsPostBack)
            {
                // The list is filled before its Text is set, because setting Text selects an
                // existing item. A year outside the listed range throws, the catch swallows it,
                // and the first item stays selected.
                InitYear();
                
                try
                {
                    ddl_year.Text = year.ToString();
                }
                catch
                {
                }
                try
                {
                    Bind();
                }
                catch
                {
                }
            }

        }

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Redirecting, rather than rebinding in place, makes the new year arrive through the
            // query string on a fresh GET.
            Response.Redirect("kpi_rpt.aspx?year=" + ddl_year.Text);
        }

        public void Bind()
        {
            DateTime start = DateTime.Parse(ddl_year.SelectedItem.Text + "-1-1");
            DateTime end = DateTime.Parse(ddl_year.SelectedItem.Text + "-12-31");
            // The inner subqueries find the projects the current user belongs to that are marked
            // visible, then all members of those projects. The outer query sums point2 per member
            // and day within the selected year, and the dates are inserted as DateTime.ToString()
            // text.
            string sql = @"
select khuid,   khdate,sum(point2) as point from worklog_kpi where  khuid in
 
(
select  uid from worklog_projectmembers where pid in
(
select pid from worklog_projectmembers inner join worklog_projects 
on worklog_projects.id=worklog_projectmembers.pid  where worklog_projectmembers.uid=" + uid.ToString() + @" and visible=N'可见'
))  and khdate>='" + start.ToString() + "' and khdate<='" + end.ToString() + "' group by khuid,khdate order by khuid asc ";
            dsKh = DBHelper.Instance.ExeDataSet(sql);


            string sql2 = @"select  uid, displayname from users_users";
            dsUser = DBHelper.Instance.ExeDataSet(sql2);

            string[] keys = { "khuid"};
            // ToTable(true, keys) keeps distinct khuid values only, so a user with points on many
            // days gets a single repeater row.
            DataView dataView = new DataView(dsKh.Tables[0]);
            //定义新的DataTable，通过调用DataView的ToTable方法，得到过滤之后的DataTable
            DataTable dtNew = dataView.ToTable(true, keys);
            //绑定数据
            rpt_user.DataSource = dtNew;
            rpt_user.DataBind();
         
        }

        /// <summary>
        /// Filters the user table by uid. When no row matches, dv[0] throws and the catch returns
        /// an empty string.
        /// </summary>
        public string GetName(object  uid)
        {
            try
            {
                DataView dv = new DataView(dsUser.Tables[0]);
                dv.RowFilter = "uid=" + uid;
                return dv[0]["displayname"].ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Sums all daily totals in the half-open range from day 1 of the month to day 1 of the
        /// next month. For example, year 2024 and month 12 give start "2024-12-1" and end
        /// 2025-01-01. A month with no rows and a month whose points add up to 0 both render blank.
        /// </summary>
        public string GetPoint(object uid,object month)
        {
            try
            {
                DataView dv = new DataView(dsKh.Tables[0]);
                int temppoint = 0;
                string start = year.ToString() + "-" + month + "-1";
                string end;
                DateTime endDt;
                endDt = DateTime.Parse(start);
                endDt = endDt.AddMonths(1);
                end = endDt.ToString ();
                dv.RowFilter = "khuid=" + uid + " and khdate>='" + start + "' and khdate<'" +  end +  "'";
                foreach (DataRowView drv in dv)
                {
                    temppoint +=int .Parse ( drv["point"].ToString());
                }
                if (temppoint ==0) return "";
                return temppoint.ToString()+"分";
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// Lists eight years, from five before to two after the current year; a current year of
        /// 2025 gives 2020 through 2027.
        /// </summary>
        public void InitYear()
        {
            int thisyear = DateTime.Now.Year;
            for (int i = thisyear - 5; i <= thisyear + 2; i++)
            {
                ddl_year.Items.Add(i.ToString());
            }
        }
    }
}
