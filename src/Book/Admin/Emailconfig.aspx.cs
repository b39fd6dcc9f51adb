/*
 * Admin page for viewing and saving mail settings. On first load it reads the send-mail flag from
 * the web config and fills the text boxes from an XML file through Read. Button1 saves through
 * Update: the box values go back into the XML file, the flag goes back to the web config, and Read
 * runs again. Button2 sends a test mail to the typed address. Read and Update both use the xmlpath
 * field, so they always touch the same file.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Book.Admin
{
    public class Emailconfig : System.Web.UI.Page
    {
        /// <summary>
        /// App-relative path. Read hands it to Helper unchanged, while Update maps it with
        /// Server.MapPath before writing.
        /// </summary>
        public string xmlpath = "~/app_data/email.xml";

        protected System.Web.UI.WebControls.CheckBox cb_issendmail;
        protected System.Web.UI.WebControls.TextBox txt_username;
        protected System.Web.UI.WebControls.TextBox txt_pwd;
        protected System.Web.UI.WebControls.TextBox txt_smtp;
        protected System.Web.UI.WebControls.TextBox txt_mail;
        protected System.Web.UI.WebControls.TextBox txt_friendlyname;
        protected System.Web.UI.WebControls.TextBox txt_port;
        protected System.Web.UI.WebControls.TextBox txt_testemail;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;
		#region Page handlers
		
		protected void Page_Load(object sender, EventArgs e)
		{
			// The boxes are filled only on the first request. If they were refilled on postback,
			// Page_Load would overwrite the user's edits before Button1_Click reads them.
			if(!IsPostBack)
			{
                cb_issendmail.Checked = Helper.GetWebconfig("issendmail").ToString() == "1";
				Read();
			}
		}
		
        public void Read()
        {
            System.Data.DataTable dt = Helper.ReadConfigXml(xmlpath);
            txt_username.Text = Helper.ReadConfigValue(dt, "username").ToString();
            txt_pwd.Text = Helper.ReadConfigValue(dt, "password").ToString();
            txt_smtp.Text = Helper.ReadConfigValue(dt, "smtp").ToString();
            txt_mail.Text = Helper.ReadConfigValue(dt, "mail").ToString();
            txt_friendlyname .Text = Helper.ReadConfigValue(dt, "friendlyname").ToString();
            txt_port.Text = Helper.ReadConfigValue(dt, "port").ToString();
        }
        /// <summary>
        /// Update writes by row position, while Read looks values up by key. Rows 0 to 5 of the
        /// first table must hold username, password, smtp, mail, friendlyname and port in that
        /// order, with the value in column 1. A file with fewer than six rows throws.
        /// </summary>
        protected void Update()
        {
            DataSet ds = Helper.Readxml(xmlpath);
            ds.Tables[0].Rows[0][1] = txt_username.Text;
            ds.Tables[0].Rows[1][1] = txt_pwd.Text;
            ds.Tables[0].Rows[2][1] = txt_smtp.Text;
            ds.Tables[0].Rows[3][1] = txt_mail.Text;
            ds.Tables[0].Rows[4][1] = txt_friendlyname.Text;
            ds.Tables[0].Rows[5][1] = txt_port.Text;
            ds.WriteXml(Server.MapPath(xmlpath));
            // The flag is stored as "1" or "0", which matches the == "1" test in Page_Load.
            Helper.UpdateWebconfig("issendmail", cb_issendmail.Checked ? "1" : "0");
        }
        #endregion

        protected void Button1_Click(object sender, EventArgs e)
        {
            Update();
            // Re-reading makes the boxes show what was actually written.
            Read();
            Helper.Result(this, "操作成功");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Update is not called here, so edits not yet saved with Button1 do not reach the
            // saved configuration first.
            Helper.Sendmail(txt_testemail.Text, "预定测试邮件", "您收到此邮件说明邮件配置正确");
        }
    }
}
