using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Worklog.worklog
{
    public partial class MyAvtor : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.Page.IsPostBack == false)
            {

                //绑定当前登录数用户avtor
                string avtor = DBHelper.Instance.ExeScalar(" select avtor from users_users where uid=" + UserHelper.GetUserId).ToString();
                img_avtor.ImageUrl = avtor;

            }
        }

        
    }
}
