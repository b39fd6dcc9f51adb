/*
 * Maintains the current user's top-level plan categories, which are rows with parentid 0 in
 * worklog_plancat. Adding one inserts it, clears the box and rebinds the grid. The order button
 * writes every grid row's order back in one batched update. SqlDataSource1 gets @uid from uid,
 * which Page_Load sets before any event handler runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
 

namespace worklog.worklog
{
    public partial class Plan_Category : System.Web.UI.Page
    {
        public string sql="";
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
         
            uid = UserHelper.GetUserId;
        }

        protected void addBigCat_Click(object sender, EventArgs e)
        {
            sql = " insert into worklog_plancat(catname,parentid,uid) values(@catname,0," + uid.ToString() + ") ";
            var parms = new SqlParameter[] 
            { 
                new SqlParameter("@catname", txt_catname.Text)
            };
            DBHelper.Instance.ExeNonquery(sql, parms);
            txt_catname.Text = "";
            GridView1.DataBind();
        }



        protected void btnUpdateBigCatOrder_Click(object sender, EventArgs e)
        {
            string sql="";
            var parms = new List<SqlParameter>();
            int index = 0;
            foreach (GridViewRow gr in GridView1.Rows)
            {
                // Each row gets its own parameter pair, so three rows use @order0 to @order2 and
                // @id0 to @id2. The id is read from the second cell's text and the order from the
                // projOrderId box in the fifth cell.
                sql += " update worklog_plancat set orderid=@order" + index + " where id=@id" + index + "  ";
                parms.Add(new SqlParameter("@order" + index, ((TextBox)gr.Cells[4].FindControl("projOrderId")).Text));
                parms.Add(new SqlParameter("@id" + index, gr.Cells[1].Text));
                index++;
            }
            DBHelper.Instance.ExeNonquery(sql, parms.ToArray());
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = uid;
        }
    }
}
