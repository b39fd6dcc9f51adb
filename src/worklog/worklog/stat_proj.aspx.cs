/*
 * A page class with no server-side logic of its own, because Page_Load is empty and no handlers
 * are declared.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog.BLL;

namespace Worklog.worklog
{
    public class Stat_Proj : System.Web.UI.Page
    {
        #region 变量定义        

        #endregion


        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
