using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace Worklog.Worklog
{
    public class deny : System.Web.UI.Page
    {
        protected HtmlForm form1;
    }
}
