using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.Util;
namespace Worklog.m.ajax
{
    public partial class get_log : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string month = Request["month"];
            if (month.Length > 12)
            {
                month = month.Substring(0, 11);
            }
            string sql = " select  description, CONVERT(nvarchar(10),entrydate,120) as date  from worklog_project_log  where  uid=" + UserHelper.GetUserId + " and  DATEDIFF(mm, entrydate,@month)=0  order by entrydate asc  ";
            SqlParameter[] parm = { new SqlParameter("@month", month) };
            DataSet ds = DBHelper.Instance.ExeDataSet(sql, parm);
            string json = JsonHelper.DateTableToJson(ds.Tables[0]);
            Response.Write(json);


        }
    }
}
