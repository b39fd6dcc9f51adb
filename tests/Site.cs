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

    /// <summary>The body of the newest mail the SMTP sink of run.sh kept for the given address, or null.</summary>
    public static string Mail(string to)
    {
        var dir = Path.Combine(Environment.GetEnvironmentVariable("MAIL_DIR") ?? "data/run/mail", "new");
        for (var i = 0; i < 20; i++, Thread.Sleep(500))
        {
            var file = Directory.Exists(dir) ? new DirectoryInfo(dir).GetFiles().OrderByDescending(f => f.LastWriteTime)
                .FirstOrDefault(f => File.ReadAllText(f.FullName).Contains("To: " + to)) : null;
            if (file == null) continue;
            var parts = File.ReadAllText(file.FullName).Split("\n\n", 2);
            return parts[0].Contains("base64") ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(parts[1])) : parts[1];
        }
        return null;
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
