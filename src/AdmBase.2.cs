using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class AdmBase : System.Web.UI.Page
{
	
    public void Page_Init() {
		
		if(!UserHelper.IsInRole("administrators")){
			Response.Redirect("../deny.aspx");
		}
	}
}
