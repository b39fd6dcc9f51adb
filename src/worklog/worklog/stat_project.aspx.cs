/*
 * A page class that does nothing in code: Page_Load is empty and it declares no controls, fields
 * or event handlers.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Worklog.BLL;
using Worklog.DAL;

namespace Worklog.worklog
{
    public class Stat_Project : System.Web.UI.Page
    {
        #region 变量定义        

        #endregion


        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
