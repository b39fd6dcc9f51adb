/*
 * Comment dialog shown inside a layer iframe. Saving writes the chosen stamp value as point for
 * one task and user pair in worklog_assignme_tasks, then calls the parent page's setcomm and
 * closes the layer.
 */
namespace Worklog.worklog {
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public class ajax_comm_task : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected DropDownList stamp;
    protected TextBox txt_comm;
    protected Button btnsubmit;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btnsubmit_Click(object sender, EventArgs e)
    {
        string uid = Request.QueryString["uid"];
        string  point = this.stamp.SelectedItem.Value;
         
        string sql = "  update worklog_assignme_tasks set point=@point where tid=@tid and uid=@uid";

        // A missing tid or uid is sent as DBNull. Under default null comparison rules, the update
        // then matches no rows.
        SqlParameter[] ps = new SqlParameter[] {
                new SqlParameter("@point", point),
                  new SqlParameter("@tid", (object)Request.QueryString["tid"] ?? DBNull.Value),
                    new SqlParameter("@uid", (object)uid ?? DBNull.Value),
           };

        DBHelper.Instance.ExeNonquery(sql, ps);

        // int.Parse throws here if uid is missing, after the update has already run. point is
        // inserted into the script unquoted, just as the dropdown's item value gives it.
        this.Page.RegisterClientScriptBlock("close", "<script> parent.setcomm(" + int.Parse(uid) +"," + point + ");  var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index); </script>");


    }
}
}
