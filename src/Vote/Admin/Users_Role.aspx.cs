/*
 * Adds and deletes rows in users_roles. Each handler runs one statement and then redirects to the
 * same URL, so the page reloads with a fresh GET and the role grid shows the change.
 */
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
    /// 角色管理
    /// </summary>
    public partial class Users_Role : System.Web.UI.Page
    {
        string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void lb_delete_Click(object sender, EventArgs e)
        {

            string ids = Request["hf_ids"];
            // The ids come from a hidden field filled on the client; IdList keeps only integers,
            // so "2,b" becomes "2".
            sql = " delete from users_roles where id in (" + SqlSafe.IdList(ids) + ")";
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(this.Request.Url.PathAndQuery);
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            sql = " insert into users_roles (rolename) values(N'" + SqlSafe.Text(this.txt_catname.Text) + "') ";
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(this.Request.Url.PathAndQuery);
        }
    }
}
