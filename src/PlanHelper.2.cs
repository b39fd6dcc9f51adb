/*
 * Builds traffic-light images for planned tasks and formats plan dates for display. Both status
 * methods parse their object arguments through ToString and DateTime.Parse, so every date argument
 * must hold a parsable date. Both compare against the current time and return HTML img tags under
 * images/. GetPlanCategory separately loads a user's top-level plan categories.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;

public class PlanHelper
{
    /// <summary>
    /// Static SQL text overwritten by GetPlanCategory on each call.
    /// </summary>
    public static string sql = "";
    public static DataSet GetPlanCategory(int uid)
    {
        // Only categories whose parentid is 0, for the given user, ordered by orderid.
        sql = " SELECT * FROM [worklog_plancat] WHERE ([parentid] = 0) and uid=" + uid + " order by orderid  ";
        return DBHelper.Instance.ExeDataSet(sql);
    }
    
    /// <summary>
    /// Checks in order: closed gives gray, and a plan start from now up to one month ahead gives
    /// yellow with the days left. A year-1900 actual or plan start, an actual start after the plan
    /// start, or a plan start already reached gives red. Anything else gives green, which therefore
    /// needs a plan start more than a month ahead and an actual start no later than it.
    /// </summary>
    public static string XXXXX(object IsClosed,object planStartDate,    object planEndDate,    object actureStartDate,    object actureEndDate)
    {

        DateTime planStartDate1 = DateTime.Parse(planStartDate.ToString());
        DateTime planEndDate1 = DateTime.Parse(planEndDate.ToString());
        DateTime actureStartDate1 = DateTime.Parse(actureStartDate.ToString());
        DateTime actureEndDate1 = DateTime.Parse(actureEndDate.ToString());


        bool l1 = planStartDate1.ToString("MM/dd/yyyy") == "01/01/1009";
        bool l2 = planEndDate1.ToString("MM/dd/yyyy") == "01/01/1009";
        bool l4 = actureStartDate1.ToString("MM/dd/yyyy") == "01/01/1009";
        bool l5 = actureEndDate1.ToString("MM/dd/yyyy") == "01/01/1009";
        string l7 = IsClosed.ToString();

        // TimeSpan.Days truncates toward zero, so a start 2.9 days ahead reports 2.
        int planS = (planStartDate1 - DateTime.Now).Days;

        if (l7 == "1")
        {

            return "<img src='images/gray.jpg' alt='Task has been closed!' />";

        }
        else if (DateTime.Now <= planStartDate1 && planStartDate1<=DateTime.Now.AddMonths(1))
        {
            return "<img src='images/yellow.jpg' alt='Warning!! After " + planS + "days, Actual date will not match plan date' />";
        }
        else if (actureStartDate1.ToString("MM/dd/yyyy") == "01/01/1900" || planStartDate1.ToString("MM/dd/yyyy") == "01/01/1900"
            || actureStartDate1 > planStartDate1  || DateTime.Now >= planStartDate1 )
        {
            return "<img src='images/red.jpg'  alt='Actual/Plan Start Date not filled or  ActureStartDate great PlanStartDate or PlanStartDate is ealy than Today '/>";
        }
        else
        {
            return "<img src='images/green.jpg' alt='Normal status' />";
        }
    }
    
    
    /// <summary>
    /// Closed (IsClosed "1") gives gray, and an actual end outside 1900 that falls before the plan
    /// end gives green for early completion. Otherwise a plan start within the next ten days gives
    /// yellow, a later plan start gives green for not started, and a plan start already passed
    /// gives red.
    /// </summary>
    public static string GetCurrentPlanStatus(object IsClosed, object planStartDate, object planEndDate, object actureStartDate, object actureEndDate)
    {

        DateTime planStartDate1 = DateTime.Parse(planStartDate.ToString());
        DateTime planEndDate1 = DateTime.Parse(planEndDate.ToString());
        DateTime actureStartDate1 = DateTime.Parse(actureStartDate.ToString());
        DateTime actureEndDate1 = DateTime.Parse(actureEndDate.ToString());

        DateTime now = DateTime.Now;

        bool l1 = planStartDate1.ToString("MM/dd/yyyy") == "01/01/1900";
        bool l2 = planEndDate1.ToString("MM/dd/yyyy") == "01/01/1900";
        bool l3 = actureStartDate1.ToString("MM/dd/yyyy") == "01/01/1900";
        bool l4 = actureEndDate1.ToString("MM/dd/yyyy") == "01/01/1900";
        string l5 = IsClosed.ToString();

        int planS = (planStartDate1 - DateTime.Now).Days;

        if (l5 == "1")
        {

            return "<img src='images/gray.jpg' title='目标任务已经关闭!' />";

        }
        else if (!l4)
        {
            // An actual end on or after the plan end falls through to the start-date checks below.
            if (planEndDate1 > actureEndDate1)
            {
                return "<img src='images/green.jpg'  title='提前完成，亮绿灯'  />";
            }
        }

        
   
       
        // E.g. a plan start four days ahead is yellow, twelve days ahead is green, and yesterday
        // is red.
        if (planStartDate1 >= now && planStartDate1 <= now.AddDays(10))
        {
            return "<img src='images/yellow.jpg' alt='警告!!再过 " + planS + "天,此计划将开始' />";
        }
        else if (planStartDate1 >= now)
        {
           
                return "<img src='images/green.jpg'  title='任务还未开始'  />";
           
        }
       
      
       
        {
            
            return "<img src='images/red.jpg'   title='任务可能比计划延迟完成' />";
        }
    }

    /// <summary>
    /// An empty value returns empty text, a year-1900 date returns "--", and any other date prints
    /// as yyyy-MM-dd; a non-date string throws from DateTime.Parse.
    /// </summary>
    public static string FormatDate(object dt)
    {
        if (dt.ToString() == "")
        {
            return "";
        }

        DateTime d = DateTime.Parse(dt.ToString());
        if (d.Year == 1900)
            return "--";
        else
           return d.ToString("yyyy-MM-dd");
    }
}
