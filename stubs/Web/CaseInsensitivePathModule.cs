// Host stand-in, written for this project: IIS resolves paths case-insensitively and the code links pages in
// other cases than their file names (plan_lights.aspx for Plan_Lights.aspx). Mono on Linux does not, so this
// module maps a request path whose file is missing to the file that matches it case-insensitively.
using System;
using System.IO;
using System.Web;

namespace Stubs
{
    public class CaseInsensitivePathModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.BeginRequest += delegate
            {
                HttpContext context = app.Context;
                string path = context.Request.FilePath;
                string physical = context.Request.PhysicalPath;
                if (File.Exists(physical) || Directory.Exists(physical))
                {
                    return;
                }
                string root = HttpRuntime.AppDomainAppPath;
                string current = root;
                string relative = path.Substring(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/').Length);
                foreach (string part in relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string match = null;
                    if (Directory.Exists(current))
                    {
                        foreach (string entry in Directory.GetFileSystemEntries(current))
                        {
                            if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
                            {
                                match = entry;
                                break;
                            }
                        }
                    }
                    if (match == null)
                    {
                        return;
                    }
                    current = match;
                }
                string virtualPath = "~/" + current.Substring(root.Length).TrimStart('/').Replace('\\', '/');
                context.RewritePath(virtualPath, context.Request.PathInfo, context.Request.QueryString.ToString());
            };
        }

        public void Dispose()
        {
        }
    }
}
