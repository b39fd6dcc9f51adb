/*
 * Second step of the picture upload. It crops the image that Upload stored in Session["orginFile"]
 * to the rectangle posted in x1, x2, y1 and y2. The crop is written to a temp file, and MakeSLT
 * turns that file into a 200 by 250 JPEG under uploads/ in a year-month folder. The new path goes
 * back to the opening window through ResetImg, and with f=self it is also stored for the current
 * user.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.UI.WebControls;

namespace Dotnet.Admin
{
    public class Upload2 : System.Web.UI.Page
    {
        #region 设计器类型代码
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm cropForm;
        protected System.Web.UI.WebControls.Label imgsmall;
        protected System.Web.UI.WebControls.Label imgbig;

        protected System.Web.UI.WebControls.Button Button1;

        #endregion
        #region 初始化
        protected void Page_Load(object sender, System.EventArgs e)
        {




        }
        #endregion

        #region 保存图片
        protected void Button1_Click(object sender, System.EventArgs e)
        {

            // Coordinates arrive as decimal text and are rounded to whole pixels, so 10.6 becomes
            // 11.
            int x1 = Convert.ToInt32(float.Parse(Request.Form["x1"]));
            int x2 = Convert.ToInt32(float.Parse(Request.Form["x2"]));
            int y1 = Convert.ToInt32(float.Parse(Request.Form["y1"]));
            int y2 = Convert.ToInt32(float.Parse(Request.Form["y2"]));

            if (Session["orginFile"] == null)
            {
                return;
            }


            string path = AppHelper.GetAppPath() + @"uploads/" + System.DateTime.Now.ToString("yyyy-MM") + @"/";

            if (!System.IO.Directory.Exists(Server.MapPath(path)))
            {

                System.IO.Directory.CreateDirectory(Server.MapPath(path));

            }

            // The temp file (T prefix) and the final file (S prefix) share this name.
            string filename = System.DateTime.Now.ToString("yyyyMMddhhmmss");

            string tpath = AppHelper.GetAppPath() + @"temp/T" + filename + @".jpg";
            string newpath = path + "S" + filename + ".jpg";
            Bitmap img = new Bitmap(Server.MapPath(Session["orginFile"].ToString()));

            // The crop measures x2 - x1 by y2 - y1, so x1=10, x2=110, y1=20, y2=70 gives a 100 by
            // 50 bitmap, filled pixel by pixel from the source.
            Bitmap bmp = new Bitmap(x2 - x1, y2 - y1);

            for (int i = 0; i < x2 - x1; i++)
            {

                for (int ii = 0; ii < y2 - y1; ii++)
                {
                    bmp.SetPixel(i, ii, img.GetPixel(x1 + i, y1 + ii));

                }
            }


            // The temp file holds BMP data under a .jpg name; Image.FromFile in MakeSLT detects
            // the format from the content.
            bmp.Save(Server.MapPath(tpath), System.Drawing.Imaging.ImageFormat.Bmp);
            bmp.Dispose();
            img.Dispose();
            //把图片剪切后 改变图片大小
            MakeSLT(Server.MapPath(tpath), Server.MapPath(newpath));


            // The opener's ResetImg receives both the new small image path and the original upload
            // path.
            if (Request.QueryString["f"] == "self")
            {
                DBHelper.Instance.ExeNonquery(" update users_users set avtor='" + newpath + "' where uid=" + UserHelper.GetUserId);
                this.Page.RegisterClientScriptBlock("ok",
                "<script>window.opener.ResetImg('" + newpath + "','" + Session["orginFile"].ToString() + "'); alert('更换头像成功，因为系统使用了缓存，您需要退出，重新登录才能给看到效果'); window.close();</script>");
            }
            else
            {


                this.Page.RegisterClientScriptBlock("ok",
              "<script>window.opener.ResetImg('" + newpath + "','" + Session["orginFile"].ToString() + "');  window.close();</script>");

            }
        }
        #endregion
        #region 生成小图

        /// <summary>
        /// 生成小图
        /// </summary>
        /// <param name="oldImagePath">原图片</param>
        /// <param name="newImagePath">生成的图片</param>
        private void MakeSLT(string oldImagePath, string newImagePath)
        {


            int fixedheight = 250;//固定高度
            int fixedwidth = 200;//固定宽度
            int quality = 100;//质量 1-100
            System.Drawing.Image img = System.Drawing.Image.FromFile(oldImagePath);
            // GetThumbnailImage stretches the crop to exactly 200 wide by 250 high, whatever its
            // proportions.
            System.Drawing.Image thumb = img.GetThumbnailImage(fixedwidth, fixedheight, new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
            Bitmap map = new Bitmap(thumb);
            ImageCodecInfo[] Info = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo jpeg = null;
            // Picks the encoder whose MIME type is image/jpeg, so the quality parameter can be
            // passed to Save.
            foreach (ImageCodecInfo icf in Info)
            {
                if (icf.MimeType == "image/jpeg")
                    jpeg = icf;
            }
            EncoderParameters p = new EncoderParameters();
            p.Param[0] = new EncoderParameter(Encoder.Quality, quality);

            map.Save(newImagePath, jpeg, p);
            map.Dispose();
            thumb.Dispose();
            img.Dispose();
        }

        public bool ThumbnailCallback()
        {
            return true;
        }


        #endregion





    }

}
