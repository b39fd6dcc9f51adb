/*
 * Completes a password reset from a link carrying uid and code. It counts attempts per uid in
 * application state, which all sessions share, and asks UsersHelper.GetPwd to check the code and
 * apply the new password. On success it deletes the matching users_getpwd row and redirects to
 * login.
 */
namespace Worklog
{
    using DNHelper;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public partial class chagepwd : Page
    {
        protected void btn_submit_Click(object sender, EventArgs e)
        {
            string id = base.Request.QueryString["uid"];
            string code = base.Request.QueryString["code"];
            string newPwd = this.pwd.Text;
            // The first attempt stores 0, and each later attempt raises the count before checking
            // the code. Because the check runs before the increment, attempts 1 to 7 reach GetPwd;
            // the eighth reads 6 and is refused until application state is reset.
            if (base.Application["c" + id] != null)
            {
                int tries = int.Parse(base.Application["c" + id].ToString());
                if (tries > 5)
                {
                    Helper.Result(this, "你多次修改失败，系统暂停修改密码");
                    return;
                }
                tries++;
                base.Application["c" + id] = tries;
            }
            else
            {
                base.Application["c" + id] = 0;
            }
            if (UsersHelper.GetPwd(int.Parse(id), code, newPwd))
            {
                // Deletes the reset row for this code and uid; int.Parse throws here if the code
                // is not numeric.
                string sql = "delete from users_getpwd where display=" + int.Parse(base.Request.QueryString["code"]).ToString() + " and uid=" + int.Parse(base.Request.QueryString["uid"]).ToString();
                DBHelper.Instance.ExeNonquery(sql);
                Helper.Result(this, "修改成功", "login.aspx");
            }
            else
            {
                Helper.Result(this, "修改失败，验证码已经过期");
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
