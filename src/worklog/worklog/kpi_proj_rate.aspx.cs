/*
 * Lists projects in a grid fed by SqlDataSource2 and saves an edited rate for each project. The
 * selecting handler sets @uid to -1 for administrators and to the user's own id for everyone else.
 * The update button turns each valid row into one UPDATE statement and runs them all as one batch,
 * then shows a result message.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog.DAL;
using Worklog.BLL;
using System.Data.SqlClient;

namespace Worklog.worklog
{
    public class Kpi_Proj_Rate : System.Web.UI.Page
    {

        #region 变量定义        
        protected UserControls.kpi kpi1;
        protected System.Web.UI.WebControls.GridView gv_list;
        protected System.Web.UI.WebControls.Button lb_update;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource2;

        #endregion


        protected void Page_Load(object sender, EventArgs e)
        {


        }

        protected void SqlDataSource2_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            if (UserHelper.IsInRole("administrators"))
            {
                e.Command.Parameters["@uid"].Value = -1;
            }
            else
            {
                e.Command.Parameters["@uid"].Value = UserHelper.GetUserId.ToString();
            }
        }

        protected void lb_update_Click(object sender, EventArgs e)
        {
            string sql = "";
            string projid = "";
            string rate = "";
            foreach (GridViewRow dr in gv_list.Rows)
            {

                // The rate comes from the row's txt_rate box and the project id from the text of
                // the first cell.
                rate = ((System.Web.UI.WebControls.TextBox)dr.FindControl("txt_rate")).Text;
                projid = dr.Cells[0].Text;

                if (dr.RowType == DataControlRowType.DataRow)
                {
                    decimal rateValue;
                    int projidValue;
                    // A row is skipped without notice if its rate is not an invariant-culture
                    // number or its id is not an integer; "1.5" parses but "1,5" does not. Both
                    // values are written from the parsed numbers, so the SQL always uses a dot as
                    // the decimal mark.
                    if (decimal.TryParse(rate, NumberStyles.Float, CultureInfo.InvariantCulture, out rateValue) && int.TryParse(projid, out projidValue))
                    {
                        sql += " update worklog_projects set rate=" + rateValue.ToString(CultureInfo.InvariantCulture) + " where id=" + projidValue + " ; ";
                    }
                }

            }
            // If no row parsed, nothing is executed and no message is shown.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
                Helper.Result(this, "操作成功");

            }
        }
    }
}
