/*
 * Mobile page for adding calendar events on one day. The date comes from the query string, and on
 * first load the form is prefilled with that date and a default one-hour slot. After each insert
 * the repeater is rebound with the user's events for that day, ordered by start time.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;

using Worklog.BLL;

namespace Worklog.m
{
    public partial class addcal : System.Web.UI.Page
    {
      public int  uid = 0;
      public string date = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;

             date = Request.QueryString["date"];
             // Longer date strings are cut to their first 11 characters, so "2015/04/12 00:00:00"
             // becomes "2015/04/12 " with the time dropped.
             if (date.Length > 12)
             {
                 date = date.Substring(0, 11);
             }
            //2015/04/12 00:00:00


            if (!this.IsPostBack)
            {
                txt_date.Enabled = false;
                txt_date.Text = date;
                // "HH:30" keeps the current hour and fixes the minutes at 30, so at 09:47 the slot
                // runs from 09:30 to 10:30.
                txt_start.Text = DateTime.Now.ToString("HH:30");
                txt_end.Text = DateTime.Now.AddHours(1).ToString("HH:30");

                Bind();
            }
        }

        /// <summary>
        /// 绑定当日的日历
        /// </summary>
        
        public void Bind()
        {


            // DATEDIFF by DAY equal to 0 matches any start time on the same calendar day as @date,
            // whatever its time of day.
            string sql = " select id,starttime, name from outlook_list where uid="+uid.ToString()+" and DATEDIFF(DAY,starttime, @date)=0 order by starttime asc";

            SqlParameter[] parameters = {
                              new SqlParameter("@date", (object)date ?? DBNull.Value)
            };

            DataSet ds = DBHelper.Instance.ExeDataSet(sql, parameters);

            rpt_lists.DataSource = ds;
            rpt_lists.DataBind();
        }
        


        protected void btn_add_Click(object sender, EventArgs e)
        {

            // Start and end are parsed from the date text joined with each time text. The colour,
            // the "1" flag and the "event" type are the same for every entry made here.
            Logs.InsertLogData(txt_content.Text, DateTime.Parse(txt_date.Text + " " + txt_start.Text), DateTime.Parse(txt_date.Text + " " + txt_end.Text), uid, UserHelper.GetUserName, "#1E9FFF", "1", "event");
            Bind();


        }

    }
}
