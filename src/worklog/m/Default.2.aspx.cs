using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Worklog.m
{
    public partial class Default : System.Web.UI.Page
    {
        int uid = 0;
        string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetLoginName;
            if (!(uid>0))
            {
                Response.Redirect("login.aspx");
            }
            if (!Page.IsPostBack)
            {
                string count = GetCount().ToString();
                if (count != "0")
                {
                    lt_c2.Text = "   <span class=mui-badge>"+count+"</span>";
                }
            }
        }


        public object GetCount()
        {
            string sql = "  select count(*) from worklog_msg where isread=0 and toid="+uid;
            int count =int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());
            return count;
        }
    }
}
