namespace Vote.Admin
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// 部门管理
    /// </summary>
    public partial class Users_Dept : System.Web.UI.Page
    {
        string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // SqlSafe.IdList drops anything that is not an integer, so an empty or non-numeric
            // order box leaves "values(N'x',)" and the insert fails in SQL.
            sql = "  insert into users_dept (catname,orderid) values(N'" + SqlSafe.Text(this.txt_catname.Text) + "'," + SqlSafe.IdList(this.txt_orderid.Text) + ") ";
            DBHelper.Instance.ExeNonquery(sql);

            // Redirecting to the same URL reloads the grid and stops a browser refresh from
            // posting the insert again.
            Response.Redirect(this.Request.Url.PathAndQuery);
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lb_delete_Click(object sender, EventArgs e)
        {

            string uids = Request["hf_ids"];
            // IdList keeps only integers, so "3,x,5" becomes "3,5"; if no id survives, the
            // statement reads "in ()" and SQL Server rejects it.
            sql = " delete from users_dept where id in (" + SqlSafe.IdList(uids) + ")";
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(this.Request.Url.PathAndQuery);
        }
        //更新顺序
        protected void lb_update_order_Click(object sender, EventArgs e)
        {
            sql = "";
            string uid = "";
            string orderid = "";
            foreach (GridViewRow row in GridView1.Rows)
            {
                uid = (row.FindControl("hf_id") as HiddenField).Value;
                orderid = (row.FindControl("txt_orderid") as TextBox).Text;
                // Every row adds one update to a single batch, so all order changes go to the
                // database in one round trip.
                sql += " update users_dept set orderid=" + SqlSafe.IdList(orderid) + " where id=" + SqlSafe.IdList(uid) + "; ";
            }
            // An empty grid builds no statements, and the database call is skipped.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
                Helper.ResultRefresh(this,"更新成功");
            }

        }
    }
}
