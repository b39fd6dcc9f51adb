using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.UserControls
{
    public partial class Stat : System.Web.UI.UserControl
    {
        public int CurrentIndex = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public string IsHover(int i)
        {
            if (i == CurrentIndex)
            {
                return "active";
            }
            else
                return "";

        }
    }


    public partial class UserInfoControl : System.Web.UI.UserControl
    {
        public int uid = 0;


        protected void Page_Load(object sender, EventArgs e)
        {


        }

        public void Bind()
        {
            DataTable dt = UsersHelper.GetUserInfoById(uid);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                username.Text = dr["username"].ToString();
                displayname.Text = dr["displayname"].ToString();
                lt_id.Text = uid.ToString();
                this.displayname.Text = dr["displayname"].ToString();
                this.sex.Text = dr["sex"].ToString();
                this.office.Text = dr["office"].ToString();
                this.tel.Text = dr["tel"].ToString();
                this.fax.Text = dr["Fax"].ToString();
                this.email.Text = dr["email"].ToString();
                this.title.Text = dr["Title"].ToString();
                this.dept.Text = dr["department"].ToString();
                logintimes.Text = dr["logintimes"].ToString();
                this.txt_intro.Text = dr["intro"].ToString();
            }

        }
    }
}
