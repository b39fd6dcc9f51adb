/*
 * Builds a yearly statistics page for the current user, with a row of year buttons that picks the
 * year to show. Page_Load seeds the year on first load and lby_click replaces it when a button is
 * pressed. Both store the year in ViewState["year"], then call setCurrentYear to label and
 * highlight the buttons and GetData to read that entry. GetData runs one query for three monthly
 * totals, sends the rows to the browser as a script-assigned JSON array, and renders them as an
 * HTML table with a column per month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using System.Data;
using System.Data.SqlClient;

namespace Worklog.worklog
{
    public partial class Stat_Report : System.Web.UI.Page
    {
        /// <summary>
        /// Set on every request in Page_Load and concatenated into GetData's query filters.
        /// </summary>
        public int uid = 0;
        public string username = "";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // Runs on postbacks too, so the user control gets the id on every request.
            basicuserinfo1.uid = uid;
            if (!Page.IsPostBack)
            {
                int _year = System.DateTime.Today.Year;
                // Stored as an int here while lby_click stores a string; GetData calls ToString on
                // it, so either form works.
                ViewState["year"] = _year;
                setCurrentYear(_year,true);
                GetData();
            }
        }

        public void setCurrentYear(int year,bool init)
        { 
             foreach(WebControl wc in this.ph_year.Controls)
             {
                 if (wc is LinkButton)
                 { 
                      LinkButton lb = (LinkButton) wc;
                      if (init)
                      {
                          // On first load each button's text becomes the year plus its
                          // CommandArgument offset, so an offset of -1 labels it with the year
                          // before Y. When init is false, texts set earlier are kept through view
                          // state.
                          lb.Text = (year + int.Parse( lb.CommandArgument )).ToString();
                      }
                      // Compares text, so only the button whose label equals the year turns green
                      // and every other button is reset.
                      if (lb.Text == year.ToString())
                      {
                          lb.CssClass = "btn btn-flat   bg-green";
                      }
                      else { lb.CssClass = "btn btn-flat "; }
                 }
             }
        }

        protected void lby_click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            ViewState["year"] = lb.Text;
            // Passes false so button labels keep their years and only the highlight moves.
            setCurrentYear(int.Parse(lb.Text),false);
            GetData();
        }


        public void GetData()
        { 
              // The range starts on the first of January of the chosen year and stops before the
              // first of January of the next, so year Y runs from Y-1-1 up to (Y+1)-01-01
              // exclusive.
              string _start= ViewState["year"].ToString() +"-1-1";
              DateTime _start_dateTime = DateTime.Parse(_start);
              _start_dateTime = _start_dateTime.AddYears(1);

              string _end = _start_dateTime.ToString("yyyy-MM-dd");

              // Unions three grouped selects: row count and sum of during from
              // worklog_project_log, and sum of point2 from worklog_kpi. CONVERT style 1 yields
              // mm/dd/yy, and varchar(2) keeps only the two-digit month as name. The third
              // select's label column takes the name group from the first select.
              string sql = " select   CONVERT(varchar(2), entrydate , 1) as name, COUNT(*) value ,'日志数量' as [group]  from   worklog_project_log where uid=" + uid +
                  " and entrydate>='" + _start + "' and entrydate<'"+ _end +"' " +
                   @" group by  CONVERT(varchar(2), entrydate , 1)   union all  " +
                  @" select   CONVERT(varchar(2), entrydate , 1) as name, Sum(during) value ,'日志时长' as [group]  from   worklog_project_log where uid=" + uid +
                  " and entrydate>='" + _start + "' and entrydate<'" + _end + "' " +
                   @" group by  CONVERT(varchar(2), entrydate , 1)    union all " +
@"  select  CONVERT(varchar(2), khdate , 1) as name, SUM(point2) as value,'考核分数' from  worklog_kpi where khuid="+uid+" and khdate>='"
+_start+"' and khdate<'"+_end+"' group by CONVERT(varchar(2), khdate , 1)   order by [group] , name";

              DataTable tbl1 = DBHelper.Instance.ExeDataSet(sql).Tables[0];

              List<object> list = new List<object>();

              foreach (DataRow row in tbl1.Rows)
              {
                  // Each row's value is exposed as y, so the client array holds name, y and group
                  // per row.
                  var tmp = new {
                      name= row["name"],y=row["value"],group=row["group"]
                  };
                  list.Add(tmp); 
              }

              JavaScriptSerializer serializer = new JavaScriptSerializer();
              
              // Writes a script that assigns the serialized rows to a global named data.
              this.lbl_data.Text = "<script>data="+serializer.Serialize(list)+"</script>";
              //////加载月份=============
              string _table = "<table class='table table-bordered'><tr><th></th>";

              // Twelve month columns follow one empty corner header cell.
              for (int i = 1; i < 13; i++)
              {
                  _table = _table + "<th>" + i + "月 </th>";             
              }
              _table = _table + @"</tr>";

              DataView dv = new DataView();
              
              string _value="--";

              ////第一项，日志数量
                     _table = _table + "<tr>";
                     // Index 0 writes the row header and indexes 1 to 12 are the months.
                     for (int i = 0; i < 13; i++)
                     {
                         if (i == 0)
                         {
                             _table = _table + "<th>日志数量(个)</th>";
                             continue;
                         }
                         // Reset for each month, so a month with no matching row shows "--".
                         _value = "--";
                         dv = new DataView(tbl1);
                         dv.RowFilter = "name=" + i + " and group='日志数量' ";
                         if (dv.Count > 0)
                         {
                             // Only this count row strips ".00" from the text.
                             _value = dv[0]["value"].ToString().Replace(".00","");
                         }
                          _table = _table + "<td>" + _value +"</td>" ;
                     }
                     _table = _table + "</tr>";
              ////第二项，日志时长

                     _table = _table + "<tr>";
                     _value = "--";
                     for (int i = 0; i < 13; i++)
                     {
                         if (i == 0)
                         {
                             _table = _table + "<th>日志时长（小时）</th>";
                             continue;
                         }
                         _value = "--";
                         dv = new DataView(tbl1);
                         dv.RowFilter = "name=" + i + " and group='日志时长' ";
                         if (dv.Count > 0)
                         {
                             _value = dv[0]["value"].ToString();
                         }
                         _table = _table + "<td>" + _value + "</td>";
                     }
                     _table = _table + "</tr>";
              ///////////考核分数value
                     _table = _table + "<tr>";
                     _value = "--";
                     for (int i = 0; i < 13; i++)
                     {
                         if (i == 0)
                         {
                             _table = _table + "<th>考评分数</th>";
                             continue;
                         }
                         _value = "--";
                         dv = new DataView(tbl1);
                         dv.RowFilter = "name=" + i + " and group='考核分数' ";
                         if (dv.Count > 0)
                         {
                             _value = dv[0]["value"].ToString();
                         }
                         _table = _table + "<td>" + _value + "</td>";
                     }
                     _table = _table + "</tr>";
              ///////////
              _table = _table + "<tr><td colspan=20></td></tr></table>";
             this.lbl_month.Text = _table;
        }


    }
}
