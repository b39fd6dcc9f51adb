/*
 * Calendar helpers for weekday names, week numbers, Monday-to-Sunday week bounds, and filling year
 * and month lists.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Common;
using System.Web.UI.WebControls;

public class CldHelper
{
    public static string Week(DateTime dt)
    {
        string[] weeks = new string[7] { "周日", "周一", "周二", "周三", "周四", "周五", "周六" };
        // DayOfWeek counts Sunday as 0, so the array starts with Sunday.
        string week = weeks[Convert.ToInt32(dt.DayOfWeek)];
         
        return week;
    }
    public static int weekofyear(DateTime dtime)
    {

        System.Globalization.GregorianCalendar gc = new System.Globalization.GregorianCalendar();
        // With the FirstDay rule and Monday as first weekday, week 1 is the week holding January
        // 1. If January 1 is a Sunday, week 1 is that single day and January 2 starts week 2.
        int weekOfYear = gc.GetWeekOfYear(dtime, System.Globalization.CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        return weekOfYear;
    }

    public static DateTime getWeekFirstDayMon(DateTime  datetime)
    {
        int weeknow = Convert.ToInt32(datetime.DayOfWeek);
        // This shifts Sunday from 0 to 6 so that Monday is 0. A Sunday moves back six days to the
        // Monday before, and a Wednesday (3 becomes 2) moves back two days. Time of day is kept.
        weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));
        int daydiff = (-1) * weeknow;
        return datetime.AddDays(daydiff);
   }

    public static DateTime getWeekLastDaySun(DateTime datetime)
    {
        int weeknow = Convert.ToInt32(datetime.DayOfWeek);
        // Sunday counts as 7, so a Sunday stays put and a Friday (5) moves forward two days.
        weeknow = (weeknow == 0 ? 7 : weeknow);
        int daydiff =( 7 ) -weeknow;
        return datetime.AddDays(daydiff);
    }


    public static void InitYear(DropDownList ddl_year)
    {
        int yy = DateTime.Now.Year;
        // For current year Y the items run from Y-5 through Y+2, eight in all.
        for(int i= yy-5; i<=yy+2;i++)
        {
            ddl_year.Items.Add(i.ToString());
        }
    }
    public static void InitMonth(ListControl ddl_month)
    {
        for (int i = 1; i <=12 ; i++)
        {
            ddl_month.Items.Add(i.ToString());
        }
    }

 public static void InitMonth2(ListControl ddl_month)
    {
     
        for (int i = 1; i <= 12; i++)
        {
            ListItem  it = new ListItem();
            // Single-digit months get a leading zero in the text only: the item "03 月" has value
            // "3".
            if (i<=9)
            {
             it= new ListItem ( "0"+ i.ToString() +" 月",   i.ToString()) ;
            }
            else
            {
              it= new ListItem ( i.ToString()+" 月", i.ToString());
            }
            ddl_month.Items.Add(it);
        }
    }

}
