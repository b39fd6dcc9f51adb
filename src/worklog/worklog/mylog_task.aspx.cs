/*
 * Page with a search box and a grid bound to SqlDataSource1. Its Selecting handler sets the @uid
 * parameter to the current user's id before each query.
 */
namespace Worklog.Worklog {
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Mylog_Task : System.Web.UI.Page {
    protected HtmlForm form1;
    protected TextBox txt_key;
    protected Button btn_search;
    protected GridView GridView1;
    protected SqlDataSource SqlDataSource1;

    protected void Page_Load(object sender, EventArgs e)
    {



    }
    protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {

        e.Command.Parameters["@uid"].Value = UserHelper.GetUserId; 
    }
}
}
