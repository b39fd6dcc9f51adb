/*
 * Static helpers used across the site. They cover startup-script alerts that work in both full and
 * UpdatePanel postbacks, query results cached as DataSets per application or per session, and
 * settings from web.config and from two-column XML files under app_data. There are also small
 * string utilities, Excel download and outgoing mail. The two mail routes share
 * ~/app_data/email.xml through ReadConfigXml and ReadConfigValue, and Sendmail picks one of them
 * from the isusenetsendmail setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Xml;

/// <summary>
/// 通用帮助类:提示、缓存、配置、加密和邮件
/// </summary>
public class Helper
{
    #region 提示
    private static void Script(Page page, string script)
    {
        ScriptManager sm = ScriptManager.GetCurrent(page);
        if (sm != null && sm.IsInAsyncPostBack)
        {
            // During an UpdatePanel postback only ScriptManager registrations reach the browser.
            // The script text also serves as the key, so the same script registered twice in one
            // request runs only once.
            ScriptManager.RegisterStartupScript(page, page.GetType(), script, script, true);
        }
        else
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), script, script, true);
        }
    }

    public static void Result(Page page, string msg)
    {
        // JavaScriptStringEncode escapes quotes and backslashes so msg cannot end the
        // single-quoted literal.
        Script(page, "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');");
    }

    public static void Result(Page page, string msg, string url)
    {
        Script(page, "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';");
    }

    /// <summary>
    /// 提示后刷新当前页
    /// </summary>
    public static void ResultRefresh(Page page, string msg)
    {
        // Assigning location.href to itself reloads the page with a GET, so the postback is not
        // resubmitted.
        Script(page, "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href=location.href;");
    }

    /// <summary>
    /// UpdatePanel 内的提示后跳转
    /// </summary>
    public static void ResultAjax(Page page, string msg, string url)
    {
        // Same as Result, because Script already chooses the async path.
        Result(page, msg, url);
    }
    #endregion

    #region 缓存
    /// <summary>
    /// 按 key 缓存查询结果(应用程序级)
    /// </summary>
    public static object GetCache(string key, string sql)
    {
        object o = HttpRuntime.Cache[key];
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            // The entry has an absolute 30-minute expiry. Every caller gets the same cached
            // DataSet instance, so a change made by one caller is seen by the others.
            HttpRuntime.Cache.Insert(key, o, null, DateTime.Now.AddMinutes(30), Cache.NoSlidingExpiration);
        }
        return o;
    }

    /// <summary>
    /// 清除以 prefix 开头的缓存
    /// </summary>
    public static void Refresh(string prefix)
    {
        List<string> keys = new List<string>();
        // Keys are collected first and removed afterwards, so nothing is removed while the cache
        // is being enumerated.
        foreach (DictionaryEntry de in HttpRuntime.Cache)
        {
            if (de.Key.ToString().StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                keys.Add(de.Key.ToString());
            }
        }
        foreach (string key in keys)
        {
            HttpRuntime.Cache.Remove(key);
        }
    }

    public static void Refresh()
    {
        // Every key starts with the empty string, so this empties the whole cache.
        Refresh("");
    }

    /// <summary>
    /// 按 key 缓存查询结果(当前会话)
    /// </summary>
    public static object GetSession(string key, string sql)
    {
        object o = HttpContext.Current.Session[key];
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            // This per-session copy has no expiry, unlike GetCache; it lasts until the session
            // ends or RefreshSession removes it.
            HttpContext.Current.Session[key] = o;
        }
        return o;
    }

    /// <summary>
    /// 清除当前会话中以 prefix 开头的缓存
    /// </summary>
    public static void RefreshSession(string prefix)
    {
        List<string> keys = new List<string>();
        // Removing inside this loop would invalidate the Keys enumerator, which is why the
        // separate list is used.
        foreach (string key in HttpContext.Current.Session.Keys)
        {
            if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                keys.Add(key);
            }
        }
        foreach (string key in keys)
        {
            HttpContext.Current.Session.Remove(key);
        }
    }
    #endregion

    #region 配置
    public static string GetCon()
    {
        return ConfigurationManager.ConnectionStrings["connectionstring"].ConnectionString;
    }

    public static string GetWebconfig(string key)
    {
        // A missing key comes back as an empty string, so callers compare with "" or "1" rather
        // than with null.
        return ConfigurationManager.AppSettings[key] ?? "";
    }

    public static void UpdateWebconfig(string key, string value)
    {
        string filename = HttpContext.Current.Server.MapPath("~/web.config");
        XmlDocument doc = new XmlDocument();
        doc.Load(filename);
        // The key is placed inside a single-quoted XPath literal, so it must not contain a single
        // quote.
        XmlElement node = doc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']") as XmlElement;
        if (node == null)
        {
            node = doc.CreateElement("add");
            node.SetAttribute("key", key);
            // Adds the key when it is missing. This needs an appSettings section; without one,
            // SelectSingleNode returns null and this line throws.
            doc.SelectSingleNode("/configuration/appSettings").AppendChild(node);
        }
        node.SetAttribute("value", value);
        doc.Save(filename);
        // RefreshSection lets GetWebconfig see the new value at once. Saving web.config also
        // normally makes ASP.NET restart the application.
        ConfigurationManager.RefreshSection("appSettings");
    }

    public static bool IsUseAd
    {
        // Only the exact value 1 counts as enabled, and a missing key reads as false.
        get { return GetWebconfig("isusead") == "1"; }
    }

    public static bool IsSendmail
    {
        get { return GetWebconfig("issendmail") == "1"; }
    }

    public static DataSet Readxml(string vpath)
    {
        DataSet ds = new DataSet();
        ds.ReadXml(HttpContext.Current.Server.MapPath(vpath));
        return ds;
    }

    /// <summary>
    /// 读取 名称/值 两列的配置文件
    /// </summary>
    public static DataTable ReadConfigXml(string vpath)
    {
        return Readxml(vpath).Tables[0];
    }

    public static object ReadConfigValue(DataTable dt, string key)
    {
        foreach (DataRow dr in dt.Rows)
        {
            // Column 0 is matched exactly and case-sensitively, and the first matching row wins.
            // With no match an empty string is returned, so callers call ToString on the result.
            if (dr[0].ToString() == key)
            {
                return dr[1];
            }
        }
        return "";
    }
    #endregion

    #region 工具
    /// <summary>
    /// 整理逗号分隔的 id 列表:只留下数字,空列表返回 0
    /// </summary>
    public static string FormatIds(string ids)
    {
        List<string> list = new List<string>();
        foreach (string id in (ids ?? "").Split(','))
        {
            int i;
            if (int.TryParse(id.Trim(), out i))
            {
                list.Add(i.ToString());
            }
        }
        // Tokens that do not parse are dropped and the rest are printed again, so " 3,a,007,,-2"
        // gives "3,7,-2". Null or all-invalid input gives "0", which keeps an in (...) list from
        // being empty.
        return list.Count == 0 ? "0" : string.Join(",", list.ToArray());
    }

    /// <summary>
    /// 密码的存储形式
    /// </summary>
    public static string Encrypt(string str)
    {
        return MD5Helper.GetMD5(str);
    }

    /// <summary>
    /// 客户端以 Base64 传送的字符串,无法解码(没有传或不是 Base64)时为空串
    /// </summary>
    public static string SimpleDecryptStr(string str)
    {
        try
        {
            // Null or malformed input throws inside the try and becomes an empty string. Bytes
            // that are not valid UTF-8 are replaced rather than rejected.
            return Encoding.UTF8.GetString(Convert.FromBase64String(str));
        }
        catch
        {
            return "";
        }
    }

    private static Random rand = new Random();

    /// <summary>
    /// 指定位数的随机数字
    /// </summary>
    public static string GetRand(int length)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < length; i++)
        {
            // Each digit is 0 to 9, so leading zeros occur, e.g. 042917 for length 6. A length of
            // zero or less gives an empty string.
            sb.Append(rand.Next(10));
        }
        return sb.ToString();
    }

    public static void ToExcelByDataTable(DataTable dt, HttpResponse response, string name)
    {
        string filename = name + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
        ExcelHelper.TableToExcel(dt, "~/temp/" + filename);
        // The file is written before the redirect, and by default the redirect ends the current
        // response.
        response.Redirect("~/temp/" + filename);
    }
    #endregion

    #region 邮件
    /// <summary>
    /// 按 isusenetsendmail 选择 SMTP 或 Exchange 发送
    /// </summary>
    public static void Sendmail(string to, string subject, string body)
    {
        if (GetWebconfig("isusenetsendmail") == "1")
        {
            SendmailViaNet(to, subject, body);
        }
        else
        {
            SendmailViaEWS(to, subject, body);
        }
    }

    public static void SendmailViaNet(string to, string subject, string body)
    {
        DataTable dt = ReadConfigXml("~/app_data/email.xml");
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress(ReadConfigValue(dt, "mail").ToString(), ReadConfigValue(dt, "friendlyname").ToString());
        mail.To.Add(to);
        mail.Subject = subject;
        mail.Body = body;
        mail.IsBodyHtml = true;
        mail.BodyEncoding = Encoding.UTF8;
        // The port is parsed strictly, so a missing or non-numeric value throws before any mail is
        // sent.
        SmtpClient client = new SmtpClient(ReadConfigValue(dt, "smtp").ToString(), int.Parse(ReadConfigValue(dt, "port").ToString()));
        client.EnableSsl = ReadConfigValue(dt, "isssl").ToString() == "1";
        // Credentials are set only when a username is configured; otherwise the client sends
        // without them.
        if (ReadConfigValue(dt, "username").ToString() != "")
        {
            client.Credentials = new NetworkCredential(ReadConfigValue(dt, "username").ToString(), ReadConfigValue(dt, "password").ToString());
        }
        client.Send(mail);
    }

    /// <summary>
    /// 通过 Exchange Web Services(SOAP CreateItem)发送
    /// </summary>
    public static void SendmailViaEWS(string to, string subject, string body)
    {
        DataTable dt = ReadConfigXml("~/app_data/email.xml");
        // The subject, body and recipient go through SecurityElement.Escape so they cannot break
        // the XML. SendAndSaveCopy sends the message and keeps a copy in the sender's Sent Items.
        string soap = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\" xmlns:m=\"http://schemas.microsoft.com/exchange/services/2006/messages\">"
            + "<soap:Header><t:RequestServerVersion Version=\"" + ReadConfigValue(dt, "ews_exchangeversion") + "\"/></soap:Header>"
            + "<soap:Body><m:CreateItem MessageDisposition=\"SendAndSaveCopy\"><m:Items><t:Message>"
            + "<t:Subject>" + SecurityElementEscape(subject) + "</t:Subject><t:Body BodyType=\"HTML\">" + SecurityElementEscape(body) + "</t:Body>"
            + "<t:ToRecipients><t:Mailbox><t:EmailAddress>" + SecurityElementEscape(to) + "</t:EmailAddress></t:Mailbox></t:ToRecipients>"
            + "</t:Message></m:Items></m:CreateItem></soap:Body></soap:Envelope>";
        using (WebClient client = new WebClient())
        {
            client.Credentials = new NetworkCredential(ReadConfigValue(dt, "ews_username").ToString(), ReadConfigValue(dt, "ews_password").ToString(), ReadConfigValue(dt, "ews_domain").ToString());
            client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
            client.Encoding = Encoding.UTF8;
            // UploadString posts the envelope. The response body is ignored, and an HTTP error
            // status surfaces as a WebException.
            client.UploadString(ReadConfigValue(dt, "ews_exchangewebservice").ToString(), soap);
        }
    }

    private static string SecurityElementEscape(string s)
    {
        return System.Security.SecurityElement.Escape(s);
    }
    #endregion
}

namespace Utility
{
    /// <summary>
    /// Lets code refer to Utility.Helper, since the base class's static members can be reached
    /// through this name.
    /// </summary>
    public class Helper : global::Helper { }
}
