/*
 * Returns the inherited uid's own work-log entries for one month as Json.NET rows of description
 * and yyyy-mm-dd date, oldest first.
 */
using DNHelper;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Worklog.API
{
    /// <summary>
    /// 获取自己的工作日志
    /// </summary>
    public class Log_My : ApiBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string month = Request["month"];

            // A yyyy-MM-dd value is cut to yyyy-MM, and appending -01 gives the month's first day.
            // DATEDIFF(mm)=0 then matches any entry in that month.
            if (month.Length > 9)
                month = month.Substring(0, 7);

            string sql = " select  description, CONVERT(nvarchar(10),entrydate,120) as date  from worklog_project_log  where  uid=" + uid.ToString() + " and  DATEDIFF(mm, entrydate,@month)=0  order by entrydate asc  ";

            SqlParameter[] ps = { new SqlParameter("@month", month + "-01") };

            DataSet ds = DBHelper.Instance.ExeDataSet(sql, ps);

            Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ds.Tables[0]));   
        }
    }
}
