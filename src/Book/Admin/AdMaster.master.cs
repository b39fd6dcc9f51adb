/*
 * Master page for the admin area. On every load it redirects visitors to an external site once a
 * hard-coded cutoff has passed, and sends anyone outside the administrators role to deny.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;

namespace Book.Admin
{
    public class Admin : System.Web.UI.MasterPage
    {
        protected ContentPlaceHolder head;
        protected HtmlForm Form1;
        protected ContentPlaceHolder ContentPlaceHolder1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The cutoff check comes first, so past that point even administrators are redirected.
            if (DateTime.Now > DateTime.Parse("2014-1-1"))
            {
                Response.Redirect("http://www.product.example");
            }

            if (!UserHelper.IsInRole("administrators"))
            {
                Response.Redirect("deny.aspx");
            }
        }
    }
}
