/*
 * Shows one user's profile, chosen by the id query value, in form fields. On first load, the
 * department list is bound from DeptHelper.GetDept. RestoreMyInfo then reads the user's row and
 * fills the text boxes, selections, flag boxes and avatar link, so the list must be bound before
 * RestoreMyInfo can select a department in it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;



namespace Portal.Addin.stafflist
{
    public class userdetail : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Panel pnlsearchresult;
        protected TextBox samaccountname;
        protected Label avtor;
        protected DropDownList department;
        protected TextBox office;
        protected TextBox displayname;
        protected TextBox title;
        protected TextBox staffcode;
        protected TextBox staffcode1;
        protected TextBox fax;
        protected TextBox tel;
        protected TextBox mail;
        protected DropDownList sex;
        protected CheckBox ismgr;
        protected CheckBox issec;
        protected CheckBox isstaff;
        protected HtmlTable Table1;
        protected TextBox company;
        protected TextBox jobinfo;
        protected Label lbl_edit;
        protected Label lbl_add;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataTable dt_dept = DeptHelper.GetDept();
                department.DataSource = dt_dept;
                department.DataTextField = "catname";
                department.DataValueField = "catname";

                department.DataBind();

                RestoreMyInfo();
            }


        }

        public void RestoreMyInfo()
        {
            // int.Parse turns the id into a number before it goes into the SQL, so a missing or
            // non-numeric id throws before any query runs.
            SqlDataReader reader= DBHelper.Instance.ExeDataReader("  select * from users_users where uid=" + int.Parse(Request.QueryString["id"]));

               
                // The single Read moves to the first row. HasRows then decides whether any field
                // is filled.
                reader.Read();

                if (reader.HasRows)
                {
                    samaccountname.Text = reader["username"].ToString();
                    office.Text = reader["office"].ToString();
                    displayname.Text = reader["displayname"].ToString();
                    staffcode.Text = reader["staffcode"].ToString();
                    tel.Text = reader["tel"].ToString();
                    mail.Text = reader["email"].ToString();
                    // Both selections share one try block, so a department with no matching item
                    // also skips setting the sex: FindByValue returns null, and the dereference
                    // throws into the empty catch.
                    try
                    {
                        department.Items.FindByValue(reader["department"].ToString()).Selected = true;
                        sex.Items.FindByValue(reader["sex"].ToString()).Selected = true;
                    }
                    catch
                    {

                    }

                    // The ../ prefix makes the stored avatar path relative to the folder above
                    // this page.
                    string avtorpath = "../" + reader["avtor"].ToString();


                    // The path is attribute-encoded because it is placed inside the quoted href
                    // and src attributes.
                    string encodedAvtorPath = HttpUtility.HtmlAttributeEncode(avtorpath);

                    this.avtor.Text = "<a href=\"" + encodedAvtorPath + "\" target=_blank><img src=\"" + encodedAvtorPath + "\"></a>";


                    // Each flag is ticked only for the exact value 1.
                    issec.Checked = reader["issec"].ToString() == "1" ? true : false;
                    ismgr.Checked = reader["ismgr"].ToString() == "1" ? true : false;
                    isstaff.Checked = reader["isstaff"].ToString() == "1" ? true : false;


                    this.title.Text = reader["title"].ToString();
                    this.company.Text = reader["company"].ToString();
                }
                // The reader is closed only after every field is read, because the values come
                // from its open row.
                reader.Close();
            
        }
    }
}
