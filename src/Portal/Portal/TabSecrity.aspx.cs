/*
 * Manages the current user's flags in worklog_outlook_setting and a GridView fed by
 * SqlDataSource1. The hl_addright link opens Tabsecrityadd.aspx in a popup. On the first GET,
 * InitRight ensures a settings row exists, and the flags are then loaded into the checkboxes.
 * Every postback removes the portal_tabsecurity cache entry. Each checkbox change stores its flag
 * as 1 or 0 and redirects, so the page reloads as a fresh GET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TalriNo.Data;
using TalriNo.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Portal.Portal
{
    public partial class TabSecrity : System.Web.UI.Page
    {
        public string sectype = "";
        /// <summary>
        /// uid is the logged-in user's id, set on every request; the uid query value is only passed
        /// along in URLs and is never used in a query.
        /// </summary>
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (this.Page.IsPostBack)
            {
                Cache.Remove("portal_tabsecurity");
            }

            if (!Page.IsPostBack)
            {
                InitRight();
                string url = "Tabsecrityadd.aspx?uid="+ Request.QueryString["uid"];
                // The placeholder NavigateUrl is not followed because onclick returns false after
                // opening the popup.
                hl_addright.NavigateUrl = "###";
            hl_addright.Attributes.Add("onclick", "window.open('" + HttpUtility.JavaScriptStringEncode(url) + "','','width=500px,left=200px,top=100px,height=350px'); return false;");
             var  ds= DBHelper.Instance.ExeDataSet(" select * from worklog_outlook_setting where uid="+uid);
                //设置对个人和部门是否启用
                if (ds.Tables[0].Rows.Count>0)
                {
                    cb_defaultpub.Checked = ds.Tables[0].Rows[0]["defaultpub"].ToString() == "1" ? true : false;
                    cb_allowdept.Checked = ds.Tables[0].Rows[0]["allowdeptaccess"].ToString() == "1" ? true : false;
                }
                else
                {
                    // With no row, both boxes default to checked, matching the 1,1 values that
                    // InitRight inserts.
                    cb_defaultpub.Checked = true;
                    cb_allowdept.Checked = true;
                }
               
            }

        }

        protected void rbl_roletype_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        //设置公共部分是否启用
        protected void cb_defaultpub_CheckedChanged(object sender, EventArgs e)
        {
            string istobool = "0";
            if (cb_defaultpub.Checked)
            {
                istobool = "1";
            }
            else
            {
                istobool = "0";
            }
            DBHelper.Instance.ExeNonquery(" update worklog_outlook_setting set defaultpub=" + istobool + " where uid=" + uid);
            // The redirect keeps the same uid query value and reloads the checkboxes from the
            // stored row.
            Response.Redirect("TabSecrity.aspx?uid=" + Request.QueryString["uid"]);
        }
        //是否允许部门查看
        protected void cb_allowdept_CheckedChanged(object sender, EventArgs e)
        {
            string istobool = "0";
            if (cb_allowdept.Checked)
            {
                istobool = "1";
            }
            else
            {
                istobool = "0";
            }
            DBHelper.Instance.ExeNonquery(" update worklog_outlook_setting set allowdeptaccess=" + istobool + " where uid=" + uid);
            Response.Redirect("TabSecrity.aspx?uid=" + Request.QueryString["uid"]);
        }
        protected void SqlDataSource1_Deleted(object sender, SqlDataSourceStatusEventArgs e)
        {
            // After a delete, the redirect rebinds the grid from a fresh GET.
            Response.Redirect("TabSecrity.aspx?uid=" + Request.QueryString["uid"]);
        }
        //生成权限记录
        public void InitRight()
        {
            // The insert runs only when the user has no row, so an existing row keeps its flags.
            string sql = @"
if(not exists( select  * from worklog_outlook_setting where uid=@uid))
begin
insert into worklog_outlook_setting (defaultpub,allowdeptaccess,uid) values (1,1,@uid)
end
";
            SqlParameter[] parms = new SqlParameter[]
               {   
                   new SqlParameter("@uid",uid)
               };
            DBHelper.Instance.ExeNonquery(sql, parms);
        }
    }
}
