/*
 * Sends an internal message, one title and body, to every user named in a text box, and can also
 * send it by email. On first load the recipient box can be filled from a URL-decoded username
 * query value. On submit the names are split on ASCII or full-width commas and semicolons, and
 * each non-empty name is looked up by display name. A match is stored as an unread row in
 * worklog_msg, and mailed when both the global mail switch and the checkbox are on. The sender id
 * is read on every load, postbacks included, into a field the submit handler uses.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Worklog.Worklog
{
    public class SendMsg : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox txt_auditpeople;
        protected HiddenField hf_uid;
        protected TextBox txt_title;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txt_comm;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button btnsubmit;
        protected CheckBox cb_sendmail;

        /// <summary>
        /// Set in Page_Load on every request, which runs before btnsubmit_Click, so the handler
        /// sees the current user.
        /// </summary>
        int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["username"] != null)
                {
                    txt_auditpeople.Text = Server.UrlDecode(Request.QueryString["username"]);
                }
            }
        }

        protected void btnsubmit_Click(object sender, EventArgs e)
        {
            string username = txt_auditpeople.Text;
            // Example: "Tom，Ann；Bob" becomes "Tom;Ann;Bob", giving three names. Empty pieces from
            // doubled or trailing separators are skipped below. Spaces are kept, so "Tom; Ann"
            // looks up " Ann".
            username = username.Replace(",", ";").Replace("，", ";").Replace("；", ";");
            string title = txt_title.Text;


            string[] people = username.Split(';');
            foreach (string person in people)
            {
                if (person != "")
                {
                    SendMessage(uid, person, title);
                }
            }

            // The success message is reported after the loop whatever happened for each name.
            Utility.Helper.Result(this, "操作成功");
        }

        /// <summary>
        /// 通过uid发送消息
        /// </summary>
        public void SendMessage(int fromUid, string username, string title)
        {
            // Quotes in the name are doubled before it goes into the SQL text. When several users
            // share the display name, only the first returned row is used.
            DataSet dsName = DBHelper.Instance.ExeDataSet(" select uid,email from users_users where displayname='" + username.Replace("'", "''") + "'");

            if (dsName.Tables[0].Rows.Count == 0)
            {
                // An unknown name reports a message, and the loop goes on with the remaining
                // names.
                Utility.Helper.Result(this, "没用" + username + "用户");
            }
            else if (dsName.Tables[0].Rows.Count > 0)
            {
                int uid = int.Parse(dsName.Tables[0].Rows[0]["uid"].ToString());
                string email = dsName.Tables[0].Rows[0]["email"].ToString();

                // This guard covers only the insert; the mail step below sits outside it.
                if (uid > 0)
                {
                    string subject = title;
                    string content = txt_comm.Text; ;

                    SqlParameter[] parameters ={
													 new SqlParameter("@fromid",fromUid), 
													 new SqlParameter("@toid",uid),
													 new SqlParameter("@subject",subject),
													 new SqlParameter("@content",content),
                                                     new SqlParameter("@senddate",DateTime.Now)
                                                 };
                    // The message is stored as unread (isread 0) and stamped with the web server's
                    // current time.
                    string sql = @" insert into worklog_msg(fromid,toid,subject,content,isread,senddate) values(@fromid,@toid ,@subject ,@content , 0,@senddate);  select scope_identity() ";
                    DBHelper.Instance.ExeScalar(sql, parameters);
                }

                if (Utility.Helper.IsSendmail)
                {

                    if (cb_sendmail.Checked)
                    {
                        Utility.Helper.Sendmail(email, title, txt_comm.Text);
                    }
                }
            }

        }
    }
}
