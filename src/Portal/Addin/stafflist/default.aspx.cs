/*
 * Staff directory that lists users by department or by a name search. The first load adds one tree
 * node per department under the tree's existing root. Choosing a node or running a search fills
 * the repeater with matching users, managers first and then secretaries.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;

namespace Portal.Addin.stafflist
{
    public class _default : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txt_username;
        protected Button Button1;
        protected TreeView tv_dept;
        protected Repeater rpt_users;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {


                //部门树

                DataTable dt_dept = DeptHelper.GetDept();

                foreach (DataRow dr in dt_dept.Rows)
                {
                    // A node built from text alone reports that text as its Value, which is what
                    // the selection handler checks.
                    this.tv_dept.Nodes[0].ChildNodes.Add(new TreeNode(dr["catname"].ToString()));
                }

            }


        }

        protected void tv_dept_SelectedNodeChanged(object sender, EventArgs e)
        {
            // A node with an empty value leaves the list as it was.
            if (this.tv_dept.SelectedNode.Value != "")
            {
                rpt_users.DataSource
                    = DBHelper.Instance.ExeDataSet(
                        " select uid, fax, displayname,  avtor, staffcode, uid, tel,Office, Department, ismgr, issec from  " +
                       "users_users " + "  " +
                       "  where     Department='" + this.tv_dept.SelectedNode.Text.Replace("'", "''") + "'     order by ismgr desc, issec desc  ");


                rpt_users.DataBind();

            }

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // The typed text is matched anywhere in the user name joined to the display name, so a
            // term can span the join. An empty box lists every user.
            rpt_users.DataSource
                 = DBHelper.Instance.ExeDataSet(
                     " select uid, fax, displayname,  avtor, staffcode, uid, tel,Office, Department, ismgr, issec from  " +
                       "users_users " + "  " +
                       "  where     username+displayname like '%" + this.txt_username.Text.Replace("'", "''") + "%'     order by ismgr desc, issec desc  ");

            rpt_users.DataBind();

        }


    }
}
