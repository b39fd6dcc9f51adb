/*
 * Lists users by department, deletes users selected on the client, exports a filtered list to
 * Excel, and adds users in bulk from a grid of text boxes. Page_Load rebuilds the grid on every
 * request, before the click handlers run, so the boxes exist again and btn_addbatch_Click can read
 * their posted text. The bulk add first checks every row and then sends a single batch of guarded
 * inserts.
 */
namespace Vote.Admin
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;


    public partial class Users_Lists : System.Web.UI.Page
    {

        /// <summary>
        /// Holds the export query; it is rebuilt on each export click.
        /// </summary>
        public string _sql = "";

        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //批量添加，默认生成8行7列文本框
            GenerateTable(8, 7, Table1);
            // The department list is bound only once; on postback its items and selection come
            // back from view state.
            if (!this.Page.IsPostBack)
            {
                DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc, catname asc ");
                ddl_dept.DataSource = ds;
                ddl_dept.DataTextField = "catname";
                ddl_dept.DataValueField = "catname";
                ddl_dept.DataBind();
            }
        }

        /// <summary>
        /// 批量添加中动态生成文本框
        /// </summary>
        /// <param name="numrows"></param>
        /// <param name="numcells"></param>
        /// <param name="tb"></param>
        public void GenerateTable(int numrows, int numcells, System.Web.UI.HtmlControls.HtmlTable tb)
        {
            int count = 0;
            for (int i = 0; i < numrows; i++)
            {
                HtmlTableRow tr = new HtmlTableRow();
                count++;
                for (int j = 0; j < numcells; j++)
                {
                    HtmlTableCell td = new HtmlTableCell();

                    TextBox tb1 = new TextBox();
                    // Each box gets a CSS class from its column index, txt0 to txt6 for seven
                    // columns, so styling can target one column.
                    tb1.CssClass = "txt" + j;
                    td.Controls.Add(tb1);

                    tr.Cells.Add(td);
                }

                // Generated rows go after any rows already in the markup table, so with one header
                // row the first generated row is Rows[1].
                tb.Rows.Add(tr);
            }
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_del_Click(object sender, EventArgs e)
        {
            string strsql = "";
            string uids = Request["hf_ids"];
            // An empty hf_ids value skips the delete.
            if (uids == "")
            {     
            }
            else
            { 
                // IdList keeps only the integer ids; for example, "4,a,9" becomes "4,9".
                strsql += " delete from users_users   where uid in (" + SqlSafe.IdList(uids) + ")  ";


                if (strsql != "")
                {
                    DBHelper.Instance.ExeNonquery(strsql);
                    // Rebinding the grid shows the list without the deleted users.
                    GridView1.DataBind();
                    Helper.Result(this, "操作成功");
                }
              

            }


        }

        protected void btn_export_Click(object sender, EventArgs e)
        {
            // The where 1=1 clause lets each optional filter below begin with "and".
            _sql = " SELECT [uid], [username], [displayname], [Tel], [email], [StaffCode], [Office], [Department] FROM [users_users] where 1=1";

            if (txtsearchname.Text != "")
            {
                // username and displayname are joined before matching, so a term can hit either
                // field or span the point where they meet.
                _sql = _sql + "  and  username+displayname like N'%" + SqlSafe.Text(txtsearchname.Text) + "%' ";
            }
            // The department filter is added only when the selected value is not empty.
            if (ddl_dept.SelectedItem.Value != "")
            {
                _sql = _sql + " and department='" + SqlSafe.Text(ddl_dept.SelectedItem.Value) + "'";
            }

            _sql += "   ORDER BY [uid] DESC ";


            DataSet ds = DBHelper.Instance.ExeDataSet(_sql);
            if (ds != null)
            {

                Helper.ToExcelByDataTable(ds.Tables[0], HttpContext.Current.Response, "UserList");


            }
        }

        /// <summary>
        /// 批量添加用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btn_addbatch_Click(object sender, EventArgs e)
        {

            string username = "";
            string password = "";
            string displayname = "";
            string dept = "";
            string email = "";
            string tel = "";
            string staffcode = "";
            string sql = "";
            // Row 0 is the table's header row (登录名, 密码 ...), so the text boxes start at row 1.
            for (int i = 1; i < Table1.Rows.Count; i++)
            {
                // This first pass only validates. A row with just one of login name and password
                // stops the whole batch before anything is written; a row with both empty is
                // skipped.
                username = ((TextBox)Table1.Rows[i].Cells[0].Controls[0]).Text;
                password = ((TextBox)Table1.Rows[i].Cells[1].Controls[0]).Text;
                if (username + password != "")
                {
                    if (username == "" || password == "")
                    { Helper.Result(this, "登录名或者密码无法为空"); return; }
                }
            }

            // The second pass reads all seven cells, in this order: login name, password, display
            // name, department, email, phone and staff code.
            for (int i = 1; i < Table1.Rows.Count; i++)
            {
                username = ((TextBox)Table1.Rows[i].Cells[0].Controls[0]).Text;
                password = ((TextBox)Table1.Rows[i].Cells[1].Controls[0]).Text;
                displayname = ((TextBox)Table1.Rows[i].Cells[2].Controls[0]).Text;
                dept = ((TextBox)Table1.Rows[i].Cells[3].Controls[0]).Text;
                email = ((TextBox)Table1.Rows[i].Cells[4].Controls[0]).Text;
                tel = ((TextBox)Table1.Rows[i].Cells[5].Controls[0]).Text;
                staffcode = ((TextBox)Table1.Rows[i].Cells[6].Controls[0]).Text;
                if (username + password != "")
                {
                    // The password is stored as Helper.Encrypt returns it, not as typed.
                    password = Helper.Encrypt(password);

                    // Each row adds an if-not-exists block, so a login name already in users_users
                    // is skipped without failing the batch. If a name appears twice in the grid,
                    // only its first row is inserted. New users get the default avatar path and
                    // the current time for both dates.
                    sql += @" if(not exists(select * from users_users where username='" + SqlSafe.Text(username) + @"' ))
                               begin " +
                               " insert into users_users(username,password,displayname,tel,email,Department, staffcode, avtor,createdate,lastlogin)" +
                               " values(N'" + SqlSafe.Text(username) + @"','" + SqlSafe.Text(password) + @"','" + SqlSafe.Text(displayname) + @"','" + SqlSafe.Text(tel) + @"','" + SqlSafe.Text(email) + @"', '" + SqlSafe.Text(dept) + @"', '" + SqlSafe.Text(staffcode) + @"','images/avtor.jpg', getdate(), getdate()); " +
                               " end  ";

                }
            }
            // sql stays empty when every row is blank; then nothing runs and no message is shown.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
                Helper.Result(this, "操作成功", "Users_Lists.aspx");
            }

        }
    }
}
