// Stand-in for the EeekSoft PopupWin control (a third-party corner pop-up), written for this project:
// it renders its title and message as a small box fixed at the bottom right of the page, with a close link.
using System.Web.UI;

namespace EeekSoft.Web
{
    public class PopupWin : Control
    {
        public string Title { get; set; }
        public string Message { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\" class=\"popupwin\" style=\"position:fixed;right:8px;bottom:8px;width:240px;border:1px solid #999;background:#fff;z-index:999\">"
                + "<div style=\"background:#3a6ea5;color:#fff;padding:4px\">" + Title
                + "<a href=\"#\" style=\"float:right;color:#fff\" onclick=\"this.parentNode.parentNode.style.display='none';return false;\">×</a></div>"
                + "<div style=\"padding:8px\">" + Message + "</div></div>");
        }
    }
}
