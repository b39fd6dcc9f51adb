/*
 * Lets an administrator choose the roles of one user, identified by the id query value. On first
 * load the list picker is filled with every role and preselected from the user's
 * semicolon-separated role string, and the user's display name is shown. Saving passes the
 * picker's selection to UsersHelper.UpdateUserRoles.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Book.Admin
{
    public class Setright : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label lbl_username;
        protected Zalvatro.Controls.ListPicker ctlRoles;
        protected Button Button1;

        private int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Parsed on every request, postbacks included, so the save handler has the id. A
            // missing or non-numeric id throws.
            uid = int.Parse(Request.QueryString["id"]);
            if (!Page.IsPostBack)
            {
                // 角色
                this.ctlRoles.DataSource = UsersHelper.GetAllRoles().DefaultView;
                this.ctlRoles.DataField = "RoleName";
                this.ctlRoles.SelectedItems = UsersHelper.GetUserRolesString(uid).Split(';');

                this.ctlRoles.DataBind();

                // 获取用户的基本信息
                DataTable dtUserInfo = UsersHelper.GetUserInfoById(uid);
                if (dtUserInfo.Rows.Count > 0)
                {
                    DataRow drUserInfo = dtUserInfo.Rows[0];
                    this.lbl_username.Text = drUserInfo["displayname"].ToString();
                }
            }
        }

       

        protected void Button1_Click(object sender, EventArgs e)
        {
            UsersHelper.UpdateUserRoles(uid, ctlRoles.SelectedItems);
            Helper.Result(this, "操作成功");
        }
    }
}
