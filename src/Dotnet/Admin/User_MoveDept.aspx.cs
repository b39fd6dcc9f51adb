/*
 * Moves a batch of users, given by the comma-separated uids query value, into the department
 * picked from a drop-down. The drop-down is filled once on first load. The update handler keeps
 * only the parts that parse as integers, then runs one update for all of them with the department
 * passed as a parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Dotnet.Admin
{
    public class User_MoveDept : AdmBase
    {
        protected HtmlForm form1;
        protected DropDownList ddl_dept;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                UsersHelper.BindDept(ddl_dept, false);
            }
        }

        protected void update_Click(object sender, EventArgs e)
        {

            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                string uids = Request.QueryString["uids"];
                List<string> ids = new List<string>();
                // Non-numeric parts are dropped, so "4,a,9" keeps 4 and 9; if none remain, no
                // update runs and no message appears.
                foreach (string id in uids.Split(','))
                {
                    int value;
                    if (int.TryParse(id, out value))
                    {
                        ids.Add(value.ToString());
                    }
                }
                if (ids.Count > 0)
                {
                    string sql = "  update users_users set    department=@department   where uid in (" + string.Join(",", ids) + ");";
                    // SelectedItem assumes the drop-down holds at least one item.
                    DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@department", this.ddl_dept.SelectedItem.Value) });
                    Helper.Result(this, "操作成功");
                }
            }
        }
    }
}
