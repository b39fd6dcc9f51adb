using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using TalriNo.Data;

using System.Data.SqlClient;
using TalriNo.Data.SqlClient;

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
            SqlDataReader reader = DBHelper.Instance.ExeDataReader(" 	select * from users_users where uid=" + int.Parse(Request.QueryString["id"]));
            reader.Read();

            if (reader.HasRows)
            {

                samaccountname.Text = reader["username"].ToString();
            

                office.Text = reader["office"].ToString();
              
                displayname.Text = reader["displayname"].ToString();
                _displayname = Server.UrlEncode(displayname.Text);
             
                staffcode.Text = reader["staffcode"].ToString();

                tel.Text = reader["tel"].ToString();
              
                mail.Text = reader["email"].ToString();
                try
                {
                    department.Items.FindByValue(reader["department"].ToString()).Selected = true;
                    sex.Items.FindByValue(reader["sex"].ToString()).Selected = true;
                }
                catch { }



                string avtoruri = reader["avtor"].ToString();
                avtor.Text = "<a href=" + avtoruri + " target=_blank><img src=" + avtoruri + "></a>";

               
                
                issec.Checked = reader["issec"].ToString() == "1" ? true : false;
                ismgr.Checked = reader["ismgr"].ToString() == "1" ? true : false;
                isstaff.Checked = reader["isstaff"].ToString() == "1" ? true : false;
                title.Text = reader["title"].ToString();
                company.Text = reader["company"].ToString();
            }


            reader.Close();

        }
    }
}
