/*
 * Upload step of an image-crop flow. Button1_Click saves the posted picture through
 * AppHelper.SavePicture with arguments 1000 and 900, stores the returned path in
 * Session["orginFile"], and redirects to upload2.aspx, which crops from that path. Nothing happens
 * if no file was posted.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
namespace Zennemex.Admin
{
    public class	Upload : AdmBase
    {
        protected HtmlForm form1;
        protected FileUpload f;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (f.HasFile)
            {
                string savepath = AppHelper.SavePicture(f, 1000, 900);
                Session["orginFile"] = savepath;
                Response.Redirect("upload2.aspx");
            }
        }
    }
}
