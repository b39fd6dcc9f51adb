namespace Tests;

/// <summary>
/// The site under test, installed once through /Install/Default.aspx into a fresh database of the SQL Server stand-in.
/// </summary>
public class Site
{
    public static readonly string SqlServer = "127.0.0.1," + (Environment.GetEnvironmentVariable("SQL_PORT") ?? "1433");
    public static readonly string SqlPassword = Environment.GetEnvironmentVariable("SQL_PASSWORD") ?? "worklog";
    public string InstalledUrl { get; }

    public Site()
    {
        var browser = new Browser();
        browser.Get("Install/Default.aspx").Wait();
        browser.Submit("Button1", new() { ["svr"] = SqlServer, ["db"] = "worklog", ["uid"] = "sa", ["pwd"] = SqlPassword }).Wait();
        // writing web.config restarts the application: wait until the site answers again
        for (var i = 0; i < 60 && !browser.Url.EndsWith("login.aspx"); i++)
        {
            Thread.Sleep(1000);
            try { browser.Get("").Wait(); } catch (AggregateException) { }
        }
        InstalledUrl = browser.Url;
    }

    /// <summary>A browser logged in as the given account.</summary>
    public static async Task<Browser> Login(string username = "admin", string password = "admin")
    {
        var browser = new Browser();
        await browser.Get("login.aspx");
        await browser.Submit("Button1", new() { ["txt_username"] = username, ["txt_pwd"] = password });
        return browser;
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
