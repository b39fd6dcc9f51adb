/*
 * Handles self-registration. The submit handler copies the form's text boxes into a single
 * UsersHelper.Register call and branches on the integer it returns: a positive value counts as
 * success and is used as the user name for forms authentication, and anything else counts as a
 * rejected username.
 */
namespace Book {
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Register : System.Web.UI.Page {
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected TextBox username;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected TextBox password;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected TextBox confirmpassword;
    protected RequiredFieldValidator RequiredFieldValidator4;
    protected CompareValidator cv_confirmpassword;
    protected TextBox email;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected RegularExpressionValidator RegularExpressionValidator1;
    protected TextBox txt_department;
    protected TextBox txt_displayname;
    protected TextBox tel;
    protected TextBox fax;
    protected TextBox office;
    protected TextBox txt_title;
    protected TextBox txt_staffcode;
    protected TextBox image_small;
    protected TextBox image_big;
    protected DropDownList ddl_sex;
    protected TextBox txt_intro;
    protected Button submit;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    //提交
    protected void submit_Click(object sender, EventArgs e)
    { 
         
         

        string username = this.username.Text;
        string password = this.password.Text;
        string email = this.email.Text;
         

        string department = this.txt_department.Text;

        string phone = this.tel.Text;
        string office = this.office.Text;
        string fax = this.fax.Text;

        // The argument order must match Register's parameter list: display name third, then
        // office, fax, phone, email, department, the small image, an empty string in the slot
        // after it, title, staff code and intro. The image_big box is not read here.
        int r = UsersHelper.Register(username, password, this.txt_displayname.Text, office, fax, phone, email,
            department, this.image_small.Text, "", this.txt_title.Text,this.txt_staffcode.Text, this.txt_intro.Text );

        // On success, r is passed as the forms-authentication user name when asking for the
        // redirect target, and true is passed as the persistent-cookie argument.
        if (r > 0)
        {
            Response.Redirect(FormsAuthentication.GetRedirectUrl(r.ToString(), true));
            Helper.Refresh("users_users_");
            Helper.Result(this, "注册成功", "default.aspx");
        }
        else
        {
            // A zero or negative result shows the username-exists message and does not redirect.
            Helper.Result(this, "用户名存在");
        }
        
    }
}
}
