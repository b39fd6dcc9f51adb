/*
 * Edits one user, or adds a new one when no id is given in the query string. Page_Load parses id
 * into the uid field on every request, so the update and delete handlers act on that user when
 * they run on postback. On first load, Page_Load switches which buttons are visible and fills the
 * form from UsersHelper.GetUserInfoById. Add creates the user through UsersHelper.AddUser, and
 * delete removes the user and returns to the list page.
 */
namespace Vote.Admin
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// 用户资料编辑
    /// </summary>
    public partial class Users_EditUser : System.Web.UI.Page
    {

        /// <summary>
        /// Zero means add mode; a positive value is the user being edited.
        /// </summary>
        public int uid = 0;

        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                // A non-numeric id makes int.Parse throw; an absent id leaves uid at 0.
                uid = int.Parse(Request.QueryString["id"]);                
            }
            // The department pop-up list is filled on every request, postbacks included.
            VoteHelper.SetPopDept(lt_dept);
            if (!this.Page.IsPostBack)
            {
                if (uid > 0)
                {
                    // In edit mode the login name is locked, and only update and delete are
                    // offered.
                    username.ReadOnly = true;
                    update.Visible = true;
                    del.Visible = true;
                    add.Visible = false;
                    DataTable u = UsersHelper.GetUserInfoById(uid);
                    if (u.Rows.Count > 0)
                    {
                        DataRow r = u.Rows[0];
                        username.Text = r["username"].ToString();

                        email.Text = r["email"].ToString();
                        txt_department.Text = r["department"].ToString();
                        txt_displayname.Text = r["displayname"].ToString();
                        tel.Text = r["tel"].ToString();
                        fax.Text = r["fax"].ToString();
                        office.Text = r["office"].ToString();
                        txt_title.Text = r["title"].ToString();
                        txt_staffcode.Text = r["staffcode"].ToString();
                        image_small.Text =   r["avtor"].ToString();
                        txt_intro.Text = r["intro"].ToString();

                        // Flags are stored as "1" or "0"; any other value leaves the box
                        // unchecked.
                        cb_issec.Checked = r["issec"].ToString() == "1" ? true : false;
                        cb_ismgr.Checked = r["ismgr"].ToString() == "1" ? true : false;
                        cb_isstaff.Checked = r["isstaff"].ToString() == "1" ? true : false;
                       

                        
                        // FindByValue returns null when the stored sex matches no list item. The
                        // empty catch swallows the resulting exception, so the list keeps its
                        // default selection.
                        try
                        {
                            ddl_sex.Items.FindByValue( r["sex"].ToString()  ).Selected=true;
                        }
                        catch
                        { }
                      


                        // The avatar path is JavaScript-encoded before it is placed inside the
                        // quoted arguments of the ResetImg startup script.
                        string img = HttpUtility.JavaScriptStringEncode(image_small.Text);
                        this.Page.RegisterStartupScript("initimg", "<script>ResetImg('" + img + "','" + img + "');</script>");
                    }

                }
                else
                {
                    update.Visible = false;
                    del.Visible = false;
                    add.Visible = true;
                    username.ReadOnly = false;
                }
            }
            
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void update_Click(object sender, EventArgs e)
        {
            // Both branches make the same UpdateUser call. Only the message differs: in AD mode it
            // tells the admin that the user's details are fetched again from the server at the
            // next login.
            if (Helper.IsUseAd)
            {
                // The uid comes from the query string parsed in Page_Load, not from the form.
                UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text,
                    null, "", cb_isstaff.Checked ? "1" : "0", cb_ismgr.Checked ? "1" : "0", cb_issec.Checked ? "1" : "0");
                Helper.Result(this, "更新成功，但是在AD模式下，系统会再用户下次登陆时，重新从服务器上获取用户资料");
            }
            else
            {
                UsersHelper.UpdateUser(uid,username.Text, password.Text, email.Text, txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text,
                    null, "", cb_isstaff.Checked ? "1" : "0", cb_ismgr.Checked ? "1" : "0", cb_issec.Checked ? "1" : "0");
                Helper.Result(this, "更新成功");
            }

        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void add_Click(object sender, EventArgs e)
        {
            // This local uid hides the field and holds the new id. A result of 0 or less is
            // reported as "the login name already exists".
            int uid=UsersHelper.AddUser(username.Text, password.Text, txt_displayname.Text, office.Text, fax.Text, tel.Text, email.Text, txt_department.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_title.Text, txt_staffcode.Text, txt_intro.Text,
                cb_isstaff.Checked ? "1" : "0", cb_ismgr.Checked ? "1" : "0", cb_issec.Checked ? "1" : "0");
            if (uid > 0)
            {
                Helper.ResultRefresh(this, "添加成功");
            }
            else
            {
                Helper.Result(this, "用户名存在");
            }
             
        }
      

        protected void del_Click(object sender, EventArgs e)
        {
            // Uses the uid parsed from the query string; in add mode it is 0, and the delete
            // button is hidden.
            UsersHelper.DeleteUser(uid);
            Response.Redirect("Users_Lists.aspx");
        }
    }
}
