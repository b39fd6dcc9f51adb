/*
 * Shows the signed-in user's month as an HTML table of daily log and appraisal status. The year
 * comes from ddl_year. The month comes from ViewState["month"], which is set to the current month
 * on first load and afterwards by the month link buttons that setCurrentMonth highlights. Bind
 * runs two queries for that month, one counting log rows per day and one reading appraisals. It
 * then fills a row template once per day and puts the assembled table template into lbl_kpi.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Worklog.Api;
using System.Text;
using Worklog;

namespace Worklog.worklog
{
    public partial class MyKPI : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // The user-info control reads uid when it binds, so uid is set on every request.
            basicuserinfo1.uid =  uid;
            if (!this.Page.IsPostBack)
            {
                CldHelper.InitYear(ddl_year);

                int year = DateTime.Now.Year; //初始化接口数据
                int month = DateTime.Now.Month; //初始化接口数据
                this.ddl_year.SelectedValue = year.ToString();
                // ViewState carries the month across postbacks; the year persists through the
                // drop-down's own state.
                this.ViewState["month"] = month;
                this.setCurrentMonth(month);
                Bind();
            }
        }
        public void setCurrentMonth(int month)
        {
            // The foreach casts every child to WebControl, so ph_month may hold only web controls;
            // the link buttons among them are matched by CommandArgument.
            foreach (WebControl c in ph_month.Controls)
            {
                if (c is LinkButton)
                {
                    LinkButton lb = (LinkButton)c;
                    // The comparison is textual: CommandArgument "3" matches month 3, but "03"
                    // would not.
                    if (lb.CommandArgument.ToString() == month.ToString() )
                    {
                        lb.CssClass = "btn btn-flat btn-xs bg-green";
                    }
                    else
                    {
                        lb.CssClass = "btn btn-flat btn-xs";
                    }
                }
            }
        }
        //月份点击事件
        public void lbm_click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string m = lb.CommandArgument.ToString();
            this.ViewState["month"] = m;
            this.setCurrentMonth(int.Parse(m));
            Bind();
        }
        public void Bind()
        {
            // Year Y and month 2 give the text "Y-2-1", parsed in the current culture. dt2 is the
            // first day of the next month, and AddMonths rolls December into the next year.
            DateTime dt1 = DateTime.Parse(this.ddl_year.SelectedItem.Value + "-" + this.ViewState["month"] + "-" + "1");
            DateTime dt2 = dt1.AddMonths(1);   //下个月的开始

            // Both queries use the half-open range dt1 <= date < dt2, so the whole month is
            // covered and the next month's first day is excluded.
            DataSet dsLogs = DBHelper.Instance.ExeDataSet(" select COUNT(*) c, uid,entrydate from worklog_project_log where uid=" + UserHelper.GetUserId + " and entrydate>='" + dt1 + "' and entrydate<'" + dt2 + "' group by uid,entrydate");
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(" select khdate, point2, commusername2,opdate,comm2 from worklog_kpi where khuid=" + UserHelper.GetUserId + " and khdate>='" + dt1 + "' and khdate<'" + dt2 + "'");

            DayOfWeek dow = dt1.DayOfWeek;
            string kpitable = System.IO.File.ReadAllText(Server.MapPath("~/template/kpiTemplate.html"));
            string rowtemplate = System.IO.File.ReadAllText(Server.MapPath("~/template/kpirow.html"));
            // The number of days in the month, for example 30 for a 30-day month; one row is built
            // per day.
            int dtcount = (dt2 - dt1).Days;
            StringBuilder sb = new StringBuilder();
            string row = "";
            for (int i = 1; i <= dtcount; i++)
            {
                DateTime _curday = dt1.AddDays(i - 1);
                row = rowtemplate;
                row = row.Replace("$day$", i + "日");
                // A row matches only when its date equals _curday exactly, and only the first
                // appraisal row of a day is shown.
                DataRow[] auditRows = dsAudit.Tables[0].Select("khdate='" + _curday + "'");
                DataRow[] logRows = dsLogs.Tables[0].Select("entrydate='" + _curday + "'");
                if (_curday.DayOfWeek == DayOfWeek.Saturday || _curday.DayOfWeek == DayOfWeek.Sunday)
                {
                    row = row.Replace("$trclass$", "weekend");
                }
                else
                {
                    row = row.Replace("$trclass$", "normal");
                }
                if (auditRows.Length > 0)
                {
                    // point2 names the score image; for example, a value of 3 shows
                    // images/audit/3.s.gif.
                    row = row.Replace("$point$", "<img src=images/audit/" + auditRows[0]["point2"] + ".s.gif>");
                    row = row.Replace("$commuser$", HttpUtility.HtmlEncode(auditRows[0]["commusername2"].ToString()));
                    row = row.Replace("$commdate$", DateTime.Parse(auditRows[0]["opdate"].ToString()).ToString("MM-dd"));
                    row = row.Replace("$comm$", HttpUtility.HtmlEncode(auditRows[0]["comm2"].ToString()));
                }
                else
                {
                    row = row.Replace("$point$", "");
                    row = row.Replace("$commuser$", "");
                    row = row.Replace("$commdate$", "");
                    row = row.Replace("$comm$", "");
                }
                if (logRows.Length > 0)//有日志
                {
                    row = row.Replace("$iswrite$", "<img src=images/0.gif title='已写日志'>");
                    // The link opens viewmylog.aspx for this user and this day, written as
                    // yyyy-MM-dd.
                    row = row.Replace("$viewlog$", "<a href='#' onclick=\"Pop('viewmylog.aspx?uid=" + uid + "&dt=" + _curday.ToString("yyyy-MM-dd") + "','1000','550','查看日志');return false;\">查看日志</a>");
                }
                else
                {
                    row = row.Replace("$iswrite$", "&nbsp");
                    row = row.Replace("$viewlog$", "&nbsp;");
                }
                sb.Append(row);
            }
            kpitable = kpitable.Replace("$row$", sb.ToString());
            lbl_kpi.Text = kpitable;
        }

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void rbl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
