/*
 * Page whose only server logic reads the uid query value into the public uid field, so the page's
 * markup can use it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Worklog.Admin
{
    public class DenyUser : System.Web.UI.Page
    {
        #region Web 窗体设计器生成的代码
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        public int uid = 0;
        protected System.Web.UI.WebControls.CheckBox cb_defaultpub;

        #endregion
        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // int.Parse throws on a missing or non-numeric value, so the page needs a numeric uid
            // in its query string.
            this.uid = int.Parse(Request.QueryString["uid"]);
        }
        #endregion




    }
}
