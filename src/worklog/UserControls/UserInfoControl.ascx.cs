/*
 * Shows one user's profile. The host sets uid and then calls Bind, which loads the user through
 * UsersHelper and copies each column of the first row into a label or the intro text box.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Data.SqlClient;

using Worklog.BLL;

namespace Worklog.UserControls
{
    public partial class UserInfoControl : System.Web.UI.UserControl
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void Bind()
        {
            DataTable dt = UsersHelper.GetUserInfoById(uid);

            // When no row matches, every control keeps its markup value. Rows after the first are
            // ignored.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                username.Text = dr["username"].ToString();
                displayname.Text = dr["displayname"].ToString();
                // lt_id shows the requested uid itself, not a column from the row.
                lt_id.Text = uid.ToString();
                displayname.Text = dr["displayname"].ToString();
                sex.Text = dr["sex"].ToString();
                office.Text = dr["office"].ToString();
                tel.Text = dr["tel"].ToString();
                fax.Text = dr["Fax"].ToString();
                email.Text = dr["email"].ToString();
                title.Text = dr["Title"].ToString();
                dept.Text = dr["department"].ToString();
                logintimes.Text = dr["logintimes"].ToString();
            txt_intro.Text= dr["intro"].ToString();

            }
        }


    }
}
