/*
 * Admin text editor for one file under the site root. Page_Load maps the f query parameter to a
 * physical path and shows the file's text on first load; btnsave_Click writes the posted hf_value
 * back to that file. The filename field is rebuilt in Page_Load on every request, and Page_Load
 * runs before the click handler, so a save uses the path checked on that same postback.
 */
using System;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Vote.Admin
{
    public class File_Edit : AdmBase
    {
        protected HtmlForm form1;
        protected Literal lt;
        protected HiddenField hf_value;
        protected Button btn_save;

        string filename = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            filename = Request.MapPath(Server.UrlDecode(Request.QueryString["f"]));
            // A path outside the application root clears filename, so both reading and saving then
            // do nothing.
            if (!IsUnderRoot(filename, Server.MapPath("~/")))
            {
                filename = "";
            }
            if (!UserHelper.IsInRole("administrators"))
            {

                Response.Redirect("../deny.aspx");
            }
            if (!VoteHelper.EnableWebMgrFile())
            {
                Helper.Result(this, "系统管理员禁用了文件在线管理，要启用，请将app_data/too.xml里的enableWebMgrFile设置为1");
                return;
            }
            if (!Page.IsPostBack)
            {
                if (!String.IsNullOrEmpty(filename))
                {
                    lt.Text = File.ReadAllText(filename);
                }

            }
        }

        /// <summary>
        /// Normalises both paths and adds a trailing separator to the root, so a root of C:\site
        /// does not accept C:\site2\a.txt; the comparison ignores case.
        /// </summary>
        private static bool IsUnderRoot(string path, string root)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }
            string full = Path.GetFullPath(path);
            string baseDir = Path.GetFullPath(root);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            return full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        protected void btnsave_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(filename))
            {
                return;
            }
            // Always writes UTF-16 (Encoding.Unicode), whatever encoding the file had before.
            File.WriteAllText(filename, hf_value.Value, Encoding.Unicode);
            Helper.ResultRefresh(this, "操作成功");

        }
    }
}
