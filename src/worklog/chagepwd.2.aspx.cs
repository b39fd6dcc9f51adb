using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Worklog
{
    public partial class chagepwd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {
            string uid = Request.QueryString["uid"];
            string validatecode = Request.QueryString["code"];

            string newpwd = pwd.Text;
            if (Session["c"] != null)
            {


                int c = int.Parse(Session["c"].ToString());
                if (c > 5)
                {
                    Helper.Result(this, "你多次修改失败，系统暂停修改密码");
                    return;
                }
                c++;
                Session["c"] = c;
                
            }
            else
            {
                Session["c"] = 0;
            }

            if (UsersHelper.GetPwd(int.Parse(uid), validatecode, newpwd))
            {
                Helper.Result(this, "修改成功");
            }
            else { Helper.Result(this, "修改失败"); }
        }
    }
}
