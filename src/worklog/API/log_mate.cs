/*
 * Returns a month of work-log rows for the users listed by ProjectHelper.GetMyMateDeptAndUsers.
 * Json.NET serializes the rows with description, yyyy-mm-dd date, uid and username, oldest first.
 */
using DNHelper;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Worklog.API
{
   //工作汇报 我的伙伴的工作日志
    public class Log_Mate : ApiBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            DataSet ds1 = BLL.ProjectHelper.GetMyMateDeptAndUsers(uid);

            // The list starts with -1 and ends with -2, so the IN clause stays valid when no mates
            // are found ("-1,-2"); uids 5 and 8 give "-1,5,8,-2".
            string idsnow = "-1";

            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                idsnow = idsnow + "," + dr["uid"].ToString();
            }

            idsnow += ",-2";

            string month = Request["month"];

            // A value longer than 9 characters is cut to 7, so yyyy-MM-dd becomes yyyy-MM.
            // Appending -01 below makes it the first day of that month.
            if (month.Length > 9)
                month = month.Substring(0, 7);

            string sql = " select  description, CONVERT(nvarchar(10),entrydate,120) as date ,uid, username  from worklog_project_log  where  uid in (" + idsnow + ") and  DATEDIFF(mm, entrydate,@month)=0  order by entrydate asc  ";

            SqlParameter[] ps = { new SqlParameter("@month", month + "-01") };

            DataSet ds = DBHelper.Instance.ExeDataSet(sql, ps);

            Response.Write(Newtonsoft.Json.JsonConvert.SerializeObject(ds.Tables[0]));
        }
    }
}
