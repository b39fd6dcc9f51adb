/*
 * Shows a member list bound through SqlDataSource1. Every select sets the @cuid parameter to the
 * signed-in user's id, so the query runs for whoever is logged in.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Worklog.DAL;
using Worklog.BLL;
using System.Data.SqlClient;

namespace Worklog.worklog
{
    public class Kpi_User : System.Web.UI.Page
    {

        #region 变量定义        
        protected UserControls.kpi kpi1;
        protected System.Web.UI.WebControls.ListView lv_member;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // The id is read on each select, not cached on the page.
            e.Command.Parameters["@cuid"].Value = UserHelper.GetUserId;
        }
    }
}
