/*
 * On login, the button first abandons the session. It then authenticates against the directory
 * through ADHelper when Helper.IsUseAd is set, or otherwise through UsersHelper.Login.
 */
using System;

using System.Security.Cryptography;
namespace Book
{
public partial class Login : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        Session.Abandon();
        #region 用户登录

        if (Helper.IsUseAd)
        {
            Boolean isLogin = ADHelper.LoginByAccount(txt_username.Text, txt_pwd.Text);

            if (!isLogin)
            {
                Helper.Result(this, "登录失败");
                return;
            }
            else
            {
                // UsersHelper.LoginAd maps the account name to a user id. The redirect target
                // comes from FormsAuthentication.GetRedirectUrl with the persistent-cookie flag
                // set.
                var userid = UsersHelper.LoginAd(txt_username.Text);
                Response.Redirect(System.Web.Security.FormsAuthentication.GetRedirectUrl(userid.ToString(), true));
            }
        }
        else
        {
            LoginForm();
        }

    }
    public void LoginForm()
    {
        int int_Uid = UsersHelper.Login(txt_username.Text, txt_pwd.Text);
        // Only ids above zero count as success. Zero or a negative value sends the error text to
        // Helper.Result.
        if (int_Uid > 0)
        {
            Response.Redirect(System.Web.Security.FormsAuthentication.GetRedirectUrl(int_Uid.ToString(), true));
        }
        else
        {
            Helper.Result(this, "用户名或者密码错误");
        }

        #endregion
    }
}
}
