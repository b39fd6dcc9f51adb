/*
 * Writes 80 icon-font entries, each followed by its index. Each i is appended as decimal text
 * after "&#xe0", so i = 7 emits &#xe07; and i = 42 emits &#xe042;.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Vote.Admin
{
    public	class ICon : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
             for (int i = 0; i < 80; i++)
             {
                 Response.Write(" <i class=icon-font> &#xe0" + i + ";</i>" + i + "  &nbsp;&nbsp; ");
             }
        }
    }
}
