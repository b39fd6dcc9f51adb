/*
 * Crop step that follows upload.aspx. Button1_Click reads the selection corners x1, y1, x2, y2
 * from the posted form and copies that rectangle of the image in Session["orginFile"] into a temp
 * file. It turns the crop into a 200 by 250 JPEG thumbnail under a per-month uploads folder. It
 * then calls the opener window's ResetImg with the thumbnail and original paths and closes the
 * popup.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Zennemex.Admin
{
    public class	Upload2 : AdmBase
    {
        protected HtmlHead Head1;
        protected HtmlForm cropForm;
        protected Label imgsmall;
        protected Label imgbig;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Coordinates arrive as floats and are rounded by Convert.ToInt32, which rounds halves
            // to even, so 10.5 becomes 10 and 11.5 becomes 12.
            int x1 = Convert.ToInt32(float.Parse(Request.Form["x1"]));
            int x2 = Convert.ToInt32(float.Parse(Request.Form["x2"]));
            int y1 = Convert.ToInt32(float.Parse(Request.Form["y1"]));
            int y2 = Convert.ToInt32(float.Parse(Request.Form["y2"]));

            if (Session["orginFile"] == null)
            {
                return;
            }
            string monthFolder = AppHelper.GetAppPath() + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            if (!Directory.Exists(Server.MapPath(monthFolder)))
            {
                Directory.CreateDirectory(Server.MapPath(monthFolder));
            }

            string filenameb = DateTime.Now.ToString("yyyyMMddhhmmss") ;
            string filenameS = AppHelper.GetAppPath() + "temp/T" + filenameb + ".jpg";

            string filenameSms = monthFolder+"S"+filenameb + ".jpg";
            Bitmap bp = new Bitmap(Server.MapPath(Session["orginFile"].ToString()));
            // The crop measures x2 - x1 by y2 - y1 pixels. With x1 = 10, x2 = 210, y1 = 0 and y2 =
            // 150, the copy is 200 by 150 and starts at source pixel (10, 0).
            Bitmap bp2 = new Bitmap(x2 - x1, y2 - y1);
            for (int i = 0; i < x2 - x1; i++)
                for (int j = 0; j < y2 - y1; j++)
                {
                    bp2.SetPixel(i, j, bp.GetPixel(x1 + i, y1 + j));
                }
            // The intermediate crop is written in BMP format even though its name ends in .jpg;
            // MakeSLT then loads it from that temp path.
            bp2.Save(Server.MapPath(filenameS), System.Drawing.Imaging.ImageFormat.Bmp);
            bp2.Dispose();
            bp.Dispose();
           MakeSLT(Server.MapPath(filenameS), Server.MapPath(filenameSms));
           this.Page.RegisterClientScriptBlock("ok", "<script>window.opener.ResetImg('" + filenameSms + "','" + Session["orginFile"].ToString() + "');  window.close();</script>");
        }

        /// <summary>
        /// Resizes to a fixed 200 by 250 whatever the crop's shape. It saves with the last listed
        /// encoder whose MIME type is image/jpeg, using the KB value of 100 as the JPEG quality.
        /// </summary>
        private void MakeSLT(string oldImagePath, string newImagePath)
        {
            int NEW_WIDTH = 200;//生成后的宽度
            int NEW_HEIGHT = 250;//生成后的高度
            int KB = 100;//KB值越小质量越差，清晰度越低
            //1）原始 Image 対象を作成する
            System.Drawing.Image img = System.Drawing.Image.FromFile(oldImagePath);
            //2）Image オブジェクトのサムネイル イメージを作成する
            System.Drawing.Image imgout = img.GetThumbnailImage(NEW_WIDTH, NEW_HEIGHT, new
            System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
            //3）Image オブジェクトからサムネイル イメージを 100% に作成する
            Bitmap bmp = new Bitmap(imgout);
            //jpeg Encoderオブジェクトを取得する
            ImageCodecInfo[] CodecInfo = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo jpegEncoder = null;
            foreach (ImageCodecInfo codec in CodecInfo)
            {
                if (codec.MimeType == "image/jpeg") jpegEncoder = codec;
            }
            EncoderParameters encoderParams = new EncoderParameters();
            //設定品質だよ〜
            encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, KB);
            bmp.Save(newImagePath, jpegEncoder, encoderParams);//保存
            bmp.Dispose();
            imgout.Dispose();
            img.Dispose();
        }

        /// <summary>
        /// GetThumbnailImage needs this as its abort delegate; it only returns true.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return true;
        }
    }
}
