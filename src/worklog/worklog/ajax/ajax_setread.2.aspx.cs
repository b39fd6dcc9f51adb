namespace Worklog.worklog.ajax
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;


    public partial class ajax_setread : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                DBHelper.Instance.ExeNonquery(" update worklog_msg set isread=1 where isread=0 and toid="+UserHelper.GetUserId);
            }
        }
    }
}
