/*
 * Lists, per user, the task count and point total from worklog_assignme_tasks for one month of a
 * chosen year. The year comes from ddl_year and the month from twelve link buttons in ph_month.
 * ViewState["month"] carries the selected month across postbacks, so changing the year rebinds the
 * same month. setCurrentMonth highlights the button matching that month after each month
 * selection.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;

namespace Worklog.worklog
{
    public partial class Kpi : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                int curyear = DateTime.Now.Year;
                int curmonth = DateTime.Now.Month;
                // First load stores an int while lbm_click stores a string. Readers only use its
                // text form.
                this.ViewState["month"] = curmonth;

                
                InitYear();
                try
                {
                    ddl_year.SelectedValue = DateTime.Today.Year.ToString();
                } catch{}

                setCurrentMonth(curmonth);
                Bind(DateTime.Now);
            }

        }

        public void lbm_click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string month = lb.CommandArgument.ToString();
            this.ViewState["month"] = month;
            // CommandArgument holds the month number. The date is built as year-month-1 from the
            // dropdown year.
            DateTime _d =DateTime.Parse(ddl_year.SelectedItem.Value + "-"+month+"-1" ) ;
            setCurrentMonth(int.Parse(month));
            Bind(_d );            
        }


        public void Bind(DateTime dt)
        {
            // Only dt's month is used; the year always comes from the dropdown. The range is
            // half-open: it starts at the first day and stops before the first day of the next
            // month. For month 12, AddMonths rolls the end into month 1 of the following year.
            DateTime begin = DateTime.Parse(ddl_year.SelectedItem.Value  + "-" + dt.Month.ToString() + "-1");
            DateTime end = begin.AddMonths(1);

 
            string sql = "  select uid,username, count(*) as c, sum(point) as point from worklog_assignme_tasks where createdate>='" + begin.ToString() +
                "' and createdate<'" + end.ToString() + "'  group by uid, username ";
            gv_points.DataSource = DBHelper.Instance.ExeDataSet(sql) ;
            gv_points.DataBind();


        }

        public void InitYear()
        {
            int nowYear = DateTime.Now.Year;
            // Eight years are added: five before the current year, the current year, and two
            // after.
            for (int i = nowYear - 5; i <= nowYear + 2; i++)
            {
                ddl_year.Items.Add(i.ToString());
            }
        }


        public void setCurrentMonth( int month)
        {
            // CommandArgument is compared with the month's text. The matching button gets bg-green
            // and every other LinkButton is reset, so one button at most stays highlighted.
            foreach (WebControl item in ph_month.Controls)
            {
                if (item is LinkButton)
                {
                    LinkButton l = (LinkButton)item;
                    if (l.CommandArgument.ToString() == month.ToString())
                    {
                        l.CssClass = "btn btn-flat btn-xs bg-green";
                    }
                    else
                    {
                        l.CssClass = "btn btn-flat btn-xs";
                    }
                }
            }
        }

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the date from the new year and the month kept in ViewState, so the month
            // stays the same.
            DateTime _d = DateTime.Parse(ddl_year.SelectedItem.Value  + "-" + this.ViewState["month"]?.ToString() + "-1");
            Bind(_d );
        }
    }

}
