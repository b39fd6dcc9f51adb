using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Book
{
    public class Login : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txt_username;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txt_pwd;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            Session.Abandon();
            if (Helper.IsUseAd == true)
            {//windows账号校验密码
                bool passresult = ADHelper.LoginByAccount(txt_username.Text, txt_pwd.Text);
                if (passresult == false)
                {
                    Helper.Result(this, "登录失败");
                }
                else
                {
                    int uid = UsersHelper.LoginAd(txt_username.Text);//从ad读取用户，同步到本系统,返回本系统的uid
                    Response.Redirect(FormsAuthentication.GetRedirectUrl(uid.ToString(), true));//以标准的FormAu的登录方式登记uid到cookie中
                }
            }
            else
            {//采用自己的登录模式
                LoginForm();
            }

        }

        public void LoginForm()
        {
            int uid = UsersHelper.Login(txt_username.Text, txt_pwd.Text);
            if (uid > 0)
            {
                Response.Redirect(FormsAuthentication.GetRedirectUrl(uid.ToString(), true));
            }
            else
            {
                Helper.Result(this, "用户名或者密码错误");
            }
        }
    }
}
