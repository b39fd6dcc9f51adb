/*
 * Base page for API endpoints that sets uid before Load handlers run. An authenticated request
 * takes uid from UserHelper.GetUserId. Any other request goes through checkRight, which reads
 * apikey, apidt and secuid from the request and compares them with configured values.
 */
using System;
using System.Web;
public class ApiBase : System.Web.UI.Page
{
 
    public int uid = 0;
    protected override void OnLoad(EventArgs e)
    {
        if (HttpContext.Current.Request.IsAuthenticated)
        {
            uid = UserHelper.GetUserId;
        }
        else
        {
            checkRight();
        }

        // base.OnLoad runs only after uid is set, so Page_Load in derived pages already sees it.
        base.OnLoad(e);
    }

    public void checkRight()
    {
        string apikey = Helper.GetWebconfig("apikey");
        string apisec = Helper.GetWebconfig("apisec");
        string dt = Request["apidt"];

        string serverKey = Request["apikey"];
        string secuid = Request["secuid"];
        serverKey = Server.UrlDecode(serverKey);
        serverKey = Helper.SimpleDecryptStr(serverKey);
        try
        {
            secuid = Server.UrlDecode(secuid);
            secuid = Helper.SimpleDecryptStr(secuid);

            // The decrypted secuid is split on '-' and its second part is parsed, so "x-42-y"
            // gives uid 42. A missing, unsplittable or non-numeric value leaves uid at 0 through
            // the catch.
            uid = int.Parse(secuid.Split('-')[1]);
        }
        catch
        {
            uid = 0;
        }

        // The decrypted apikey must equal the lowercase hex MD5 of the configured apikey followed
        // by the apidt value. Otherwise the request is redirected to appkey_error.aspx.
        if (serverKey != MD5Helper.GetMD5(apikey + dt))
        {
            Response.Redirect("~/appkey_error.aspx");
        }

    }
}
