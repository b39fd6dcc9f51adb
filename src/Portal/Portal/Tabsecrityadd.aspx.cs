using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DotNet.Model;
using roleHelper = Portal.DAO.RolesHelper;
using tabhelper = Portal.DAO.PortalhomeHelper;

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
            int uid = UserHelper.GetUserId;
      string attr= rpt_roletype.SelectedItem.Value;//user or group
            string[] roles = txt_user.Text.Split(',');
            var parms = new List<SqlParameter>();
            parms.Add(new SqlParameter("@uid", uid.ToString()));
            parms.Add(new SqlParameter("@attr", attr));
            int index = 0;
            foreach (string name in roles)
            {
                if (name != "")
                {
                    string nameParm = "@name" + index;
                    sql += "  if(not exists(select * from worklog_outlook_secrity where (uid=@uid and attribute=@attr and name=" + nameParm + " ))) ";
                    sql += " begin ";
                    sql += "  insert into worklog_outlook_secrity(uid,name,attribute) values (@uid , " + nameParm + " , @attr )  ";
                    sql += " end ";
                    sql += " else ";
                    sql += " begin ";
                    sql += "  update worklog_outlook_secrity set    name=" + nameParm + ",attribute=@attr where (uid=@uid   and name=" + nameParm + " and attribute=@attr  )  ";
                    sql += " end ; ";
                    parms.Add(new SqlParameter(nameParm, name));
                    index++;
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
