/*
 * Web page that takes an email address and, when the button is clicked, passes it to
 * UsersHelper.SendCode, then shows a success or failure message through Helper.Result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using DNHelper;

namespace Worklog
{
    public class getpassword : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox myemail;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Button btn_getpassword;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_getpassword_Click(object sender, EventArgs e)
        {
            string email = myemail.Text;
            email = email.Replace(" ", "").Replace("%", "");
            if (UsersHelper.SendCode(email))
            {
                Helper.Result(this, "系统已经把账户发送到您的邮件里，由于网络延时，可能需要几分钟");
            }
            else
            {
                // The same failure message is shown whenever SendCode returns false, whatever the
                // cause.
                Helper.Result(this, "该邮件对应的账户不存在或者系统发生错误");

            }
        }
    }
}
