/*
 * Styles a row of tabs: IsHover returns the CSS class "active" for the tab whose index equals
 * CurrentIndex and an empty class for every other tab.
 */
namespace Worklog.UserControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    /// <summary>
    /// 7个tab样式控制
    /// </summary>
    public partial class Logs : System.Web.UI.UserControl
    {
        /// <summary>
        /// Defaults to 0, so tab 0 is active unless the host sets another index.
        /// </summary>
        public int CurrentIndex = 0;
        protected void Page_Load(object sender, EventArgs e)
        {


        }

        public string IsHover(int i)
        {

            if (i == CurrentIndex)
            {
                return "active";

            }
            else
                return "";

        }

    }
}
