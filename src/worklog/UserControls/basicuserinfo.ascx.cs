/*
 * Exposes a user's avatar, display name, department and phone as public strings for the markup.
 * The user's DataTable is cached in session under "basicInfo", so the lookup runs only when that
 * entry is empty.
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
    public partial class basicuserinfo : System.Web.UI.UserControl
    {
        public int uid = 0;
        public     string avtor = "";
        public string displayname = "";
        public string department = "";
        public string tel = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            DataTable dt = Session["basicInfo"] as DataTable;
            // Once the table is cached it is reused whatever uid is set, so the first user loaded
            // in the session is the one shown.
            if (dt == null)
            {
                dt = UsersHelper.GetUserInfoById(uid);
                Session["basicInfo"]  = dt;
            }


            avtor = dt.Rows[0]["avtor"].ToString();
                displayname = dt.Rows[0]["displayname"].ToString();
                department =dt.Rows[0]["department"].ToString();
                tel = dt.Rows[0]["tel"].ToString();
            


        }

        
    }
}
