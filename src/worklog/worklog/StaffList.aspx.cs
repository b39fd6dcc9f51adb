/*
 * Staff directory: lists departments and shows users either from the department named in the dept
 * query value or from a name search. deptname is filled only on first load, and IsHover marks the
 * department equal to it as active. Both queries order users by ismgr, then issec descending, then
 * display name.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Worklog.Worklog
{
    public class StaffList : System.Web.UI.Page
    {
        protected TextBox txt_username;
        protected Button Button1;
        protected Repeater rpt_dept;
        protected Repeater rpt_users;

        /// <summary>
        /// Public so markup can read it. On postbacks it keeps its "" initializer because Page_Load
        /// sets it only on first load.
        /// </summary>
        public string deptname = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                deptname = Request.QueryString["dept"]??"";
                deptname =Server.UrlDecode(deptname);
                System.Data.DataTable depts = DeptHelper.GetDept();
                this.rpt_dept.DataSource = depts;
                this.rpt_dept.DataBind();
                Bind();
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against deptname; anything else gets an empty class.
        /// </summary>
        public string IsHover(object catname)
        {
            if (catname.ToString() == deptname)
            {
                return "active";
            }
            else
                return "";
        }

        public void Bind()
        {
            string safeDept = (deptname ?? "").Replace("'", "''");
            // With an empty department the ''='' test is true and every user is returned;
            // otherwise only that department's users come back. Quotes are doubled first.
            this.rpt_users.DataSource = DBHelper.Instance.ExeDataSet(@" select uid, title,fax, displayname,username,  avtor, staffcode, uid, tel,Office, Department, ismgr, issec from   users_users   where   (''='" + safeDept + @"' or Department='" + safeDept + @"')     order by ismgr desc, issec desc, displayname asc   ");
            this.rpt_users.DataBind();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Matches against username and displayname joined together, so a term spanning the
            // join also hits. Example: username "li" and displayname "Lei" give "liLei", which
            // matches "iL".
            this.rpt_users.DataSource = DBHelper.Instance.ExeDataSet(@" select uid,title, fax, displayname,username,  avtor, staffcode, uid, tel,Office, Department, ismgr, issec from   users_users   where     username+displayname like '%" + this.txt_username.Text.Replace("'", "''") + @"%'     order by ismgr desc, issec desc, displayname  ");
            this.rpt_users.DataBind();
        }



    }
}
