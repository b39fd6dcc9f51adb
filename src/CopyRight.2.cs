/*
 * Checks the trial period. When the request host contains neither a listed host nor localhost, it
 * reads the creation time of the bin folder mapped from ../bin. If that time is more than 60 days
 * ago, it passes an expiry message to Helper.Result. Matching hosts skip the check entirely.
 */
using System;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

public class CopyRight
{
    public static void Check(System.Web.UI.Page page)
    {

        string host= System.Web.HttpContext.Current.Request.Url.Host.ToLower();
        if (host.Contains("vendor.example")
            || host.Contains("localhost") )
        { }
        else
        {
            DateTime date = System.IO.Directory.GetCreationTime(System.Web.HttpContext.Current.Server.MapPath("../bin"));
            if (date.AddDays(60) < DateTime.Now)
            {
                Helper.Result(page, "试用版60天已经到期，如需继续使用，请访问官网, http://www.vendor.example ");

            }
        }
    }
}
