/*
 * On hosts not matching either listed name, Helper.Result gets an expiry message once the bin
 * folder was created more than 60 days ago.
 */
using System;
using System.Web;
using System.Web.UI;

public class CopyRight
{
    public static void Check(Page page)
    {
        string domail = HttpContext.Current.Request.Url.Host.ToLower();
        // Contains is used rather than equality, so any host holding either name as a substring
        // skips the check.
        if(domail.Contains("zalvatro.example" )|| domail.Contains("localhost"))
        {
            //不检查

        }
        else
        {
            if (System.IO.Directory.GetCreationTime(HttpContext.Current.Server.MapPath("../bin")).AddDays(60) < DateTime.Now)
            {
                Helper.Result(page,  "试用版60天已经到期，如需继续使用，请访问官网, http://www.zalvatro.example ");
            }
        }
    }
}
