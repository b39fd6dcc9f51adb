/*
 * Mobile month calendar. On first load it picks the month, either the first of the current month
 * or the dt query value, and sets year, month and day for the markup. It stores the previous and
 * next month dates in the two navigation buttons and writes the month's outlook_list entries into
 * the page as a JavaScript array named records. Each button redirects back to cal.aspx with its
 * stored date, so every month is shown through a fresh first load.
 */
using Worklog.BLL;

using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

namespace Worklog.m
{
    public partial class Cal : System.Web.UI.Page
    {
        /// <summary>
        /// These defaults reach the markup only on postbacks, because Page_Load sets the fields
        /// only on a first load.
        /// </summary>
        public int year = 2000;
        public int month = 1;
        public int day = 1;
      
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.IsPostBack)
            {
                // Formatting now as yyyy-MM-01 and parsing it back truncates to the first of the
                // month, so 15 March gives 1 March at midnight.
                DateTime today = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
                string thisMonth = "";
                string prevMonth = "";
                string nextMonth = "";

                

                if (Request.QueryString["dt"] != null)
                {
                    // A dt value is used as given, without truncation. The dates the buttons pass
                    // are already firsts of months, so the day stays 1.
                    today = DateTime.Parse(Server.UrlDecode(Request.QueryString["dt"]));
                    thisMonth = today.ToString("yyyy-MM-dd");
                    // AddMonths clamps to the last valid day, so a dt of 31 January yields 28 or
                    // 29 February as the next month.
                    prevMonth = today.AddMonths(-1).ToString("yyyy-MM-dd");
                    nextMonth = today.AddMonths(1).ToString("yyyy-MM-dd");
                }
                else
                {
                    thisMonth = today.ToString("yyyy-MM-dd");
                    prevMonth = today.AddMonths(-1).ToString("yyyy-MM-dd");
                    nextMonth = today.AddMonths(1).ToString("yyyy-MM-dd");
                }

                btn_prev.CommandArgument = prevMonth;
                btn_next.CommandArgument = nextMonth;
                year = today.Year;
                month = today.Month;
                day = 1;

                // DATEDIFF in months equal to 0 keeps entries whose starttime falls in the same
                // calendar month as thisMonth. Style 112 returns the start day as yyyymmdd text in
                // thedt.
                string sql = "  select id as cid,  CONVERT(varchar(8) , starttime, 112 ) as thedt , name AS coursename from   outlook_list where DATEDIFF(m,starttime,'" + thisMonth + "')=0  ";
                

                DataSet ds =  DBHelper.Instance.ExeDataSet(sql);

                //构造Json字符串    
                string json = JsonHelper.DateTableToJson(ds.Tables[0]);

                //输出
                if (json == "")
                {
                    // Even with no rows the page still declares records as an empty array, so the
                    // client script always finds the variable.
                    this.Page.RegisterClientScriptBlock("json", "<script>var records=[];</script>");

                }
                else
                {
                    this.Page.RegisterClientScriptBlock("json", "<script>var records=" + json + "</script>");
                }


   

            }
            

        }


        protected void btn_prev_Click(object sender, EventArgs e)
        {
            string dt = ((LinkButton)sender).CommandArgument;
            // The argument is always yyyy-MM-dd, so fixed offsets 0, 5 and 8 pick out year, month
            // and day; for example, 2015-04-01 gives 2015, 04 and 01.
            string year = dt.Substring(0, 4);
            string month = dt.Substring(5, 2);
            string day = dt.Substring(8, 2);


            Response.Redirect("cal.aspx?dt=" + Server.UrlEncode(year + "-" + month + "-" + day));
        }

        protected void btn_next_Click(object sender, EventArgs e)
        {
            // Same as btn_prev_Click. The direction comes only from the CommandArgument that
            // Page_Load stored on each button.
            string dt = ((LinkButton)sender).CommandArgument;
            string year = dt.Substring(0, 4);
            string month = dt.Substring(5, 2);
            string day = dt.Substring(8, 2);


            Response.Redirect("cal.aspx?dt=" + Server.UrlEncode(year + "-" + month + "-" + day));
        }

        
    }
}
