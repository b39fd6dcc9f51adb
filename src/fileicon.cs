/*
 * Maps a file extension to an icon path under /icon for attachment lists. GetIcon lowercases and
 * trims the extension, which must include the leading dot, and matches it in a single switch. A
 * null extension, or any extension not listed, gets the unknown icon.
 */
using System;


/// <summary>
/// 附件列表图标对应
/// </summary>
public class FileIcon
{
    public FileIcon()
    {
      

       

    }

    public static string GetIcon(string ext)
    {
        // Null skips this step and falls to the default case; for example, " .DOCX" becomes
        // ".docx" and gets the Word icon.
        if (ext != null)
            ext = ext.ToLower().Trim();

        switch (ext)
        {
            case ".mdb":
                return "/icon/access.png";
            case ".xls":
            case ".xlst":
                return "/icon/excel.PNG";
            case ".htm":
            case ".mht":
            case ".html":
            case ".aspx":
            case ".asp":
                return "/icon/html.PNG";
            case ".xml":
                return "/icon/InfoPath.PNG";
            case ".jpg":
            case ".jpeg":
            case ".png":
            case ".bmp":
            case ".gif":

                return "/icon/jpg.png";
            case ".rft":
            case ".txt":
                return "/icon/notebook.png";
            case ".pdf":
                return "/icon/pdf.gif";
            case ".ppt":
            case ".pptx":
                return "/icon/powerpoint.PNG";
            case ".rar":
            case ".zip":
                return "/icon/rar.PNG";
            case ".vsd":
                return "/icon/visio.PNG";
            case ".doc":
            case ".docx":
                return "/icon/word.png";
            case ".wmv":
            case ".mp3":
            case ".ra":
            case ".rm":
            case ".wav":
                return "/icon/wmv.png";
            case ".cs":
            case ".vb":
                return "/icon/cs.png";
            case ".js":
                return "/icon/js.png";
            case ".css":
                return "/icon/css.png";
            // Unlisted extensions such as .xlsx or .pptm end up here.
            default:
                return "/icon/unknow.png";
        }//end switch
    }
}
