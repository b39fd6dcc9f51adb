/*
 * Shows one users_users record, chosen by the id query value, in the page's form. On first load it
 * fills the department list and then copies the row into text boxes, lists, check boxes and an
 * avatar link.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using Worklog.BLL;
namespace Worklog.Worklog
{
    public partial class UserDetail : System.Web.UI.Page
    {
        public string _displayname = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                UsersHelper.BindDept(department);
                RestoreMyInfo();
            }
        }

        public void RestoreMyInfo()
        {

            // int.Parse turns the query value into a number, so a missing or non-numeric id throws
            // before the query runs.
            SqlDataReader dr = DBHelper.Instance.ExeDataReader("  select * from users_users where uid=" + int.Parse(Request.QueryString["id"]));

            // With no row, nothing is filled, and the reader is still closed at the end.
            dr.Read();
            if (dr.HasRows)
            {
                samaccountname.Text = dr["username"].ToString();
                office.Text = dr["office"].ToString();
                displayname.Text = dr["displayname"].ToString();
                // _displayname holds the URL-encoded display name for use by the markup.
                _displayname = Server.UrlEncode(displayname.Text);

                staffcode.Text = dr["staffcode"].ToString();

                tel.Text = dr["tel"].ToString();
                mail.Text = dr["email"].ToString();
                try
                {
                    // Both selections share one try. If the stored department is not in the list,
                    // the exception also skips the sex selection.
                    department.Items.FindByValue(dr["department"].ToString()).Selected = true;
                    sex.Items.FindByValue(dr["sex"].ToString()).Selected = true;
                }
                catch
                {

                }

                // The avatar path is attribute-encoded once and used both as the link target and
                // as the image source.
                string avtorUrl = HttpUtility.HtmlAttributeEncode(dr["avtor"].ToString());
                avtor.Text = "<a href=\"" + avtorUrl + "\" target=_blank><img src=\"" + avtorUrl + "\"></a>";

                // Each flag is checked only when the column text is exactly "1".
                issec.Checked = dr["issec"].ToString() == "1" ? true : false;
                ismgr.Checked = dr["ismgr"].ToString() == "1" ? true : false;
                isstaff.Checked = dr["isstaff"].ToString() == "1" ? true : false;

                title.Text = dr["title"].ToString();
                company.Text = dr["company"].ToString();


            }
            dr.Close();
        }

    }
}
