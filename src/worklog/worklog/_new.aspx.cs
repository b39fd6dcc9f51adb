/*
 * Creates a calendar entry from a modal dialog. Plain events go through Logs.InsertLogData. A
 * meeting (eventtype=meeting) is inserted into outlook_list, which returns its new id, and then
 * gets one outlook_meetingrequest row per listed attendee other than the creator. Both paths clear
 * Session["myoutlook"] and close the dialog with "OK".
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
namespace Worklog.Worklog
{
    public partial class _new : System.Web.UI.Page
    {
        public System.Data.DataTable table = new System.Data.DataTable();
        public int _uid = 0;

        public string _username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            _uid = UserHelper.GetUserId;
            _username = UserHelper.GetUserName;
            // Meeting mode shows the attendee row and disables the public checkbox.
            if (Request.QueryString["eventtype"] == "meeting")
            {
                pnl_meeting.Visible = true;
                cb_ispublic.Enabled = false;
            }
            else
            {
                pnl_meeting.Visible = false;
            }
            if(!IsPostBack)
            {
                string sql = " select defaultpub from worklog_outlook_setting where uid=" + _uid.ToString();
                // A missing settings row or a NULL value defaults to public. Otherwise only "1"
                // checks the box.
                object obj = DBHelper.Instance.ExeScalar(sql);
                if (obj == null || obj == DBNull.Value)
                    cb_ispublic.Checked = true;
                else
                    cb_ispublic.Checked = obj.ToString()=="1"?true:false;
                // Convert.ToDateTime returns DateTime.MinValue for a missing value, so an absent
                // start shows "0001-01-01 00:00".
                TextBoxStart.Text = Convert.ToDateTime(Request.QueryString["start"]).ToString("yyyy-MM-dd HH:mm");
                TextBoxEnd.Text = Convert.ToDateTime(Request.QueryString["end"]).ToString("yyyy-MM-dd HH:mm");
            }
            

        }
         
        protected void ButtonOK_Click(object sender , EventArgs e)
        {
            // Angle brackets are removed from the title and the attendee list before they are used
            // or stored.
            TextBoxName.Text = TextBoxName.Text.Replace("<", "").Replace(">", ""); 
            txt_attantsnames.Text = txt_attantsnames.Text.Replace("<", "").Replace(">", "");
            DateTime start = Convert.ToDateTime(TextBoxStart.Text);
            DateTime end = Convert.ToDateTime(TextBoxEnd.Text);
            string title = "";
            if (Request.QueryString["eventtype"] == "meeting")
            {
                 title = "[meeting request by " + _username + "] " + TextBoxName.Text;
            }
            else
            {
                 title = TextBoxName.Text;
            }

            // Read from the posted hf_color field; a null value becomes "" in the meeting insert.
            string color = Request["hf_color"];
            string ispub = cb_ispublic.Checked ? "1" : "0";

            if (Request.QueryString["eventtype"] == "meeting")
            {
                // ispub is concatenated as the literal 1 or 0. Running select scope_identity() in
                // the same batch makes ExecuteScalar return the new meeting id.
                string sql = "insert into outlook_list(name,starttime,endtime,uid,username,color,ispub,eventtype,attends) values(@name,@starttime,@endtime,@uid,@username,@color," + ispub + ",'meeting',@attends ) select scope_identity() ";
                object objmeetingid;
                using (System.Data.SqlClient.SqlConnection insertConn = new System.Data.SqlClient.SqlConnection(Helper.GetCon()))
                {
                    System.Data.SqlClient.SqlCommand insertCmd = new System.Data.SqlClient.SqlCommand(sql, insertConn);
                    insertCmd.Parameters.AddWithValue("@name", title);
                    insertCmd.Parameters.AddWithValue("@starttime", start.ToString());
                    insertCmd.Parameters.AddWithValue("@endtime", end.ToString());
                    insertCmd.Parameters.AddWithValue("@uid", _uid.ToString());
                    insertCmd.Parameters.AddWithValue("@username", _username ?? "");
                    insertCmd.Parameters.AddWithValue("@color", color ?? "");
                    insertCmd.Parameters.AddWithValue("@attends", txt_attantsnames.Text);
                    insertConn.Open();
                    objmeetingid = insertCmd.ExecuteScalar();
                }
                string attends = txt_attantsnames.Text;
                // ASCII commas and full-width commas and semicolons are all turned into ";" before
                // splitting. For example, "alice，bob;" gives "alice", "bob" and an empty entry,
                // which the check below skips.
                string[] arrAttends = attends.Replace(",", ";").Replace("，", ";").Replace("；", ";").Split(';');
                // One connection and one command are reused for every lookup and insert; the
                // parameters are cleared on each pass.
                System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                cmd.Connection = conn;
                conn.Open();
                foreach (string username in arrAttends)
                {
                    if (!string.IsNullOrEmpty(username))
                    {
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@username", username);
                        cmd.CommandText = "select top 1 uid from users_users  where username=@username"; // 获取对方ID
                        object objMsgUid = cmd.ExecuteScalar();
                        // An unknown username returns null and is skipped, and the creator's own
                        // uid is skipped, so no request is sent to oneself.
                        if (objMsgUid != null)
                        {
                            if (objMsgUid.ToString() != _uid.ToString())
                            {
                                cmd.CommandText = "   insert into outlook_meetingrequest (uid,meetingid) values(" + (objMsgUid != null ? objMsgUid.ToString() : null) + " ," + (objmeetingid != null ? objmeetingid.ToString() : null) + " ) ";
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
                conn.Close();
            }
            else
            {
                global::Worklog.BLL.Logs.InsertLogData(title, start, end, _uid, _username, color, ispub, "event");
            }
            // Cleared after either kind of insert, so the session value no longer reflects the
            // state before this entry.
            Session["myoutlook"] = null;

            
            Modal.Close(this, "OK"); //this sends back "OK" result
        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Modal.Close(this); //cancels the dialog and send a null (empty) result
        }
    }
}
