/*
 * Shows one user's details. With an id in the query string it loads UserInfoControl, sets its uid,
 * binds it and adds it to Panel1; without an id the page stays empty.
 */
namespace Worklog {
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public class Userinfo : System.Web.UI.Page {
    protected HtmlForm form1;
    protected Panel Panel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == null) return;

        global::Worklog.UserControls.UserInfoControl ctrl = (global::Worklog.UserControls.UserInfoControl ) this.Page.LoadControl("~/usercontrols/UserInfoControl.ascx");
        // uid must be set before Bind runs. A non-integer id throws here.
        ctrl.uid = int.Parse(Request.QueryString["id"]);
        ctrl.Bind();
        this.Panel1.Controls.Add(ctrl);


    }
}
}
