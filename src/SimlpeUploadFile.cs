/*
 * Upload page. The button checks the file extension against the allow_ext value from
 * app_data/allow_ext.xml and saves the file through AppHelper.SaveFile. It then builds an HTML
 * link to the saved path. When the query string has f=worklog, it registers script that passes the
 * link to the parent window and closes the layer dialog.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Data.SqlClient;
using EeekSoft.Web;

public partial class SimlpeUploadFile : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // 获得客户端 的文件名， 纯文件名
       string shortfilename =  System.IO.Path.GetFileName(f.PostedFile.FileName);
       // The extension keeps its leading dot and is lowercased, so "Report.PDF" gives ".pdf",
       // which must appear in the configured text.
       string ext = System.IO.Path.GetExtension(f.FileName).ToLower();
       string allowFileExt =  Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();

       if (!allowFileExt.Contains(ext ))
       {
           Helper.Result(this, "禁止上传" + ext+ "类型的文件");
           return;
       }

        string savePath = AppHelper.SaveFile(this.f);

        string title = TextBox1.Text;
        string link = "";
        // The link text is the HTML-encoded title, or the encoded client file name when the title
        // is empty.
        if (title == "")
        {
            link = " <a target=_blank  href=\"" + savePath +  "\">" + HttpUtility.HtmlEncode(shortfilename) + "</a>";
        }
        else
        {
            link = " <a  target=_blank  href=\"" + savePath +  "\">" + HttpUtility.HtmlEncode(title) + "</a>";
        }



        if (Request.QueryString["f"]  == "worklog")
        {
            string cid = Request.QueryString["cid"];
            // JavaScriptStringEncode escapes quotes and backslashes so the link fits inside the
            // single-quoted argument of parent.SetHtml.
            this.Page.RegisterClientScriptBlock("uploads", "<script>parent.SetHtml('" + HttpUtility.JavaScriptStringEncode(link) + "');  var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index);</script>");

        }
    }
}
