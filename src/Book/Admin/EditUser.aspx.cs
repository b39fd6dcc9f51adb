/*
 * Adds, edits and deletes one user account, with the id query value choosing the mode. With no id,
 * or an id of zero or less, only the add button shows and the user name is editable. Otherwise the
 * page loads the user's row through UsersHelper.GetUserInfoById, fills every field, locks the user
 * name and shows the update and delete buttons. The department list is written once as menu DIVs
 * into a literal. The buttons pass the form values to UsersHelper, with the three check boxes sent
 * as the strings 1 or 0.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


namespace Book.Admin
{
    public class EditUser : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox username;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox password;
        protected TextBox confirmpassword;
        protected TextBox email;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txt_department;
        protected TextBox txt_displayname;
        protected TextBox tel;
        protected TextBox fax;
        protected TextBox office;
        protected TextBox txt_title;
        protected TextBox txt_staffcode;
        protected TextBox image_small;
        protected DropDownList ddl_sex;
        protected CheckBox cb_ismgr;
        protected CheckBox cb_issec;
        protected CheckBox cb_isstaff;
        protected TextBox txt_intro;
        protected Button update;
        protected Button add;
        protected Button del;
        protected Literal lb_dept;

        /// <summary>
        /// This is set from the query string on every request, postbacks included, so the click
        /// handlers act on the user the page was opened for. A value of 0 means add mode.
        /// </summary>
        private int uid = 0;


        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws when id is present but not a number, so such a request fails before
            // anything is loaded.
            if (Request.QueryString["id"] != null)
                uid = int.Parse(Request.QueryString["id"]);

            if (!Page.IsPostBack)
            {
                //load dept data
                DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");

                // Gives each DIV a unique id (dept0, dept1 and so on) in orderid order.
                int dpcount = 0;

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Department names are HTML-encoded because they are written straight into the
                    // markup.
                    lb_dept.Text = lb_dept.Text + "     <DIV class=menuItem id=dept" + dpcount + ">" + HttpUtility.HtmlEncode(dr["catname"].ToString()) + "</DIV>";
                    dpcount += 1;
                }

            }

            if (!Page.IsPostBack)
            {
                if (uid <= 0) // 添加
                {
                    this.update.Visible = false;
                    this.del.Visible = false;
                    this.add.Visible = true;

                    this.username.ReadOnly = false;
                }
                else // 编辑
                {
                    // 禁用用户名文本框
                    this.username.ReadOnly = true;
                    this.update.Visible = true;
                    this.del.Visible = true;
                    this.add.Visible = false;

                    // If no row comes back, the form stays empty but remains in edit mode.
                    DataTable dtUserInfo = UsersHelper.GetUserInfoById(uid);

                    if (dtUserInfo.Rows.Count > 0)
                    {
                        DataRow drUserInfo = dtUserInfo.Rows[0];
                        this.username.Text = drUserInfo["username"].ToString();
                        this.email.Text = drUserInfo["email"].ToString(); // 电子邮箱
                        this.txt_department.Text = drUserInfo["department"].ToString();
                        this.txt_displayname.Text = drUserInfo["displayname"].ToString();
                        this.tel.Text = drUserInfo["tel"].ToString();  // 电话
                        this.fax.Text = drUserInfo["fax"].ToString();  // 传真
                        this.office.Text = drUserInfo["office"].ToString(); // 办公地点
                        this.txt_title.Text = drUserInfo["title"].ToString(); // 职务
                        this.txt_staffcode.Text = drUserInfo["staffcode"].ToString();//员工号
                        this.image_small.Text = drUserInfo["avtor"].ToString(); // 头像
                        this.txt_intro.Text = drUserInfo["intro"].ToString();

                        // Each flag is ticked only when the stored value is exactly 1.
                        this.cb_issec.Checked = drUserInfo["issec"].ToString() == "1" ? true : false;
                        this.cb_ismgr.Checked = drUserInfo["ismgr"].ToString() == "1" ? true : false;
                        this.cb_isstaff.Checked = drUserInfo["isstaff"].ToString() == "1" ? true : false;
                        // 性别
                        try
                        {
                            // FindByValue returns null when the stored sex value matches no list
                            // item. The empty catch absorbs the resulting exception and leaves the
                            // default selection in place.
                            this.ddl_sex.Items.FindByValue(drUserInfo["sex"].ToString()).Selected = true;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        protected void update_Click(object sender, EventArgs e)
        {



            string s_isstaff = "1";
            string s_ismgr="0";
            string s_issec="0";


            // Every ../ segment is removed from the avatar path before saving, so ../upload/a.jpg
            // is stored as upload/a.jpg.
            string imagepath = image_small.Text.Replace("../", "");
            s_isstaff = cb_isstaff.Checked == true ? "1" : "0";
            s_ismgr = cb_ismgr.Checked == true ? "1" : "0";
            s_issec = cb_issec.Checked == true ? "1" : "0";

            //update data
            if (Helper.IsUseAd)
            {
                // When Helper.IsUseAd is set, the update is refused and nothing is written.
                Helper.Result(this, "AD模式下，请联系管理员到Windows Server上修改");
            }
            else
            {

                // The password box is passed exactly as typed, even when empty. The trailing null
                // and empty-string arguments fill two positions that this form has no field for.
                UsersHelper.UpdateUser(
             uid, 
             username.Text, 
             password.Text, 
             email.Text, 
             txt_department.Text,
             txt_displayname.Text, 
             tel.Text,
             fax.Text,
             office.Text,
             txt_title.Text,
             txt_staffcode.Text,
             imagepath, 
             ddl_sex.SelectedItem.Value, 
             txt_intro.Text, null, "", s_isstaff, s_ismgr, s_issec);

                Helper.Result(this, "更新成功");
            }

        }

        protected void add_Click(object sender, EventArgs e)
        {
           
        
            string imagepath=image_small.Text.Replace("../","");

            string s_username=username.Text;
            string s_pwd=password.Text;

            string s_email=email.Text;
            string s_department=txt_department.Text;
            string s_tel=tel.Text;
            string s_office=office.Text;
            string s_fax=fax.Text;
            
            // AddUser returns the new id. Any value of zero or less is reported as a user name
            // that already exists.
            int newuid = UsersHelper.AddUser(
                s_username,
                s_pwd, 
                txt_displayname.Text,
                s_office, 
                s_fax, 
                s_tel, 
                s_email, 
                s_department,
                imagepath,
                ddl_sex.SelectedItem.Value,
                txt_title.Text, 
                txt_staffcode.Text,
                txt_intro.Text, cb_isstaff.Checked ? "1" : "0", cb_ismgr.Checked ? "1" : "0", cb_issec.Checked ? "1" : "0"
                );

                if (newuid > 0)
                {
                    Helper.Refresh("users_users_");

                    Helper.Result(this, "添加成功");
                }
                else
                {
                    Helper.Result(this, "用户名存在");
                }
        }

        protected void del_Click(object sender, EventArgs e)
        {
            // Deletes the user whose id was read from the query string in Page_Load.
            UsersHelper.DeleteUser(uid);
            Helper.Result(this, "更新成功");
        }
    }
}
