/*
 * Admin page for browsing the database. It lists user tables in a ListBox, builds a top-200 query
 * when one is picked, and runs whatever SQL is in txt_sql into GridView1. Picking a table,
 * pressing execute and paging all end in Bind, which reads the query from the text box, so that
 * box is the state carried between requests. Nothing loads when VoteHelper.EnableWebMgrDatabase
 * returns false.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Globalization;

namespace Vote.Admin
{
    public class DB_Mgr : AdmBase
    {
        protected ListBox lb_lists;
        protected TextBox txt_sql;
        protected Button btn_exe;
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!VoteHelper.EnableWebMgrDatabase())
            {
                Helper.Result(this, "系统管理员禁用了文件在线管理，要启用，请将app_data/too.xml里的enableWebMgrDatabase设置为1");
                return;
            }

            if (!Page.IsPostBack)
            {

                GetTable();
            }

        }
        public void GetTable()
        {

            string str_tablename = "";  //用于得到查询出的表名，以便显示到列表中

            // A fixed en-US culture keeps title-casing the same whatever the server culture is;
            // for example, a table named votes is listed as Votes.
            CultureInfo cult = new CultureInfo("en-US", false); // or any other than is currently in use
            // sysobjects rows with type 'U' are user tables, so system tables are left out of the
            // list.
            SqlDataReader sr = DBHelper.Instance.ExeDataReader(" select name from sysobjects where type='U' ");
            while (sr.Read())
            {

                str_tablename = sr["name"].ToString();
                str_tablename = cult.TextInfo.ToTitleCase(str_tablename);
                lb_lists.Items.Add(new ListItem(str_tablename));   //将每个表记录到列表中

            }

            sr.Close();



        }

        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_sql.Text = " Select TOP 200 * from " + lb_lists.SelectedValue;
            Bind();

        }
        /// <summary>
        /// Any exception from the query or from binding is swallowed, so bad SQL leaves the grid
        /// unbound and shows no message.
        /// </summary>
        public void Bind()
        {
            string sql = txt_sql.Text;
            try
            {
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                GridView1.DataSource = ds;
                GridView1.DataBind();
            }
            catch
            {
            }
        }

        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Paging re-runs the current text of txt_sql, so a query that was edited but not
            // executed is the one that gets paged.
            GridView1.PageIndex = e.NewPageIndex;
            Bind();
        }

        protected void GridView1_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }




        protected void btn_exe_Click(object sender, EventArgs e)
        {
            Bind();
        }
    }


}
