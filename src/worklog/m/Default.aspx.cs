/*
 * Mobile home page. It redirects to login when no positive user id is found. On first load it
 * shows a badge with the number of unread messages addressed to the user, and no badge when that
 * number is zero.
 */
using Worklog.BLL;

using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Worklog.m
{
    public partial class Default : System.Web.UI.Page
    {
       private  int uid = 0;
       private  string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
             uid = UserHelper.GetUserId;
             username = UserHelper.GetLoginName;
             if (!(uid > 0))
             {
                 // Redirect ends the response here, so the count query never runs without a
                 // logged-in user.
                 Response.Redirect("login.aspx");
             }
            if(!this.IsPostBack)
            {
                // GetCount parses the scalar to int before it is turned back into text, so
                // comparing with "0" works on a normalized number.
                string count=GetCount().ToString();
                if(count!="0")
                {
                    lt_c2.Text = "   <span class=mui-badge>" + count + "</span>";
                }
            }
        }

        public object GetCount()
        {
            string sql = "  select count(*) from worklog_msg where isread=0 and toid="+uid.ToString();
            return int.Parse(DBHelper.Instance.ExeScalar(sql).ToString());
        }

        
    }
}
