/*
 * Static helpers: three on/off switches read from app_data/tool.xml, a department link list for a
 * pop-up, and an HTTP fetch that can go through a proxy set in app_data/proxy.xml. Each switch
 * reads the file again on every call and treats only the value "0" as off.
 */
using System.Net;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

public class VoteHelper
{

    /// <summary>
    /// 读取配置文件，是否允许使用文件管理器
    /// </summary>
    /// <returns></returns>
    public static bool EnableWebMgrFile()
    {
        DataTable dt = Helper.ReadConfigXml("~/app_data/tool.xml");
        string enableWebMgrFile = Helper.ReadConfigValue(dt, "enableWebMgrFile").ToString();
        // Any value other than "0", empty included, enables the file manager.
        if (enableWebMgrFile == "0")
        {
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// 读取配置文件，是否允许使用数据库备份
    /// </summary>
    /// <returns></returns>
    public static bool EnableWebMgrDatabase()
    {
        DataTable dt = Helper.ReadConfigXml("~/app_data/tool.xml");
        string enableWebMgrDatabase = Helper.ReadConfigValue(dt, "enableWebMgrDatabase").ToString();
        if (enableWebMgrDatabase == "0")
        {
            return false;
        }
        else
            return true;
    }
    /// <summary>
    /// Same rule as the switches above: only "0" turns password reset off.
    /// </summary>
    public static bool EnableResetPassword()
    {
        DataTable dt = Helper.ReadConfigXml("~/app_data/tool.xml");
        string enableResetPassword = Helper.ReadConfigValue(dt, "enableResetPassword").ToString();
        if (enableResetPassword == "0")
        {
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// 设置弹出框（首页）
    /// </summary>
    /// <param name="lb_dept"></param>
    public static void SetPopDept(Literal lb_dept)
    {
        // Departments come in orderid order. Each becomes a list item whose rel attribute holds
        // the attribute-encoded name and whose link text holds the HTML-encoded name.
        DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
        int i = 0;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // The text is appended to, not replaced, so calling this twice on the same Literal
            // lists each department twice.
            lb_dept.Text += @"    <li><a href=# rel=""" + HttpUtility.HtmlAttributeEncode(dr["catname"].ToString()) + @""">" + HttpUtility.HtmlEncode(dr["catname"].ToString()) + @"</a></li>";

            i++;
        }


    }


    /// <summary>
    /// Returns the open response stream; the caller reads it and must close it, which also releases
    /// the response.
    /// </summary>
    public static Stream GetResponseStream(string url)
    {
        Stream ResponseStream = null;
        //读取代理
        DataTable dt = Helper.ReadConfigXml("~/app_data/proxy.xml");
        //使用代理
        bool isuseproxy = Helper.ReadConfigValue(dt, "isuseproxy").ToString() == "1" ? true : false;
        string ip = Helper.ReadConfigValue(dt, "ip").ToString();
        // The port is parsed only when the proxy is in use, so an empty port does no harm otherwise.
        int port = isuseproxy ? int.Parse(Helper.ReadConfigValue(dt, "port").ToString()) : 0;
        string proxyusername = Helper.ReadConfigValue(dt, "proxyusername").ToString();
        string proxypassword = Helper.ReadConfigValue(dt, "proxypassword").ToString();
        if (isuseproxy)
        {
            WebProxy proxy = new WebProxy(ip, port);
            proxy.Credentials = new NetworkCredential(proxyusername, proxypassword);
            proxy.BypassProxyOnLocal = true;
            // Setting WebRequest.DefaultWebProxy changes the proxy for every later WebRequest in
            // the process that does not set its own, not just for this call.
            WebRequest.DefaultWebProxy = proxy;
            WebRequest request = WebRequest.Create(url);
            // 60000 ms gives the proxied request a one-minute timeout; the direct path keeps the
            // default timeout.
            request.Timeout = 60000;
            // A failure or an error status code makes GetResponse throw a WebException, which
            // passes to the caller.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            ResponseStream = response.GetResponseStream();
        }
        else
        {
            WebRequest request = WebRequest.Create(url);
            // Direct requests send the credentials of the current security context.
            request.Credentials = CredentialCache.DefaultCredentials;
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            ResponseStream = response.GetResponseStream();
        }
        return ResponseStream;
    }

}
