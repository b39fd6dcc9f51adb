namespace worklog.worklog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data.SqlClient;
    using DNHelp.common;
    using DNHelp.sqldal;

 

    public partial class Plan_Category : System.Web.UI.Page
    {
       

        public string sql = "";
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
        }

        protected void addBigCat_Click(object sender, EventArgs e)
        {

            sql = " insert into worklog_plancat(catname,parentid,uid) values(@catname,0," + uid + ") ";

            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@catname", txt_catname.Text) });

            txt_catname.Text = "";

            GridView1.DataBind();

        }

        protected void btnUpdateBigCatOrder_Click(object sender, EventArgs e)
        {
            string sql = "";
            List<SqlParameter> para = new List<SqlParameter>();
            int i = 0;

            foreach (GridViewRow row in this.GridView1.Rows)
            {
                    sql += " update worklog_plancat set orderid=@orderid" + i + " where id=@id" + i + "  ";
                    para.Add(new SqlParameter("@orderid" + i, ((TextBox)row.Cells[4].FindControl("projOrderId")).Text));
                    para.Add(new SqlParameter("@id" + i, row.Cells[1].Text));
                    i++;
            }

            DBHelper.Instance.ExeNonquery(sql, para.ToArray());
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = uid;
        }
    }
}
