/*
 * Date helpers for weeks that start on Monday, plus fillers for year and month drop-downs. The
 * week start and end functions move a date to the Monday or Sunday of its week and keep its time
 * of day. weekofyear counts the week containing January 1 as week 1.
 */
using System;
using System.Web.UI.WebControls;

/// <summary>
/// Calendar 的摘要说明
/// </summary>
public class CldHelper
{
    public static string Week(DateTime dt)
    {
        // Indexed by DayOfWeek, which runs from Sunday as 0 to Saturday as 6, so the array starts
        // with Sunday.
        string[] weekdays ={ "周日","周一", "周二", "周三", "周四", "周五", "周六" };
        string str = weekdays[Convert.ToInt32(dt.DayOfWeek)];
        return str;
    }

    public static int weekofyear(DateTime dtime)
    {
        System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();

        // With FirstDay and Monday, a January 1 that falls on a Tuesday makes the following Monday
        // start week 2.
        return gc.GetWeekOfYear(dtime, System.Globalization.CalendarWeekRule.FirstDay, System.DayOfWeek.Monday);
    }
    public static DateTime getWeekFirstDayMon(DateTime datetime)
    {
        int weeknow = Convert.ToInt32(datetime.DayOfWeek);

        // Maps Sunday (0) to 6 and other days to one less, so a Sunday goes back six days and a
        // Thursday (4) goes back three.
        weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));//因为是以星期一为第一天，所以要判断weeknow等于0时，要向前推6天。
        int daydiff = (-1) * weeknow;

        return  datetime.AddDays(daydiff);
    }

    public static DateTime getWeekLastDaySun(DateTime datetime)
    {
        int weeknow = Convert.ToInt32(datetime.DayOfWeek);

        // Sunday counts as 7 and moves zero days; a Wednesday (3) moves forward four.
        weeknow = weeknow == 0 ? 7 : weeknow;

        int daydiff = (7 - weeknow);
        
        return datetime.AddDays(daydiff);
    }
    public static void InitYear(DropDownList ddl_year)
    {

        int year = System.DateTime.Now.Year;
        // Eight entries, from five years before the current year to two after.
        for (int j = year - 5; j <= year + 2; j++)
        {
            ddl_year.Items.Add(j.ToString());
        }

    }


    public static void InitMonth(ListControl ddl_month)
    {

        int year = System.DateTime.Now.Year;
        for (int j = 1; j <= 12; j++)
        {
            ddl_month.Items.Add(j.ToString());
        }

    }


    public static void InitMonth2(ListControl ddl_month)
    {

         
        // The text is zero-padded to two digits plus a month suffix while the value stays
        // unpadded, e.g. text "03 月" with value "3".
        for (int j = 1; j <= 12; j++)
        {
            ListItem li = new ListItem();
            if (j > 9)
            {
                li = new ListItem(j + " 月",j.ToString());
            }
            else
            {
                li = new ListItem("0"+j + " 月", j.ToString());
            }
            ddl_month.Items.Add(li); 
        }

    }
}
