/*
 * Lets a user pick people from users_users in a two-list mover control and adds them as members of
 * the project whose id is in the pid query string. Page_Load and Search_Click both refill the left
 * list through SearchAD, which packs each user's fields into a '$'-separated item value. Add_Click
 * reads the right list and takes the first '$' field as the user id. It then sends one batch that
 * inserts each user/project pair only if it is missing, reloads the opener window and closes this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.SqlClient;

namespace Worklog.Worklog
{
    public partial class Project_AddMembers : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request only, the left list starts empty and is filled with every user,
            // because an empty search skips the filter.
            if (!this.Page.IsPostBack)
            {
                this.BhMover1.LeftItems.Clear();
                SearchAD(string.Empty);
            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            Session["GetMyProject"] = null;
            // int.Parse throws if pid is missing or not numeric, so the page must be opened with a
            // numeric pid.
            int pid = int.Parse(Request.QueryString["pid"]);
            this.BhMover1.LeftItems.Clear();

            string sql = "";
            string empcode = "";
            List<SqlParameter> sqlpara = new List<SqlParameter>();
            sqlpara.Add(new SqlParameter("@pid", pid));
            int n = 0;
            foreach(ListItem li in this.BhMover1.RightItems)
            {
                empcode = li.Value;
                // A value such as "12$jdoe$John$Sales$..." yields "12", the Uid that SearchAD puts
                // first.
                empcode = empcode.Split('$')[0];
                int memberId;
                // Items whose first field is not an integer are skipped without adding a statement
                // or a parameter.
                if (!int.TryParse(empcode, out memberId)) continue;
                // Each selected user adds one guarded insert with its own numbered parameter,
                // while @pid is shared. For example, two users produce @uid0 and @uid1, so the
                // whole batch runs in one call and re-adding an existing member inserts nothing.
                sql = sql + "        \r\n                if (not exists(select * from worklog_projectmembers where uid=@uid" + n + " and pid=@pid))\r\n                begin\r\n                insert into worklog_projectmembers(uid,pid)values(@uid" + n + ",@pid)\r\n                end; \r\n            ";
                sqlpara.Add(new SqlParameter("@uid" + n, empcode));
                n++;
            }
            // When no valid id was found, no SQL is sent, but the closing script below still runs.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql, sqlpara.ToArray());
            }
            // Assigning the opener its own location reloads it so it shows the new members, and
            // then this popup closes.
            this.Page.RegisterClientScriptBlock("op", "<script>window.opener.location=window.opener.location;window.close();</script>");
        }
        protected void Search_Click(object sender, EventArgs e)
        {
            BhMover1.LeftItems.Clear();
            SearchAD(this.txtAD.Text);
        }
        /// <summary>
        /// Rebuilds the left list's items from the users_users rows, ordered by department and then
        /// display name.
        /// </summary>
        private void SearchAD(string search)
        {
            //搜索AD
            string text = "";
            string value = "";
            DataSet ds = new DataSet();

            if (search == "")
            {
                ds=DBHelper.Instance.ExeDataSet(" select username,displayname,Department,tel,email,staffcode,uid from users_users order by Department asc , displayname asc ");
               
            }
            else
            {
                SqlParameter[] sqlpara = new SqlParameter[] {
                    new SqlParameter("@search", search)
                };
                // The term is matched against username and displayname joined together, so a term
                // that spans the end of one and the start of the other also matches.
                ds = DBHelper.Instance.ExeDataSet(" select username,displayname,Department,tel,email,staffcode,uid  from users_users where username+displayname like '%' + @search + '%' order by Department asc, displayname asc  ", sqlpara);
                
            }

            foreach(DataRow item in ds.Tables[0].Rows)
            {
                // Display text is "DisplayName UserName（Department）", with full-width parentheses.
                text = item["DisplayName"] + " " + item["UserName"]+"（"+item["Department"]+"）";
                // The field order matters, because Add_Click reads only index 0 of this value as
                // the user id.
                value = item["Uid"] + "$" + item["UserName"] + "$" + item["DisplayName"] + "$" + item["Department"] + "$" + item["Tel"] + "$" + item["Email"] + "$" + item["StaffCode"];
                this.BhMover1.LeftItems.Add(new ListItem(text, value));
            }
        }
    }
}
