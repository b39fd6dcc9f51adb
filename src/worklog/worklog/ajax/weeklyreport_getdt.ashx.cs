using System;
using System.Web;
using System.Web.UI;

namespace Worklog.Worklog.ajax
{
    public partial class weeklyreport_getdt : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //日志日期,需要转化为开始与结束日期
            DateTime startDate = DateTime.Parse(Request["dt"]);
            string rtn = "";
            if (Request["types"] == "weekly")
            {
                startDate = GetWeeyStart(startDate, 1);
                rtn = "{ 'd1':'" + startDate.ToString("yyyy-MM-dd") + "', 'd2':'" + startDate.AddDays(4).ToString("yyyy-MM-dd") + "' ,";
                rtn = rtn + "  'd3':'" + startDate.AddDays(7).ToString("yyyy-MM-dd") + "', 'd4':'" + startDate.AddDays(11).ToString("yyyy-MM-dd") + "' } ";
                Response.Write(rtn);
            }
            else if (Request["types"] == "monthly")
            {
                startDate = GetMonthStart(startDate);
                int j1 = DateTime.DaysInMonth(startDate.Year, startDate.Month);
                string d1 = startDate.Year + "-" + startDate.Month + "-" + j1;
                DateTime n1 = startDate.AddMonths(1);
                int j2 = DateTime.DaysInMonth(n1.Year, n1.Month);
                string n2 = n1.Year + "-" + n1.Month + "-" + j2;
                rtn = "{ 'd1':'" + startDate.ToString("yyyy-MM-dd") + "', 'd2':'" + d1 + "' ,";
                rtn = rtn + "  'd3':'" + n1.ToString("yyyy-MM-dd") + "', 'd4':'" + n2 + "' } ";
                Response.Write(rtn);
            }
            else if (Request["types"] == "quarterly")
            {
                startDate = GetQuarterDay(startDate); //起始 
                DateTime start1 = startDate.AddMonths(3);
                DateTime end1 = start1.AddDays(-1);


                DateTime end2 = start1.AddMonths(3).AddDays(-1);

                rtn = "{ 'd1':'" + startDate.ToString("yyyy-MM-dd") + "', 'd2':'" + end1.ToString("yyyy-MM-dd") + "' ,";
                rtn = rtn + "  'd3':'" + start1.ToString("yyyy-MM-dd") + "', 'd4':'" + end2.ToString("yyyy-MM-dd") + "' } ";
                Response.Write(rtn);
            }
            else if (Request["types"] == "yearly")
            {
                startDate = GetYearDay(startDate); //起始 
                DateTime start1 = startDate.AddYears(1);
                DateTime end1 = start1.AddDays(-1);


                DateTime end2 = start1.AddYears(1).AddDays(-1);

                rtn = "{ 'd1':'" + startDate.ToString("yyyy-MM-dd") + "', 'd2':'" + end1.ToString("yyyy-MM-dd") + "' ,";
                rtn = rtn + "  'd3':'" + start1.ToString("yyyy-MM-dd") + "', 'd4':'" + end2.ToString("yyyy-MM-dd") + "' } ";
                Response.Write(rtn);
            }
            else
                Response.Write("{}");
        }


        /// <summary>
        /// 获取星期一
        /// </summary>
        /// <returns></returns>

        public DateTime GetWeeyStart(DateTime startDate, int weeekStart)
        {


            // 依次表示星期日、星期一、...、星期六
            int day = (int)startDate.DayOfWeek;

            if (day > weeekStart) //以星期一开始  
            {

                return startDate.AddDays(weeekStart - day);
            }
            else if (day < weeekStart)
            {
                return startDate.AddDays(weeekStart - day - 7);
            }
            else
            {
                return startDate;
            }
        }
        public DateTime GetMonthStart(DateTime startDate)
        {

            return Convert.ToDateTime(startDate.Year + "-" + startDate.Month + "-01");
        }

        public DateTime GetQuarterDay(DateTime startDate)
        {
            DateTime dt1 = DateTime.Now;

            int month = startDate.Month;

            switch (month)
            {
                case 1:
                case 2:
                case 3:
                    dt1 = DateTime.Parse(startDate.Year + "-01-01");
                    break;
                case 4:
                case 5:
                case 6:
                    dt1 = DateTime.Parse(startDate.Year + "-04-01");
                    break;
                case 7:
                case 8:
                case 9:
                    dt1 = DateTime.Parse(startDate.Year + "-07-01");
                    break;
                default:
                    dt1 = DateTime.Parse(startDate.Year + "-10-01"); 
                    break;


            }

            return dt1;
        }

        /// <summary>
        /// 获取一年的开始日期
        /// </summary>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public DateTime GetYearDay(DateTime startDate)
        {
            return DateTime.Parse(startDate.Year + "-1-1");
        }
    }
}
