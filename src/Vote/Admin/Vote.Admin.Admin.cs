using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Vote;
using Vote.Admin;

namespace Vote.Admin
{
	public class Admin : System.Web.UI.MasterPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.Label lbl_current_page_name;
		protected System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;

		protected void Page_Load(object sender, EventArgs e)
		{
         

            CopyRight.Check(this.Page);

            lbl_current_page_name.Text=this.Page.Title;
		}
	}
}
