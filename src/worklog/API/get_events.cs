/*
 * Returns the inherited uid's outlook_list entries that start in the month of the month parameter.
 * The result is JSON rows of id, name and a yyyy-mm-dd date, oldest first.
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
    //移动端 日历获取数据
    public class Get_Events : ApiBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string month = Request["month"];

            // Input longer than 12 characters is cut to its first 11, and DATEDIFF(mm, ...)=0 then
            // compares only the year and month of the parsed value.
            if (month.Length > 12)
                month = month.Substring(0, 11);

            string sql = " select id,  name, CONVERT(nvarchar(10),starttime,120) as date  from outlook_list  where  uid=" + uid.ToString() + " and  DATEDIFF(mm, starttime,@month)=0  order by starttime asc  ";

            SqlParameter[] ps = { new SqlParameter("@month", month) };

            DataSet ds = DBHelper.Instance.ExeDataSet(sql, ps);

            string json = JsonHelper.DateTableToJson(ds.Tables[0]);

            Response.Write(json);      
        }
    }
}
