/*
 * On first load, reads the current user's avtor value from users_users and uses its text as the
 * image URL of img_avtor.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;

namespace Worklog.worklog
{
    public partial class MyAvtor : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string _url = DBHelper.Instance.ExeScalar(" select avtor from users_users where uid=" + UserHelper.GetUserId ).ToString();
                img_avtor.ImageUrl = _url;
            }
        }
    }
}
