/*
 * Picture-upload popup. On click, a file with one of six image extensions (compared in lower case)
 * is saved through AppHelper.SavePicture with 1000 and 800 as its size arguments. The returned
 * path is then written into the opener window's 'src' element, and the popup closes.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

 

public class SimpleUpload : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected FileUpload f;
    protected Button Button1;

    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string ext = System.IO.Path.GetExtension(this.f.FileName).ToLower();
        string pic = "";


        // Any other extension, including an empty one when no file was chosen, does nothing and
        // shows no message.
        if (ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif" || ext == ".bmp" || ext == ".tif")
        {
            pic = AppHelper.SavePicture(f, 1000, 800);

            this.Page.RegisterClientScriptBlock("uploads", "<script>window.opener.document.getElementById('src').value='" + pic + "'; self.close();</script>");
        }
    }
}
