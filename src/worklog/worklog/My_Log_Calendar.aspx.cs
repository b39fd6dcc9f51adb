/*
 * Shows the current user's month calendar, marking each day of the visible month with an icon link
 * to viewmylog.aspx when that day has a log entry or an audit result. GetData loads both tables
 * for the month held in lbl_currentmonth, and Calendar1_DayRender calls Bind once per day to look
 * the date up in them. GetData must run before the calendar renders, so first load and each month
 * change both reload it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Worklog;
using Newtonsoft.Json;

namespace Worklog.worklog
{
    public partial class My_Log_Calendar : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from table 0 by GetData. Bind matches its rows on column entrydate.
        /// </summary>
        private DataTable dtLogs = new DataTable(); 
        private DataTable dtAudit = new DataTable(); 

        public int uid = 0;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;

            
            if (!Page.IsPostBack)
            {
                // Holds the first day of the current month as text. GetData parses it back, so it
                // must stay a parseable date.
                lbl_currentmonth.Text = DateTime.Now.ToString("yyyy-MM-01");
                GetData();

            }
        }
         
        protected void Calendar1_DayRender(object sender, DayRenderEventArgs e)
        {
            // Days from the neighbouring months are greyed and get no lookup or link.
            if (e.Day.IsOtherMonth)
            {
                e.Cell.ForeColor = System.Drawing.Color.Gray;
                e.Cell.Text = e.Day.DayNumberText;
            }
            else
            {
                e.Cell.Text = Bind(e.Day.Date);
            }
        }

        protected void Calendar1_VisibleMonthChanged(object sender, MonthChangedEventArgs e)
        {
            lbl_currentmonth.Text = e.NewDate.ToString("yyyy-MM-dd");
            GetData();
        }

        /// <summary>
        /// An audit row wins over a log row. A day numbered 5 with only a log row gets
        /// "5&lt;br&gt;" plus a link with 1.gif. With an audit row it gets 0.gif. With neither it
        /// gets just "5".
        /// </summary>
        public  string Bind(DateTime _tempdt)
        {
            string str ="";
            // The filter compares against DateTime.ToString() of midnight in the current culture,
            // so a row matches only when its stored value is exactly that day at midnight.
            DataRow[] auditRows = dtAudit.Select("khdate='" + _tempdt.ToString() + "'");//考核结果
            DataRow[] logRows = dtLogs.Select("entrydate='" + _tempdt.ToString() + "'");//日志记录

            if (auditRows.Length!=0)
            {
                str = _tempdt.Day.ToString() + "<br> <a href=viewmylog.aspx?t=myview&uid=" + uid.ToString() + "&dt=" + _tempdt.ToString("yyyy-MM-dd") + " target=_blank><img src=images/0.gif ></a>" ;
            }
            else if (logRows.Length != 0)
            {
                str = _tempdt.Day.ToString() + "<br> <a href=viewmylog.aspx?t=myview&uid=" + uid.ToString() + "&dt=" + _tempdt.ToString("yyyy-MM-dd") + " target=_blank ><img src=images/1.gif ></a>";
            }
            else
            {
                 str = _tempdt.Day.ToString() ;
            }
            return str;
        }
        public void GetData()
        {
            // Table 0 of the result holds the month's logs and table 1 holds the audits.
            DataSet ds = BLL.ProjectHelper.GetMyLogCountAndAuditByMonth(DateTime.Parse(lbl_currentmonth.Text), uid);

            dtLogs = ds.Tables[0];
            dtAudit = ds.Tables[1];
            
        }
    }

        
}
