/*
 * Lists users in a grid with a department filter and a page size picker, and applies bulk actions
 * to ticked rows. Page_Load sets the grid's page size from the picker on every request and fills
 * the department list once. Both buttons walk the grid's current rows and read each row's check
 * box and uid label. They build one SQL batch of deletes or updates for the ticked rows, send it
 * in a single ExeNonquery call and rebind the grid.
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
using System.Data.SqlClient;

namespace Book.Admin
{
    public class Userlists : System.Web.UI.Page
    {
        protected TextBox txtsearchname;
        protected DropDownList ddl_dept;
        protected DropDownList ddl_pagesize;
        protected Button Button1;
        protected Button btn_del;
        protected Button btn_update;
        protected GridView GridView1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs before the postback check so that a changed page size applies on the same
            // request.
            GridView1.PageSize = int.Parse(ddl_pagesize.SelectedItem.Value);

            if (!Page.IsPostBack)
            {

                //load dept data
                DataSet ds =DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");

                ddl_dept.DataSource = ds;
                ddl_dept.DataTextField = "catname";
                ddl_dept.DataValueField = "catname";
                ddl_dept.DataBind();
            
            }

        }


        protected void btn_del_Click(object sender, EventArgs e)
        {

            String sql = "";

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {

                GridViewRow gvr = GridView1.Rows[i];
                CheckBox cbk = (CheckBox)gvr.FindControl("CheckBox1");
                Label lbl_uid = (Label)gvr.FindControl("Label1");


                if (cbk.Checked) {

                    string s_uid = lbl_uid.Text;

                    // The uid comes from the Label1 text in the row template. Three ticked rows
                    // give three delete statements joined by semicolons in one batch.
                    sql = sql + " delete from users_users   where uid="+s_uid+" ; "  ;
                
                }

            }

            // When no row is ticked, nothing runs and no message is shown.
            if (sql != "")
            {

                DBHelper.Instance.ExeNonquery(sql);
                GridView1.DataBind();


                Helper.Result(this, "操作成功");
            }




        }


        protected void btn_update_Click(object sender, EventArgs e)
        {

            String sql = "";

            for (int i = 0; i < GridView1.Rows.Count; i++)
            {

                GridViewRow gvr = GridView1.Rows[i];
                CheckBox cbk = (CheckBox)gvr.FindControl("CheckBox1");
                Label lbl_uid = (Label)gvr.FindControl("Label1");


                if (cbk.Checked)
                {

                    string s_uid = lbl_uid.Text;
                    // Cells 4 to 7 must each hold the editable TextBox at Controls[1], as laid out
                    // by the grid template. Changing the column order or the template breaks these
                    // casts.
                    string s_telphone = ((TextBox)gvr.Cells[4].Controls[1]).Text.Replace("'", "''");
                    string s_dept = ((TextBox)gvr.Cells[5].Controls[1]).Text.Replace("'", "''");
                    string s_email = ((TextBox)gvr.Cells[6].Controls[1]).Text.Replace("'", "''");
                    string s_staffcode = ((TextBox)gvr.Cells[7].Controls[1]).Text.Replace("'", "''");


                    // Only tel, department, email and staff code are written; all other columns
                    // keep their values.
                    sql = sql + " update users_users set tel='"
                        + s_telphone + "' , Department='"
                        + s_dept + "' , email='"
                        + s_email + "', staffcode='"
                        + s_staffcode + "' where uid=" + s_uid + " ; ";

                }

            }

            if (sql != "")
            {

                DBHelper.Instance.ExeNonquery(sql);
                GridView1.DataBind();


                Helper.Result(this, "操作成功");
            }

             
        }  
  
    }
}
