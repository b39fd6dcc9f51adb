using System.Web;

public class AppHelper
{
    /// <summary>
    /// 站点的虚拟根路径(安装时写入 web.config 的 apppath),以 / 结尾
    /// </summary>
    public static string GetAppPath()
    {
        string apppath = Helper.GetWebconfig("apppath");
        return apppath != "" ? apppath : VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath);
    }
}
