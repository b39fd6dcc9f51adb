/*
 * Admin page that applies the same optional fields (password, department, fax, office) to several
 * users at once. update_Click reads comma-separated user ids from the uids query string. It builds
 * one UPDATE per valid id, holding only the non-empty fields, and sends the whole batch to
 * DBHelper in a single call. Text values are quote-escaped by SqlEscape, and the password is
 * encrypted with Helper.Encrypt first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Text;

namespace Vote.Admin
{
    public class EditUser_batch : AdmBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox username;
        protected TextBox password;
        protected TextBox confirmpassword;
        protected TextBox email;
        protected TextBox txt_department;
        protected Literal lt_dept;
        protected TextBox txt_displayname;
        protected TextBox tel;
        protected TextBox fax;
        protected TextBox office;
        protected TextBox txt_title;
        protected TextBox txt_staffcode;
        protected TextBox image_small;
        protected TextBox image_big;
        protected Button update;

        protected void Page_Load(object sender, EventArgs e)
        {
            VoteHelper.SetPopDept(lt_dept);
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside an N'...' literal; for example, O'Neil
        /// becomes O''Neil, and null becomes an empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void update_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder()    ;
            string uids = "";
            string password0 =SqlEscape(Helper.Encrypt(password.Text));
            string department0 =SqlEscape(txt_department .Text) ;
            string fax0=SqlEscape(fax.Text);
            string office0=SqlEscape(office.Text);
            // The password test uses the raw password.Text, because password0 already holds the
            // encrypted text.
            if( department0=="" && password.Text =="" && fax0==""  &&  office0=="" )
            {
                Helper.Result(this, "所有信息都为空，系统忽略更新");
                return;
            }

            // A missing or empty uids parameter ends the click silently, with no message.
            if (!String.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                uids = Request.QueryString["uids"];
            }
            else
            {
                return;
            }
            string[] uidArray=uids.Split(',');

            foreach (string uid in uidArray)
            {
                int uidValue;
                // Ids that are not integers are skipped, so uids of "3,x,5" updates users 3 and 5
                // only.
                if (!int.TryParse(uid, out uidValue))
                {
                    continue;
                }

                sb.Append("  update users_users set  ");
                if(password.Text!="")
                {
                    sb.Append(" password=N'"+password0+ "' , " );
                }

                if(department0!="")
                {
                    sb.Append(" department=N'"+department0+ "' , ");
                }
                if (fax0!="")
                {
                    sb.Append(" fax=N'"+fax0+ "' , " );
                }

                if (office0!="")
                {
                    sb.Append(" office=N'"+office0+ "' , " );
                 }
                // createdate is always set and always comes last. This closes the SET list and
                // absorbs the trailing comma of each optional field; with only fax 123 and uid 3
                // the statement is update users_users set fax=N'123' , createdate=getdate() where
                // uid=3.
                sb.Append(" createdate=getdate() ");
                sb.Append(" where uid="+uidValue);
            }
            // If no id parsed, the builder stays empty, and nothing runs or is reported.
            if (sb.ToString() != "")
            {
                DBHelper.Instance.ExeNonquery(sb.ToString());
                Helper.Result(this, "操作成功");
            }


        }
    }
}
