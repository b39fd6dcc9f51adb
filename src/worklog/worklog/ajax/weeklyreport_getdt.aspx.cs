/*
 * Answers an ajax request with two consecutive date ranges for a report period: types is weekly,
 * monthly, quarterly or yearly, and dt is the reference date. The reply is an object with
 * single-quoted keys, where d1 to d2 is the period containing dt and d3 to d4 is the following
 * one. Any other types value gets "{}". The helper methods find the start of the period, and
 * Page_Load derives the ends from that start.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using Worklog.BLL;


/// <summary>
/// 获取指定周报日期（周报/月报/季报/年报）
/// </summary>
namespace Worklog.Worklog.ajax
{
    public partial class weeklyreport_getdt : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // dt is read from the query string or the form, and a missing or unparsable value
            // throws here.
            DateTime today = DateTime.Parse(Request["dt"]);
            string str = "";



            if (Request["types"] == "weekly")
            {
                // Weeks start on Monday. d2 is the Friday (start plus 4), and d3 to d4 are the
                // next Monday to Friday (plus 7 and plus 11). For example, Wednesday 2015-04-15
                // gives 04-13 to 04-17 and 04-20 to 04-24.
                DateTime d1 = GetWeekStart(today, 1);

                    str = "{ 'd1':'" + d1.ToString("yyyy-MM-dd") + "', 'd2':'" + d1.AddDays(4).ToString("yyyy-MM-dd") + "' ,";
                    str = str + "  'd3':'" + d1.AddDays(7).ToString("yyyy-MM-dd") + "', 'd4':'" + d1.AddDays(11).ToString("yyyy-MM-dd") + "' } ";

                    Response.Write(str);

            }
            else if (Request["types"] == "monthly")
            {
               DateTime d1 = GetMonthStart(today);
                int count = DateTime.DaysInMonth(d1.Year, d1.Month);
                // Month ends are built as unpadded text from DaysInMonth, for example 2015-2-28,
                // unlike the zero-padded starts.
                string day2 = d1.Year.ToString() + "-" + d1.Month.ToString() + "-" + count.ToString();

               // d1 is always the first of a month, so AddMonths never has to clamp the day.
               DateTime d2 = d1.AddMonths(1);
               int count2 = DateTime.DaysInMonth(d2.Year, d2.Month);
               string day3 = d2.Year.ToString() + "-" + d2.Month.ToString() + "-" + count2.ToString();


               str = "{ 'd1':'" + d1.ToString("yyyy-MM-dd") + "', 'd2':'" + day2 + "' ,";
               str = str + "  'd3':'" + d2.ToString("yyyy-MM-dd") + "', 'd4':'" + day3 + "' } ";


               Response.Write(str);
            }
            else if (Request["types"] == "quarterly")
            {
                DateTime d1 = GetQuarterDay(today);
                // Each quarter ends on the day before the next quarter starts. A dt in May 2015
                // gives 2015-04-01 to 2015-06-30 and 2015-07-01 to 2015-09-30.
                DateTime d2 = d1.AddMonths(3);
                DateTime d3 = d2.AddDays(-1);
                DateTime d4 = d2.AddMonths(3).AddDays(-1);

                str = "{ 'd1':'" + d1.ToString("yyyy-MM-dd") + "', 'd2':'" + d3.ToString("yyyy-MM-dd") + "' ,";
                str = str + "  'd3':'" + d2.ToString("yyyy-MM-dd") + "', 'd4':'" + d4.ToString("yyyy-MM-dd") + "' } ";
                Response.Write(str);

            }
            else if (Request["types"] == "yearly")
            {
                DateTime d1 = GetYearDay(today);
                // Years work the same way: a dt in 2015 gives 2015-01-01 to 2015-12-31 and
                // 2016-01-01 to 2016-12-31.
                DateTime d2 = d1.AddYears(1);
                DateTime d3 = d2.AddDays(-1);
                DateTime d4 = d2.AddYears(1).AddDays(-1);

                str = "{ 'd1':'" + d1.ToString("yyyy-MM-dd") + "', 'd2':'" + d3.ToString("yyyy-MM-dd") + "' ,";
                str = str + "  'd3':'" + d2.ToString("yyyy-MM-dd") + "', 'd4':'" + d4.ToString("yyyy-MM-dd") + "' } ";
                Response.Write(str);
           

            }
            else  Response.Write("{}");
          
        }


        /// <summary>
        /// 计算一个给定日期的所在周的开始日期
        /// </summary>
        /// <param name="startDate">给定的日期</param>
        /// <param name="weekStart">指定一周的第一天，0代表周日，1代表周一</param>
        /// <returns>所在周的开始日期</returns>
        public DateTime GetWeekStart(DateTime startDate, int weekStart)
        {
            // DayOfWeek counts Sunday as 0. A later weekday steps back by the difference. An
            // earlier one steps back a further 7, so with weekStart 1, Sunday 2015-04-19 gives
            // Monday 2015-04-13.
            int currentWeekNow = Convert.ToInt32(startDate.DayOfWeek);
            if (currentWeekNow > weekStart)
            {
                return startDate.AddDays(weekStart - currentWeekNow);

            }
            else if (currentWeekNow < weekStart)
            {
                return startDate.AddDays(weekStart - currentWeekNow - 7);

            }
            else
            {
                return startDate;
            }
            
        }
        /// <summary>
        /// 获取月的开始时间
        /// </summary>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public DateTime GetMonthStart(DateTime startDate)

        {
            // Rebuilds the date from year and month with day 01, which also drops the time of day.
            DateTime d1 = Convert.ToDateTime(startDate.Year.ToString() + "-" + startDate.Month.ToString() + "-01");
            return d1;
        }


        public DateTime GetQuarterDay(DateTime startDate)
        {
            int month = startDate.Month;
            // The switch always replaces this DateTime.Now value, and months 10 to 12 fall to the
            // default case.
            DateTime d1 = DateTime.Now;
            switch (month)
            {
                case 1:
                case 2:
                case 3:
                    d1 = DateTime.Parse(startDate.Year.ToString() + "-01-01");
                    break;
                case 4:
                case 5:
                case 6:
                    d1 = DateTime.Parse(startDate.Year.ToString() + "-04-01");
                    break;
                case 7:
                case 8:
                case 9: d1 = DateTime.Parse(startDate.Year.ToString() + "-07-01");
                    break;
                default:
                    d1 = DateTime.Parse(startDate.Year.ToString() + "-10-01");
                    break;
            }
            return d1;
        }

        public DateTime GetYearDay(DateTime startDate)
        {
            // Returns 1 January of the given year at midnight.
            DateTime d1 = DateTime.Parse(startDate.Year.ToString() + "-1-1");
            return d1;
        }

    }
}
