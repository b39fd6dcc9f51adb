/*
 * Lets an administrator edit roles for one user, given by the id query value, or for a batch of
 * users, given by the comma-separated uids query value. On first load it fills a two-list mover
 * control with every role name. For a single user, the roles that user already holds move to the
 * right list. In batch mode the right list starts empty and a reset button appears. The update
 * button writes the right list as the single user's whole role set, or adds missing roles to every
 * batch user; reset deletes the batch users' roles and inserts the right list afresh. Both fields
 * are reparsed from the query string on every request, which the postback handlers depend on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

namespace Dotnet.Admin
{
    
    public class Users_SetRight : AdmBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbl_username;
        protected Zalvatro.Controls.xMover ctlRoles;
        protected Button Button1;
        protected Button reset;

        /// <summary>
        /// Set on every request from the id query value; zero means single-user mode is off, and
        /// int.Parse throws on a non-numeric id.
        /// </summary>
        int uid = 0;
        /// <summary>
        /// Holds only the integers found in the uids query value, joined by commas, so it can be
        /// pasted straight into SQL IN lists and insert statements.
        /// </summary>
        string uids = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["id"] ))
            {
                uid =int.Parse(Request.QueryString["id"] );
            }
            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                uids = FilterIds(Request.QueryString["uids"]);
            }

            if (!Page.IsPostBack)
            {
                DataTable dt = UsersHelper.GetAllRoles();
                // Starts as every role name; the user's current roles are removed below so the
                // left list offers only roles not yet held.
                ArrayList list = new ArrayList();
                foreach (DataRow dr in dt.Rows)
                {
                    list.Add(dr["rolename"].ToString());
                }

                if (uid > 0)
                {
                    // Rows[0] assumes the id matches a user; an unknown id throws here.
                    lbl_username.Text = UsersHelper.GetUserInfoById(uid).Rows[0]["displayname"].ToString();
                    reset.Visible = false;
                    // The role string is semicolon-separated; empty pieces, such as the one after
                    // a trailing semicolon in "a;b;", are skipped by the check below.
                    string[] userrole = UsersHelper.GetUserRolesString(uid).Split(';');
                    string strarray = "<script>";
                    foreach (string role in userrole)
                    {
                        if (role != "")
                        {
                            // Each held role is also added to the right list box on the client by
                            // a startup script, addressed by the mover's client id plus
                            // _rightlstbox.
                            strarray += "AddListItem( document.getElementById('" + ctlRoles.ClientID + "_rightlstbox') ,'" + role + "', '" + role + "');";
                            list.Remove(role);
                        }
                    }

                    strarray += "</script>";
                    ctlRoles.LeftListDataSource = list;
                    // The raw split array, including any empty piece, is bound to the right list.
                    ctlRoles.RightListDataSource = userrole;
                    ctlRoles.DataBind();

                    Page.RegisterStartupScript("registerSelected", strarray);
                }


                // Batch mode binds only the left list and adds confirm prompts: update keeps
                // existing roles, while reset removes them all.
                if (!string.IsNullOrEmpty(uids))
                {
                    ctlRoles.LeftListDataSource = list;
                    ctlRoles.DataBind();
                    Button1.Attributes.Add("onclick", "return confirm('更新角色会保留原有角色');");
                    reset.Attributes.Add("onclick", "return confirm('重置角色会删除原有所有的角色');");
                    reset.Visible = true;
                    
                }
            }
        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as int, re-rendered as plain numbers;
        /// "3, x,007" returns "3,7", and input with no numbers returns an empty string.
        /// </summary>
        private static string FilterIds(string value)
        {
            List<string> ids = new List<string>();
            foreach (string part in value.Split(','))
            {
                int id;
                if (int.TryParse(part, out id))
                {
                    ids.Add(id.ToString());
                }
            }
            return string.Join(",", ids);
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            ArrayList list = new ArrayList();
            foreach (ListItem item in ctlRoles.RightItems)
            {
                list.Add(item.Text);
            }
            string[] rolenames = (string[])list.ToArray(typeof(string));
            if (uid > 0)
            {
                // Single-user mode hands the whole selection to UpdateUserRoles, which receives
                // the complete role set.
                UsersHelper.UpdateUserRoles(uid, rolenames); 
                Helper.ResultRefresh(this,"操作成功");
                 
            }
            else
            {
                if (uids != "")
                {
                    // Each role and user pair gets one guarded insert that runs only when the pair
                    // is absent, so existing roles stay and no pair is added twice.
                    string[] ids = uids.Split(',');

                    string strtem = "";
                    List<SqlParameter> parms = new List<SqlParameter>();

                    foreach (string rolename in rolenames)
                    {
                        foreach (string kid in ids)
                        {
                            if (rolename != "" && kid != "")
                            {
                                // Parameter names come from the running count, so two roles for
                                // three users give @rolename0 to @rolename5, each role value
                                // repeated once per user.
                                string roleParam = "@rolename" + parms.Count;
                                strtem += @" if(not exists(select * from users_usersinroles where uid="
                                    + kid + " and rolename=" + roleParam + @" ))
                                    begin
                                     insert into users_usersinroles(uid,rolename) values(" + kid + "," + roleParam +
                                          @" )
                                    end  ; ";
                                parms.Add(new SqlParameter(roleParam, rolename));
                                 
                            }

                        }
                    }

                    // All statements go in one call; with no roles selected nothing runs and no
                    // message is shown.
                    if (strtem != "")
                    {
                        DBHelper.Instance.ExeNonquery(strtem, parms.ToArray());
                       
                        Helper.ResultRefresh(this,"操作成功,您可以点击具体用户的角色来查看效果");
                    }
                }

            }
        }

        /// <summary>
        /// Replaces the batch users' roles: one delete covering all ids, then one insert per role
        /// and user.
        /// </summary>
        protected void reset_Click(object sender, EventArgs e)
        {
            if (uids != "")
            { 
                // Deleting first removes every existing role, including roles not in the right
                // list; with an empty right list the users end up with no roles at all.
                string sql = " delete from users_usersinroles where uid in (" + uids + ") ";
                DBHelper.Instance.ExeNonquery(sql);
                sql = "";
                string[] ids = uids.Split(',');
                List<SqlParameter> parms = new List<SqlParameter>();
                foreach (ListItem item in ctlRoles.RightItems)
                {
                    if (item.Text != "")
                    {
                        // Unlike the update path, one parameter per role is shared by all users'
                        // inserts, so two roles for three users use only @rolename0 and
                        // @rolename1.
                        string roleParam = "@rolename" + parms.Count;
                        parms.Add(new SqlParameter(roleParam, item.Text));
                        foreach (string kid in ids)
                        {
                            if (item.Text != "")
                            {
                                sql += "  insert into users_usersinroles(uid,rolename) values(" + kid + "," + roleParam + " );   ";

                            }

                        }
                    }
                }
                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql, parms.ToArray());

                }

                // The message is shown even when no insert ran.
                Helper.ResultRefresh(this, "操作成功,您可以点击具体用户的角色来查看效果");
            }
        }
    }
}
