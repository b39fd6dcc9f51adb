/*
 * Plan helpers for grid display: a user's top-level plan categories, image-tag status lights built
 * from plan and actual dates, and date formatting. The status methods parse each date object
 * through its string form, so null or unparsable values throw. A plan with IsClosed "1" gets the
 * gray light before any date check.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
using System.Web.UI.WebControls;


    public class PlanHelper
    {
        public static DataSet  GetPlanCategory(int uid)
        {
            // Returns every column of the user's top-level categories (parentid 0), ordered by
            // orderid.
            string sql = " SELECT * FROM [worklog_plancat] WHERE ([parentid] = 0) and uid=" + uid.ToString() + " order by orderid  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
          return ds;
        }
        public static  string GetPlanStatus( object IsClosed , object planStartDate , object planEndDate , object actureStartDate ,object actureEndDate )
        {
            DateTime pstart =  DateTime.Parse( planStartDate.ToString()  );
            DateTime pend = DateTime.Parse(planEndDate.ToString());
            DateTime astart = DateTime.Parse(actureStartDate.ToString());
            DateTime aend = DateTime.Parse(actureEndDate.ToString());

            bool bpstart =  pstart.ToString("MM/dd/yyyy") == "01/01/1009";
            bool bpend=    pend.ToString("MM/dd/yyyy") == "01/01/1009";
            bool basstart = astart.ToString("MM/dd/yyyy") == "01/01/1009";
            bool baesnd = aend.ToString("MM/dd/yyyy") == "01/01/1009";









            string IsClose = IsClosed.ToString();
            // days counts whole days until the planned start, truncated toward zero, so a start
            // 2.5 days ahead gives 2.
            int  days =  ( pstart -   DateTime.Now ).Days;
         
            if (IsClose == "1") return "<img src='images/gray.jpg' alt='Task has been closed!' />"; 
            // Checks run in this order. Yellow comes first, when the planned start lies between
            // now and one month ahead. Red follows if the actual or planned start formats to
            // 01/01/1900, the actual start is after the planned start, or the planned start has
            // passed. Anything else is green.
            if ( DateTime.Now  <= pstart    && pstart <= DateTime.Now.AddMonths(1) ) return "<img src='images/yellow.jpg' alt='Warning!! After " + days.ToString() + "days, Actual date will not match plan date' />";
          if (astart.ToString( "MM/dd/yyyy") == "01/01/1900" || pstart.ToString("MM/dd/yyyy") == "01/01/1900" || astart > pstart || DateTime.Now>= pstart    ) return "<img src='images/red.jpg'  alt='Actual/Plan Start Date not filled or  ActureStartDate great PlanStartDate or PlanStartDate is ealy than Today '/>";
          return "<img src='images/green.jpg' alt='Normal status' />";
        }
        public static  string GetCurrentPlanStatus(object IsClosed, object planStartDate, object planEndDate, object actureStartDate, object actureEndDate)
    {
        DateTime pstart = DateTime.Parse(planStartDate.ToString());
        DateTime pend = DateTime.Parse(planEndDate.ToString());
        DateTime astart = DateTime.Parse(actureStartDate.ToString());
        DateTime aend = DateTime.Parse(actureEndDate.ToString());
        DateTime nowd = DateTime.Now;

        bool bpstart = (pstart.ToString("MM/dd/yyyy") == "01/01/1900");
        bool bpend = pend.ToString("MM/dd/yyyy") == "01/01/1900";
        bool basstart = astart.ToString("MM/dd/yyyy") == "01/01/1900";
        bool baesnd = aend.ToString("MM/dd/yyyy") == "01/01/1900";

        string IsClose = IsClosed.ToString();
        int days =  (pstart - DateTime.Now).Days;

        if (IsClose == "1") return "<img src='images/gray.jpg' title='目标任务已经关闭!' />";

        // 验证计划与实际完成日期的关系
        if (!baesnd)
        {
            // An actual end not formatting to 01/01/1900 and earlier than the planned end returns
            // green before any start-date check.
            if (pend > aend)
            {
                return "<img src='images/green.jpg'  title='提前完成，亮绿灯'  />";
            } 
        }

        // Yellow when the planned start falls within the next ten days. A start 4.5 days out gives
        // yellow reporting 4 days.
        if (pstart >= nowd && pstart <= nowd.AddDays(10))
        {
            return "<img src='images/yellow.jpg' alt='警告!!再过 " + days.ToString() + "天,此计划将开始' />";
        }

        // Only starts more than ten days ahead reach this test. Any start before now falls through
        // to red.
        if (pstart >= nowd)
        {
            return "<img src='images/green.jpg'  title='任务还未开始'  />";
        }

        else return "<img src='images/red.jpg'   title='任务可能比计划延迟完成' />";
    }           
    // 格式化显示  日期
    public static string FormatDate(object dt)
    {
      // An empty string gives "", a year-1900 value gives "--", and other values come back as
      // yyyy-MM-dd.
      if (dt.ToString() == "") return "";
       DateTime dt2 = DateTime.Parse((dt.ToString()));
       if (dt2.Year == 1900) return "--";
         else return dt2.ToString("yyyy-MM-dd");

    }

            
    }
