/*
 * Lists users by department when the t query value is dept, and by role otherwise. On first load,
 * Page_Load fills the left list box and preselects the item named by the name query value. On
 * every request it sets the SqlDataSource command from the current selection, and the selection
 * handler sets the same command again. The Selected event shows the row count that the data source
 * reports.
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

    /// <summary>
    /// 按角色查询人员
    /// </summary>
    public partial class Users_Query : System.Web.UI.Page
    {
        string sql = "";
        string t = "";
        string key = "";
        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both values are read on every request, but key is used only on first load, to
            // preselect an item.
            t = Request.QueryString["t"];
            key = Server.UrlDecode(Request.QueryString["name"]);
            if (!this.Page.IsPostBack)
            {
                InitListBox();

                try
                {
                    // Selects the first item whose value equals key. With no match nothing is
                    // selected, SelectedValue is empty, and the grid query filters on an empty
                    // name.
                    int i = 0;
                    foreach (ListItem li in lb_lists.Items)
                    {
                        if (li.Value == key)
                        {
                            lb_lists.SelectedIndex = i;
                            break;
                        }
                        i++;
                    }
                }
                catch { }

            }
            // The command is set on every request, postbacks included, from whichever item is
            // selected at that point.
            if (Request.QueryString["t"] == "dept")
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users] where department='" + SqlSafe.Text(lb_lists.SelectedValue) + "' ";

            }
            else
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users]  where uid in ( select uid from users_usersinroles where rolename='" + SqlSafe.Text(lb_lists.SelectedValue) + "' ) ";

            }


        }
        /// <summary>
        /// 初始化角色，或者部门的左侧菜单
        /// </summary>
        public void InitListBox()
        {
            if (Request.QueryString["t"] == "dept")
            {
                // Both queries alias their column as name, so the list binds the same field in
                // either mode.
                sql = @" select catname as name from users_dept order by orderid asc, name asc  ";
            }
            else
            {
                sql = @" select rolename  as name from users_roles order by  rolename asc  ";
            }

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lb_lists.DataSource = ds;

            lb_lists.DataTextField = "name";
            lb_lists.DataValueField = "name";
            lb_lists.DataBind();

        }

        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView1.DataSource = null;
            if (Request.QueryString["t"] == "dept")
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users] where department='" + SqlSafe.Text(lb_lists.SelectedValue) + "' ";

            }
            else
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users]  where uid in ( select uid from users_usersinroles where rolename='" + SqlSafe.Text(lb_lists.SelectedValue) + "' ) ";

            }
        }

        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            // The count that the data source reports for its select is shown as the number of
            // matching users.
            lt_number.Text = e.AffectedRows.ToString();
        }
    }
}
