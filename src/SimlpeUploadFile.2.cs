using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class SimlpeUploadFile : System.Web.UI.Page
{
    protected HtmlForm form1;
    protected FileUpload f;
    protected Button Button1;
    protected TextBox TextBox1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// 上传照片
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click(object sender, EventArgs e)
    {

        string filename = System.IO.Path.GetFileName(f.PostedFile.FileName);
        string ext = System.IO.Path.GetExtension(f.FileName).ToLower();
        string allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();
        if (!allow_ext.Contains(ext))
        {
            Helper.Result(this, "禁止上传" + ext + "类型的文件");
            return;
        }
        string saveToPath = AppHelper.SaveFile(f);

        string title = TextBox1.Text;

        string js = "";

        if (title == "")
        {
            js = " <a target=_blank  href=\"" + saveToPath + "\">" + filename + "</a>";
        }
        else
        {
            js = " <a  target=_blank  href=\"" + saveToPath + "\">" + title + "</a>";

        }
        if (Request.QueryString["f"] == "worklog")
        {

            string cid = Request.QueryString["cid"];
            Page.RegisterClientScriptBlock("uploads", "<script>parent.SetHtml('" + js + "');  var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index);</script>");

        }
    }
}
