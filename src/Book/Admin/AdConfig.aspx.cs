/*
 * Edits the contents of app_data/ad.xml as plain text, along with an on/off switch stored as the
 * isusead app setting. On first load, Read fills the text box from the file and the check box from
 * the setting, and InitPage shows the panel to match. Saving writes both back and then reads them
 * again, so the page shows what was stored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.IO;

namespace Book.Admin
{
    public class AdConfig : System.Web.UI.Page
    {
        protected CheckBox usead;
        protected Panel pnl;
        protected TextBox txt_ad;
        protected Button Button1;
        protected Button Button3;
        
        /// <summary>
        /// Update writes to this field's path, while Read opens the same file through its own
        /// literal path, so changing one without the other splits reading from writing.
        /// </summary>
        public string xmlpath = "~/app_data/ad.xml";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Read();
                InitPage();
            }



        }

        protected void usead_CheckedChanged(object sender, EventArgs e)
        {
            if (usead.Checked)
            {
                pnl.Visible = true;
            }
            else
            {
                pnl.Visible = false;
            }
        }


        public void Read()
        {
            
            // OpenOrCreate creates an empty file when none exists, so the text box starts empty
            // rather than failing.
            FileStream fs = new FileStream(HttpContext.Current.Server.MapPath("~/app_data/ad.xml"), FileMode.OpenOrCreate, FileAccess.Read);
            StreamReader sr = new StreamReader(fs);
            txt_ad.Text = sr.ReadToEnd();
            sr.Dispose();

            // Only the exact string 1 turns the switch on; any other value turns it off.
            if (WebConfigurationManager.AppSettings["isusead"].ToString() == "1")
            {
                usead.Checked = true;
            }
            else
            {
                usead.Checked = false;
            }


        }
        public void InitPage()
        {
            if (usead.Checked)
            {
                pnl.Visible = true;
            }
            else
            {
                pnl.Visible = false;
            }



        }
 
        protected void Update()
        {
            // The false argument overwrites the file instead of appending to it.
            StreamWriter sw = new StreamWriter(Server.MapPath(xmlpath), false);
            sw.Write(txt_ad.Text);
            sw.Close();


            if (usead.Checked)
            {
                
                Helper.UpdateWebconfig("isusead", "1");

            }
            else
            {


                Helper.UpdateWebconfig("isusead", "0");

            }

        }
        protected void ad_Click(object sender, EventArgs e)
        {
            Helper.Result(this, "无法使用");
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            Update();
            // Reading back after Update reloads the text box and the check box from what was just
            // stored.
            Read();
            Helper.Result(this, "操作成功");
        }

    }
}
