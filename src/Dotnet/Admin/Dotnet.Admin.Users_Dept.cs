/*
 * Admin page for the users_dept table. It adds a department with an order number, deletes the
 * ticked departments, and saves the order numbers edited in the grid. Every postback removes the
 * deptstring and dept cache entries. Each data change is followed by a redirect to the same URL,
 * which reloads the grid and keeps a browser refresh from posting again.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Data.SqlClient;

namespace Dotnet.Admin
{
    public class Users_Dept : AdmBase
    {
        #region 设计器生成代码

        protected System.Web.UI.WebControls.LinkButton lb_delete;
        protected System.Web.UI.WebControls.LinkButton lb_update_order;
        private string sql = "";
        protected System.Web.UI.WebControls.TextBox txt_catname;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.TextBox txt_orderid;
        protected System.Web.UI.WebControls.Button btn_add;

        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        #endregion

        #region 初始化
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (Page.IsPostBack)
            {
                // Page_Load fires before control events, so the cache is already cleared when any
                // click handler changes the table.
                Cache.Remove("deptstring");
                Cache.Remove("dept");
            }

        }
        #endregion
        #region 增加
        protected void btn_add_Click(object sender, System.EventArgs e)
        {


            // The N prefix sends the department name as Unicode text.
            this.sql = " insert into users_dept (catname,orderid) values(N'" + this.txt_catname.Text.Replace("'", "''") + @"'," + (int.TryParse(this.txt_orderid.Text, out int orderid) ? orderid : 0) + ") ";//顺序为空或非数字时取0
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(Request.Url.PathAndQuery);



        }
        #endregion

        #region 删除

        protected void lb_delete_Click(object sender, System.EventArgs e)
        {

            string ids = Request["hf_ids"];
            int n;
            // Keeps only the comma-separated parts that parse as integers, so " 3, x,5" becomes
            // "3,5"; a missing hf_ids field gives an empty string.
            ids = string.Join(",", (ids ?? "").Split(',').Select(s => s.Trim()).Where(s => int.TryParse(s, out n)).ToArray());

            sql = " delete from users_dept where id in (" + ids + ")";
            if (ids != "")//未选中部门时不删除
                DBHelper.Instance.ExeNonquery(sql);

            Response.Redirect(Request.Url.PathAndQuery);




        }

        #endregion

        protected void lb_update_order_Click(object sender, System.EventArgs e)
        {

            sql = "";
            string id = "";
            string orderid = "";

            foreach (GridViewRow row in GridView1.Rows)
            {



                id = (row.FindControl("hf_id") as HiddenField).Value;
                orderid = (row.FindControl("txt_orderid") as TextBox).Text;

                // Builds one batch with an update statement for each grid row and runs it in a
                // single call. A hidden id that does not parse throws before anything is run, and
                // a blank or non-numeric order becomes 0.
                sql += @" update users_dept set orderid=" + (int.TryParse(orderid, out int order) ? order : 0) + @" where id=" + int.Parse(id) + @"; ";

            }

            
            // With no grid rows the batch stays empty, and nothing is run or redirected.
            if (sql != "")
            {
                    DBHelper.Instance.ExeNonquery(sql);

                   Response.Redirect(Request.Url.PathAndQuery);
            }
        }
    }
}
