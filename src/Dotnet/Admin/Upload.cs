/*
 * First step of a picture upload. The posted file is saved through AppHelper.SavePicture with the
 * values 1000 and 900, its path is kept in Session["orginFile"], and the browser is sent on to
 * upload2.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;


namespace Dotnet.Admin
{
    public class Upload : System.Web.UI.Page
    {
        #region 设计器代码
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.FileUpload f;
        protected System.Web.UI.WebControls.Button Button1;

        #endregion
        #region 初始化
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region 上传图片
        protected void Button1_Click(object sender, System.EventArgs e)
        {
            if (f.HasFile)
            {

                string savepath = AppHelper.SavePicture(f, 1000d, 900d);

                // Upload2 reads this session key to find the source image, and its save returns
                // early when the key is missing.
                Session["orginFile"] = savepath;

                // The f=self flag is passed on so that Upload2 also writes the result into the
                // current user's avtor column.
                if (Request.QueryString["f"] == "self")
                {
                    Response.Redirect("upload2.aspx?f=self");
                }
                else
                {
                    Response.Redirect("upload2.aspx");
                }
            }
        }
        #endregion







    }
}
