/*
 * Gives the site's virtual root and saves uploads under uploads/yyyy-MM/ beneath it, with new GUID
 * file names. Both save methods return virtual paths and need a current HttpContext.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

public class AppHelper
{
    /// <summary>
    /// 站点的虚拟根路径(安装时写入 web.config 的 apppath),以 / 结尾
    /// </summary>
    public static string GetAppPath()
    {
        string apppath = Helper.GetWebconfig("apppath");
        // Without apppath, the application path is used with a trailing slash added, so / stays /
        // and /hd becomes /hd/.
        return apppath != "" ? apppath : VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath);
    }

    /// <summary>
    /// 上传目录 uploads/yyyy-MM/ 的虚拟路径,不存在时创建
    /// </summary>
    private static string UploadPath()
    {
        string path = GetAppPath() + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
        Directory.CreateDirectory(HttpContext.Current.Server.MapPath(path));
        return path;
    }

    /// <summary>
    /// 保存上传的文件,返回其地址
    /// </summary>
    public static string SaveFile(FileUpload f)
    {
        // Only the lowercased extension of the client's file name is kept.
        string path = UploadPath() + Guid.NewGuid().ToString("N") + Path.GetExtension(f.FileName).ToLower();
        f.SaveAs(HttpContext.Current.Server.MapPath(path));
        return path;
    }

    /// <summary>
    /// 保存上传的图片(jpg),超过 maxWidth × maxHeight 时等比缩小,返回其地址
    /// </summary>
    public static string SavePicture(FileUpload f, double maxWidth, double maxHeight)
    {
        string path = UploadPath() + Guid.NewGuid().ToString("N") + ".jpg";
        using (System.Drawing.Image img = System.Drawing.Image.FromStream(f.PostedFile.InputStream))
        {
            // The scale never exceeds 1. For example, 2000x1000 into 800x600 gives min(0.4, 0.6) =
            // 0.4, so 800x400. Smaller images keep their size but are still re-encoded as JPEG.
            double rate = Math.Min(1, Math.Min(maxWidth / img.Width, maxHeight / img.Height));
            using (Bitmap bmp = new Bitmap(img, (int)(img.Width * rate), (int)(img.Height * rate)))
            {
                bmp.Save(HttpContext.Current.Server.MapPath(path), ImageFormat.Jpeg);
            }
        }
        return path;
    }
}
