/*
 * Popup picker for user names or role names. The type query value ("group" or "user") decides
 * which list fills the mover's left side: the full list on first load, filtered by the search box
 * on Search. Add joins the right-side values, each followed by a comma. It then emits a startup
 * script that appends them, after one more comma, to the opener element whose id is held in
 * hf_types, and closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;

namespace Portal.Portal
{
public partial class Popup : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BhMover1.LeftItems.Clear();
            SearchAD(string.Empty, Request.QueryString["type"]);
        }
    }
    protected void Add_Click(object sender, EventArgs e)
    {
        this.BhMover1.LeftItems.Clear();
        string result = "";

        foreach (ListItem li in BhMover1.RightItems)
        {
            result += li.Value + ",";
        }
        // Example: with right items a and b, result is "a,b,", and an opener field holding "x"
        // becomes "x,a,b,".
        string returnvalue = "<script>window.opener.document.getElementById('" + hf_types.Value + "').value=window.opener.document.getElementById('" + hf_types.Value + "').value+',"
            +result+"';window.close();</script>";

        Page.RegisterStartupScript("returnvalue", returnvalue);
    }
    protected void Search_Click(object sender, EventArgs e)
    {
        this.BhMover1.LeftItems.Clear();
        SearchAD(this.txtAD.Text, Request.QueryString["type"]);
    }
    private void SearchAD(string searchkey, string type)
    {
        // The type parameter is not read; both branches check the query string directly. Any other
        // type leaves the left list empty after the Clear done by the caller.
        if (Request.QueryString["type"] == "group")
        {
            DataSet ds = new DataSet();
            if (searchkey == "")
            {
                ds = DBHelper.Instance.ExeDataSet(@" select rolename as name from users_roles");
            }
            else
            {
                // Single quotes in the search text are doubled before it is placed inside the LIKE
                // literal.
                ds = DBHelper.Instance.ExeDataSet(" select rolename as name from users_roles where rolename like '%" + searchkey.Replace("'", "''") + "%'");
            }
            this.BhMover1.LeftListDataSource = ds;
            this.BhMover1.LeftListDataValueField = "name";
            this.BhMover1.LeftListDataTextField = "name";
            this.BhMover1.DataBind();
        }

        if (Request.QueryString["type"] == "user")
        {
            DataSet ds = new DataSet();
            if (searchkey == "")
            {
                ds = DBHelper.Instance.ExeDataSet(@" select username as name from users_users");
            }
            else
            {
                ds = DBHelper.Instance.ExeDataSet(" select username as name from users_users where username like '%" + searchkey.Replace("'", "''") + "%' ");
            }
            this.BhMover1.LeftListDataSource = ds;
            this.BhMover1.LeftListDataValueField = "name";
            this.BhMover1.LeftListDataTextField = "name";
            this.BhMover1.DataBind();
        }
    }
}
}
