/*
 * IsHover returns the CSS class "active" for the entry whose index equals CurrentIndex and an
 * empty string for every other entry.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Worklog.UserControls
{
    // 任务菜单
    public partial class task : System.Web.UI.UserControl
    {
        public int CurrentIndex = 0;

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
