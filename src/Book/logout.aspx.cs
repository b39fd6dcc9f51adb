/*
 * Abandons the session and calls UsersHelper.Logout, ignoring any exception from either, then
 * always redirects to default.aspx.
 */
using System;

namespace Book
{

public partial class Logout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            Session.Abandon();
            UsersHelper.Logout();
        }
        catch
        {
        }
        Response.Redirect("default.aspx");
    }
}
}
