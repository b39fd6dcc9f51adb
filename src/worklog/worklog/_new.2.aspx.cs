namespace Worklog.Worklog
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    using global::Worklog.BLL;
using System.Data.SqlClient;

    public partial class _new : System.Web.UI.Page
    {
        public DataTable table = new DataTable();
        public int _uid = 0;
        public string _username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            _uid = UserHelper.GetUserId;
            _username = UserHelper.GetUserName;

            if (Request.QueryString["eventtype"] == "meeting")
            {
                this.pnl_meeting.Visible = true;
                cb_ispublic.Enabled = false;
            }
            else
            {
                this.pnl_meeting.Visible = false;
            }

            if (!IsPostBack)
            {
                string getdefaultpubsql = " select defaultpub from worklog_outlook_setting where uid=" + _uid;
                object defaultpub = DBHelper.Instance.ExeScalar(getdefaultpubsql);
                if (defaultpub == null || defaultpub == DBNull.Value)
                {
                    cb_ispublic.Checked = true;
                }
                else
                {
                    cb_ispublic.Checked = (Convert.ToString(defaultpub) == "1" ? true : false);
                }

                TextBoxStart.Text = Convert.ToDateTime(Request.QueryString["start"]).ToString("yyyy-MM-dd HH:mm");
                TextBoxEnd.Text = Convert.ToDateTime(Request.QueryString["end"]).ToString("yyyy-MM-dd HH:mm");
            }
        }

        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void ButtonOK_Click(object sender, EventArgs e)
        {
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

            string color = Request["hf_color"];
            string public_s = (cb_ispublic.Checked == true ? "1" : "0");

            if (Request.QueryString["eventtype"] == "meeting")
            {
                string sql = "insert into outlook_list(name,starttime,endtime,uid,username,color,ispub,eventtype,attends) values(N'" + SqlEscape(title) + "',N'" + start + "',N'" + end + "',N'" + _uid + "',N'" + SqlEscape(_username) + "','" + SqlEscape(color) + "'," + public_s + ",'"
                    + "meeting" + "','" + SqlEscape(txt_attantsnames.Text) + "' ) select scope_identity() ";

                object neweventid = DBHelper.Instance.ExeScalar(sql);


                string deliaccount = txt_attantsnames.Text;
                string[] deliusers = deliaccount.Replace(",", ";").Replace("，", ";").Replace("；", ";").Split(';');
                SqlConnection conn = new SqlConnection(Helper.GetCon());
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                conn.Open();
                foreach (var deliuser in deliusers)
                {
                    if (!string.IsNullOrEmpty(deliuser))
                    {
                        cmd.CommandText = "select top 1 uid from users_users  where username='" + SqlEscape(deliuser) + "'";
                        object duid = cmd.ExecuteScalar();
                        if (duid != null)
                        {
                            if (duid.ToString() != _uid.ToString())
                            {
                                cmd.CommandText = "   insert into outlook_meetingrequest (uid,meetingid) values(" + duid + " ," + neweventid + " ) ";
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
                conn.Close();

            }
            else
            {
                Logs.InsertLogData(title, start, end, _uid, _username, color, public_s, "event");

            }
            Session["myoutlook"] = null;
            Modal.Close(this, "OK");

        }

        protected void ButtonCancel_Click(object sender, EventArgs e)
        {
            Modal.Close(this);
        }
}
}
