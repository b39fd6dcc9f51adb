/*
 * Assigns roles to one user, given by the id query value, or to several users at once, given by
 * uids, a comma list reduced to integers. On first load it splits all roles between the two lists
 * of the ctlRoles mover. For a single user, the current roles go on the right and the rest stay on
 * the left; for a batch, every role starts on the left. Button1 saves the right-hand roles: for
 * one user through UsersHelper.UpdateUserRoles, and for a batch by adding only the missing
 * user-role pairs. reset_Click instead deletes the batch users' roles and inserts the chosen ones.
 */
namespace Vote.Admin
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Xml.Linq;

    /// <summary>
    /// 用户赋予角色
    /// </summary>
    public partial class Users_SetRight : AdmBase
    {
        /// <summary>
        /// uid and uids are set from the query string on every request, so the click handlers know
        /// their target on postback.
        /// </summary>
        int uid = 0;
        string uids = "";
        /// <summary>
        /// 初始化页面，获取所有角色以及用户所属的角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                uid = int.Parse(Request.QueryString["id"]);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                // After IdList, uids holds only digits, minus signs and commas when it is later
                // concatenated into SQL.
                uids = SqlSafe.IdList(Request.QueryString["uids"]);
            }
            if (!Page.IsPostBack)
            {
                DataTable dt = UsersHelper.GetAllRoles();
                ArrayList ali = new ArrayList();
                foreach (DataRow dr in dt.Rows)
                {
                    // ali starts as every role name; it then loses the roles the user already has.
                    ali.Add(dr["rolename"].ToString());

                }
                //编辑用户角色
                if (uid > 0)
                {
                    DataTable u = UsersHelper.GetUserInfoById(uid);
                    if (u.Rows.Count > 0)
                    {
                        DataRow r = u.Rows[0];
                        lbl_username.Text = r["displayname"].ToString();
                    }

                    reset.Visible = false;
                    // Roles come back as one semicolon-separated string; an empty string splits
                    // into a single empty entry.
                    string[] rolearr = UsersHelper.GetUserRolesString(uid).Split(new char[] { ';' });
                    string s = "<script>";
                    foreach (string r in rolearr)
                    {
                        string jr = HttpUtility.JavaScriptStringEncode(r);
                        // Each role also gets a client-side AddListItem call on the right list
                        // box, whose element id is the mover's ClientID plus _rightlstbox. Role
                        // names are JavaScript-encoded before they are quoted.
                        s += "AddListItem( document.getElementById('" + ctlRoles.ClientID + "_rightlstbox') ,'" + jr + "', '" + jr + "');";
                        // ArrayList.Remove drops the first matching name and ignores names that
                        // are not in the list.
                        ali.Remove(r);
                    }
                    s += "</script>";
                    ctlRoles.LeftListDataSource = ali;
                    ctlRoles.RightListDataSource = rolearr;
                    ctlRoles.DataBind();

                    Page.RegisterStartupScript("registerSelected", s);

                }
                //批量编辑用户角色
                if (!string.IsNullOrEmpty(uids))
                {
                    ctlRoles.LeftListDataSource = ali;
                    ctlRoles.DataBind();
                    // The confirm box warns that existing roles are kept, because in batch mode
                    // Button1 only adds missing pairs.
                    Button1.Attributes.Add("onclick","return confirm('更新角色会保留原有角色');");
                    reset.Visible = true;
                }
            }

        }

        /// <summary>
        /// 确定用户角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Button1_Click(object sender, EventArgs e)
        {

            ArrayList rightRoles = new ArrayList();
            // Only the text of the right-hand items is collected; these are the roles to grant.
            foreach (ListItem li in ctlRoles.RightItems)
            {
                rightRoles.Add(li.Text);

            }



            string[] roles = (string[])rightRoles.ToArray(typeof(string));
            // A positive uid takes the single-user path even when uids is also set.
            if (uid > 0)
            {
                UsersHelper.UpdateUserRoles(uid, roles);

                this.Page.RegisterClientScriptBlock("close", "<script>alert('操作成功');window.location=window.location;</script>");

            }
            else
            {
                if (uids != "")
                {
                    // Each entry is an integer string, because uids went through IdList.
                    string[] users = uids.Split(new char[] { ',' });

                    string sql = "";
                    foreach (string role in roles)
                    {
                        foreach (string userid in users)
                        {
                            if (role != "" && userid != "")
                            {
                                // For example, roles A and B with users 3 and 5 give four
                                // if-not-exists blocks, one per pair, all run as one batch. Pairs
                                // that already exist are left unchanged.
                                sql += @" if(not exists(select * from users_usersinroles where uid=" + userid + @" and rolename='" + SqlSafe.Text(role) + @"' ))
                        begin
                        insert into users_usersinroles(uid,rolename) values(" + userid + @",'" + SqlSafe.Text(role) + @"' )
                        end ";
                            }
                        }

                    }
                    if (sql != "")
                    {
                        DBHelper.Instance.ExeNonquery(sql);
                        this.Page.RegisterClientScriptBlock("close", "<script>alert('操作成功，请关闭页面');window.location=window.location;</script>");

                    }
                }
            }
        }

        /// <summary>
        /// 批量编辑的时候需要先删除原有的角色，再赋予新的角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void reset_Click(object sender, EventArgs e)
        {
            if (uids != "")
            {
                // Clears every role of the listed users first, so after the inserts each of them
                // holds just the right-hand roles.
                DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where uid in (" + uids + ") ");

                ArrayList rightRoles = new ArrayList();
                foreach (ListItem li in ctlRoles.RightItems)
                {
                    rightRoles.Add(li.Text);

                }



                string[] roles = (string[])rightRoles.ToArray(typeof(string));

                string[] users = uids.Split(new char[] { ',' });

                string sql = "";
                foreach (string role in roles)
                {
                    foreach (string userid in users)
                    {
                        // No existence check is made here, unlike in Button1, because the delete
                        // above already removed these users' rows.
                        if ( role != "" )
                        {
                            sql += "  insert into users_usersinroles(uid,rolename) values(" + userid + @",'" + SqlSafe.Text(role) + @"' );   ";
                        }
                    }

                }
                // With no roles on the right, the delete has still run, the users are left with no
                // roles, and the success message is shown anyway.
                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql);
                }
                this.Page.RegisterClientScriptBlock("close", "<script>alert('操作成功，请关闭页面');window.location=window.location; </script>");


            }
        }



    }


}
