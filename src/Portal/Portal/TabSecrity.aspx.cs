using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DotNet.Model;
using portalhelper = Portal.DAO.PortalhomeHelper;

namespace Portal.Portal
{
    public partial class TabSecrity : System.Web.UI.Page
    {
        public int uid = 0;
        public string sectype = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (Page.IsPostBack)
            {
                Cache.Remove("portal_tabsecurity");
            }
            if (!Page.IsPostBack)
            {
                InitRight();
                string url = "Tabsecrityadd.aspx?uid=" + Request.QueryString["uid"];
                hl_addright.NavigateUrl = "###";
                hl_addright.Attributes.Add("onclick", "window.open('" + url + "','','width=500px,left=200px,top=100px,height=350px'); return false;");
                DataSet ds = DBHelper.Instance.ExeDataSet(" select * from worklog_outlook_setting where uid=" + uid.ToString());
                if (ds.Tables[0].Rows.Count > 0)
                {
                    cb_defaultpub.Checked = ds.Tables[0].Rows[0]["defaultpub"].ToString() == "1" ? true : false;
                    cb_allowdept.Checked = ds.Tables[0].Rows[0]["allowdeptaccess"].ToString() == "1" ? true : false;
                }
                else
                {
                    cb_defaultpub.Checked =cb_allowdept.Checked= true;
                 
                }
            }
        }


        protected void rbl_roletype_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        protected void cb_defaultpub_CheckedChanged(object sender, EventArgs e)
        {
            string status = "0";

            if (cb_defaultpub.Checked)
            {
                status = "1";
            }
            DBHelper.Instance.ExeNonquery(" update worklog_outlook_setting set defaultpub=" + status + " where uid=" + uid.ToString());

            Response.Redirect("TabSecrity.aspx?uid=" + Request.QueryString["uid"]);
        }

        protected void cb_allowdept_CheckedChanged(object sender, EventArgs e)
        {
            string status = "0";
            
            if (cb_allowdept.Checked)
            {
                status = "1";
            }
            DBHelper.Instance.ExeNonquery(" update worklog_outlook_setting set allowdeptaccess=" + status + " where uid=" + uid.ToString());

            Response.Redirect("TabSecrity.aspx?uid=" + Request.QueryString["uid"]);
        }

        protected void SqlDataSource1_Deleted(object sender, SqlDataSourceStatusEventArgs e)
        {
            Response.Redirect("TabSecrity.aspx?uid=" + Request.QueryString["uid"]);
        }

        public void InitRight()
        { 
			string sql = @"
if(not exists( select  * from worklog_outlook_setting where uid=@uid))
begin
insert into worklog_outlook_setting (defaultpub,allowdeptaccess,uid) values (1,1,@uid)
end
";
var parms = new SqlParameter[] 
               { 
                new SqlParameter("@uid", uid)};
            DBHelper.Instance.ExeNonquery(sql, parms);
        }
    }
}
