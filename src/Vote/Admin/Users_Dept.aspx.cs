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
            // An empty or non-numeric order box is taken as 0, the column's default, so the
            // department is still added.
            sql = "  insert into users_dept (catname,orderid) values(N'" + SqlSafe.Text(this.txt_catname.Text) + "'," + (int.TryParse(this.txt_orderid.Text, out int orderid) ? orderid : 0) + ") ";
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

            string ids = Request["hf_ids"];
            // IdList keeps only integers, so "3,x,5" becomes "3,5"; if no id survives, the
            // statement is not run.
            sql = " delete from users_dept where id in (" + SqlSafe.IdList(ids) + ")";
            if (SqlSafe.IdList(ids) != "")
                DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(this.Request.Url.PathAndQuery);
        }
        //更新顺序
        protected void lb_update_order_Click(object sender, EventArgs e)
        {
            sql = "";
            string id = "";
            string orderid = "";
            foreach (GridViewRow row in GridView1.Rows)
            {
                id = (row.FindControl("hf_id") as HiddenField).Value;
                orderid = (row.FindControl("txt_orderid") as TextBox).Text;
                // Every row adds one update to a single batch, so all order changes go to the
                // database in one round trip.
                sql += " update users_dept set orderid=" + (int.TryParse(orderid, out int order) ? order : 0) + " where id=" + SqlSafe.IdList(id) + "; ";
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
