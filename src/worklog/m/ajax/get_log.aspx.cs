/*
 * Returns the signed-in user's work-log entries for one month as JSON rows of description and
 * yyyy-mm-dd date, with the user id taken from UserHelper.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using DNHelper;

namespace Worklog.m.ajax
{
    public class get_log : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string month = Request["month"];

            // Input longer than 12 characters is cut to 11. SQL Server parses the value, and
            // DATEDIFF(mm)=0 keeps entries in the same year and month.
            if (month.Length > 12)
                month = month.Substring(0,11);

            string sql = " select  description, CONVERT(nvarchar(10),entrydate,120) as date  from worklog_project_log  where  uid=" + UserHelper.GetUserId.ToString() + " and  DATEDIFF(mm, entrydate,@month)=0  order by entrydate asc  ";

            SqlParameter[] ps = { new SqlParameter("@month", month) };

            DataSet ds = DBHelper.Instance.ExeDataSet(sql, ps);

            string json = JsonHelper.DateTableToJson(ds.Tables[0]);

            Response.Write(json);      
        }
    }
}
