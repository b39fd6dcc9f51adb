/*
 * Two admin pages edit the mail settings kept in ~/app_data/email.xml: Config_Email for SMTP and
 * Config_Email_EWS for an Exchange Web Services account. On first load each reads its values by
 * name through Helper.ReadConfigValue, and the issendmail flag through Helper.GetWebconfig. On
 * save each writes its text boxes into fixed rows of the XML's first table, sets issendmail, and
 * sets isusenetsendmail to 1 on the SMTP page or 0 on the EWS page. Both test buttons save first
 * and then send through the matching Helper method.
 */
using System;
using System.Data;
using System.Net.Mail;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Helpdesk.Admin
{
    public class Config_Email : AdmBase
    {
        #region Local Variable

        protected System.Web.UI.WebControls.CheckBox cb_issendmail;
        protected System.Web.UI.WebControls.TextBox txt_username;
        protected System.Web.UI.WebControls.TextBox txt_pwd;
        protected System.Web.UI.WebControls.TextBox txt_smtp;
        protected System.Web.UI.WebControls.TextBox txt_mail;
        protected System.Web.UI.WebControls.TextBox txt_friendlyname;
        protected System.Web.UI.WebControls.TextBox txt_port;
        protected System.Web.UI.WebControls.CheckBox cb_isssl;
        protected System.Web.UI.WebControls.TextBox txt_organizer;
        protected System.Web.UI.WebControls.TextBox txt_testemail;
        protected System.Web.UI.WebControls.Button save;
        protected System.Web.UI.WebControls.Button test;

        #endregion
        /// <summary>
        /// Both pages use this same file, so their row indexes must agree; row 7 (organizer) is
        /// written by both.
        /// </summary>
        public string xmlpath = "~/app_data/email.xml";

        #region Init
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                // Only the exact string "1" ticks the box; any other stored value leaves it
                // unticked.
                cb_issendmail.Checked = "1" == Helper.GetWebconfig("issendmail").ToString() ? true : false;
                Read();
            }
        }
        #endregion

        #region Other Function

        public void Read()
        {

            // Read looks values up by name, while Update writes by row position, so the order of
            // entries in the XML file must match the indexes used there.
            System.Data.DataTable dt = Helper.ReadConfigXml(this.xmlpath);

            this.txt_username.Text = Helper.ReadConfigValue(dt, "username").ToString();
            this.txt_pwd.Text = Helper.ReadConfigValue(dt, "password").ToString();
            this.txt_smtp.Text = Helper.ReadConfigValue(dt, "smtp").ToString();
            this.txt_mail.Text = Helper.ReadConfigValue(dt, "mail").ToString();
            this.txt_friendlyname.Text = Helper.ReadConfigValue(dt, "friendlyname").ToString();
            this.txt_port.Text = Helper.ReadConfigValue(dt, "port").ToString();
            this.cb_isssl.Checked = "1" == Helper.ReadConfigValue(dt, "isssl").ToString() ? true : false;
            this.txt_organizer.Text = Helper.ReadConfigValue(dt, "organizer").ToString();

        }

        /// <summary>
        /// Overwrites column 1 of rows 0 to 7 in the first table, in order: username, password,
        /// smtp, mail, friendlyname, port, isssl, organizer. The whole DataSet is then written back
        /// over the file, keeping the rows this page does not edit.
        /// </summary>
        protected void Update()
        {

            DataSet ds = Helper.Readxml(this.xmlpath);

            ds.Tables[0].Rows[0][1] = this.txt_username.Text;

            ds.Tables[0].Rows[1][1] = this.txt_pwd.Text;
            ds.Tables[0].Rows[2][1] = this.txt_smtp.Text;

            ds.Tables[0].Rows[3][1] = this.txt_mail.Text;

            ds.Tables[0].Rows[4][1] = this.txt_friendlyname.Text;

            ds.Tables[0].Rows[5][1] = this.txt_port.Text;
            // Stored as "1" or "0", the values Read compares against.
            ds.Tables[0].Rows[6][1] = this.cb_isssl.Checked ? "1" : "0";

            ds.Tables[0].Rows[7][1] = this.txt_organizer.Text;

            ds.WriteXml(Server.MapPath(this.xmlpath));
        }
        #endregion
        protected void save_Click(object sender, System.EventArgs e)
        {
            Update();

            Helper.UpdateWebconfig("issendmail", this.cb_issendmail.Checked ? "1" : "0");

			// Saving on this page selects the SMTP settings; the EWS page sets the same key to 0.
			Helper.UpdateWebconfig("isusenetsendmail", "1");

            Helper.Result(this, "操作成功");
        }

        protected void test_Click(object sender, System.EventArgs e)
        {
            // Saving first makes the test use the values on screen even if save was never clicked;
            // the issendmail and isusenetsendmail keys are left unchanged by a test.
            Update();

            Helper.SendmailViaNet(this.txt_testemail.Text, "预定测试邮件", "您收到此邮件说明邮件配置正确");
            Helper.Result(this, "系统已经发送邮件，请检测收件箱");
        }
    }
}

namespace Appform.Admin
{
    public class Config_Email_EWS : AdmBase
    {
        #region Locak Varible
        protected System.Web.UI.WebControls.CheckBox cb_issendmail;
        protected System.Web.UI.WebControls.TextBox txt_ews_username;
        protected System.Web.UI.WebControls.TextBox txt_ews_password;
        protected System.Web.UI.WebControls.TextBox txt_ews_domain;

        protected System.Web.UI.WebControls.TextBox txt_ews_mail;

        protected System.Web.UI.WebControls.TextBox txt_organizer;

        protected System.Web.UI.WebControls.DropDownList ddl_ews_exchangeversion;

        protected System.Web.UI.WebControls.TextBox txt_ews_exchangewebservice;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.TextBox txt_text;
        protected System.Web.UI.WebControls.Button btn_test;

        #endregion
        public string xmlpath = "~/app_data/email.xml";
        #region Init

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                cb_issendmail.Checked = "1" == Helper.GetWebconfig("issendmail").ToString() ? true : false;
                Read();
            }
        }

        #endregion

        #region Other Funcion

        public void Read()
        {

            System.Data.DataTable dt = Helper.ReadConfigXml(this.xmlpath);


            this.txt_ews_username.Text = Helper.ReadConfigValue(dt, "ews_username").ToString();
            this.txt_ews_password.Text = Helper.ReadConfigValue(dt, "ews_password").ToString();
            this.txt_ews_domain.Text = Helper.ReadConfigValue(dt, "ews_domain").ToString();

            this.txt_ews_mail.Text = Helper.ReadConfigValue(dt, "ews_mail").ToString();
            this.txt_ews_exchangewebservice.Text = Helper.ReadConfigValue(dt, "ews_exchangewebservice").ToString();

            this.txt_organizer.Text = Helper.ReadConfigValue(dt, "organizer").ToString();

            // FindByValue returns null when the stored version is not in the list; the exception
            // this throws is swallowed, so the list keeps its default selection.
            try
            {
                string version = Helper.ReadConfigValue(dt, "ews_exchangeversion").ToString();
                this.ddl_ews_exchangeversion.Items.FindByValue(version).Selected = true;


            }
            catch
            {

            }


        }

        /// <summary>
        /// Writes rows 7 to 13 of the shared table: organizer, then username, password, domain, web
        /// service URL, version and mail. Rows 0 to 6, which belong to the SMTP page, are written
        /// back as read.
        /// </summary>
        public void update()
        {

            DataSet ds = Helper.Readxml(this.xmlpath);

            ds.Tables[0].Rows[7][1] = this.txt_organizer.Text;//organizer

            ds.Tables[0].Rows[8][1] = this.txt_ews_username.Text;

            ds.Tables[0].Rows[9][1] = this.txt_ews_password.Text;

            ds.Tables[0].Rows[10][1] = this.txt_ews_domain.Text;

            ds.Tables[0].Rows[11][1] = this.txt_ews_exchangewebservice.Text;
            ds.Tables[0].Rows[12][1] = this.ddl_ews_exchangeversion.SelectedItem.Value;

            ds.Tables[0].Rows[13][1] = this.txt_ews_mail.Text;
            ds.WriteXml(Server.MapPath(this.xmlpath));


        }
        #endregion

        protected void Button1_Click(object sender, System.EventArgs e)
        {

            update();
            Helper.UpdateWebconfig("issendmail", this.cb_issendmail.Checked ? "1" : "0");
            // Saving on this page selects EWS sending by setting isusenetsendmail to 0.
            Helper.UpdateWebconfig("isusenetsendmail", "0");
            Helper.Result(this, "保存成功");
        }

        protected void btn_test_Click(object sender, System.EventArgs e)
        {
            // Saves first so that the test mail goes out with the settings just entered.
            update();

            Helper.SendmailViaEWS(txt_text.Text, "test email", "你能收到此封邮件说明邮件配置正确。");

            Helper.Result(this, "请检查邮箱");

        }
    }
}
