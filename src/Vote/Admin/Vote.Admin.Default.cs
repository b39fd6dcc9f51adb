/*
 * Admin start page that shows the physical folder the application root maps to, using
 * Request.MapPath("~/").
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Vote;


namespace Vote.Admin
{
	public class Default : AdmBase
	{
		protected System.Web.UI.WebControls.Label lb_path;
		protected System.Web.UI.WebControls.Label lt_copyright;

		protected void Page_Load(object sender, EventArgs e)
		{
            
           
            lb_path.Text = Request.MapPath("~/");
         
		}
    }
}
