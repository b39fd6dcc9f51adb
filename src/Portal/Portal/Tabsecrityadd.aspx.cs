/*
 * Popup that records entries for the logged-in user in worklog_outlook_secrity. Each
 * comma-separated name in txt_user, paired with the attribute chosen in rpt_roletype, adds one
 * if-not-exists block to a single batch. Names become numbered parameters; empty pieces are
 * skipped without using a number, so "a,,b" gives @name0=a and @name1=b. When the batch is
 * non-empty it runs, and the opener reloads before the window closes. The cache refresh runs in
 * every case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using TalriNo.Data;
using System.Data.SqlClient;

namespace Portal.Portal
{
    public partial class Tabsecrityadd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Add_Click(object sender, ImageClickEventArgs e)
        {
            string sql = "";

            int loginuser = UserHelper.GetUserId;
            string type = this.rpt_roletype.SelectedItem.Value;
            string name = txt_user.Text;
            string[] users = name.Split(',');
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@uid", loginuser.ToString()));
            parms.Add(new SqlParameter("@attribute", type));
            int n = 0;
            foreach (string u in users)
            {
                if (u != "")
                {
                    string pname = "@name" + n;
                    sql += "  if(not exists(select * from worklog_outlook_secrity where (uid=@uid and attribute=@attribute and name=" + pname + " ))) ";
                    sql += " begin ";
                    sql += "  insert into worklog_outlook_secrity(uid,name,attribute) values (@uid , " + pname + " , @attribute )  ";
                    sql += " end ";
                    sql += " else ";
                    sql += " begin ";
                    // The update branch sets the columns to the values it just matched, so an
                    // existing entry is left as it was.
                    sql += "  update worklog_outlook_secrity set    name=" + pname + ",attribute=@attribute where (uid=@uid   and name=" + pname + " and attribute=@attribute  )  ";
                    sql += " end ; ";
                    parms.Add(new SqlParameter(pname, u));
                    n++;
                }

            }
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql, parms.ToArray());



                Page.RegisterClientScriptBlock("abc", "<script> window.opener.window.location.reload(); window.close();</script>");

            }
            Helper.Refresh("portal_tabsecurity");
        }
    }
}
