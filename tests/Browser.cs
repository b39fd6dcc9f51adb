using System.Net;
using System.Text.RegularExpressions;

namespace Tests;

/// <summary>
/// A user's browser over HTTP: keeps cookies, follows redirects, and posts a WebForms page back with its
/// hidden fields and the values of the controls it renders.
/// </summary>
public class Browser
{
    public static readonly string BaseUrl = Environment.GetEnvironmentVariable("WEB_URL") ?? "http://localhost:8080/";
    readonly HttpClient client = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };

    public string Html { get; private set; } = "";
    public string Url { get; private set; } = "";

    public async Task<string> Get(string path) => await Read(await client.GetAsync(path));

    /// <summary>Posts the current page's form: every field it renders, the given values over them, and the clicked button.</summary>
    /// <param name="files">file inputs: name → (file name, content), posted as multipart/form-data</param>
    public async Task<string> Submit(string button, Dictionary<string, string> values = null, Dictionary<string, (string, byte[])> files = null)
    {
        var fields = Fields(Html);
        foreach (var kv in values ?? new()) fields[kv.Key] = kv.Value;
        if (button != null) fields[button] = "x";
        var action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        HttpContent content = new FormUrlEncodedContent(fields);
        if (files != null)
        {
            var multipart = new MultipartFormDataContent();
            foreach (var kv in fields) multipart.Add(new StringContent(kv.Value), kv.Key);
            foreach (var kv in files) multipart.Add(new ByteArrayContent(kv.Value.Item2), kv.Key, kv.Value.Item1);
            content = multipart;
        }
        return await Read(await client.PostAsync(new Uri(new Uri(Url), action), content));
    }

    /// <summary>Raises a control's postback event (LinkButton, AutoPostBack) the way __doPostBack does.</summary>
    public Task<string> PostBack(string target, string argument = "", Dictionary<string, string> values = null)
    {
        values = new(values ?? new()) { ["__EVENTTARGET"] = target, ["__EVENTARGUMENT"] = argument };
        return Submit(null, values);
    }

    async Task<string> Read(HttpResponseMessage response)
    {
        Url = response.RequestMessage.RequestUri.ToString();
        Html = await response.Content.ReadAsStringAsync();
        return Html;
    }

    /// <summary>The message of the page's alert('...') script, or null.</summary>
    public string Alert => Regex.Match(Html, @"alert\('((?:[^'\\]|\\.)*)'\)") is { Success: true } m ? Regex.Unescape(m.Groups[1].Value) : null;

    static Dictionary<string, string> Fields(string html)
    {
        var form = Regex.Match(html, "<form.*?</form>", RegexOptions.Singleline).Value;
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(form, "<input[^>]*>"))
        {
            string Attr(string a) => WebUtility.HtmlDecode(Regex.Match(m.Value, a + "=\"([^\"]*)\"").Groups[1].Value);
            var type = Attr("type").ToLower();
            if (Attr("name") == "" || type is "submit" or "button" or "image" || (type is "checkbox" or "radio" && !m.Value.Contains("checked"))) continue;
            fields[Attr("name")] = type is "checkbox" && Attr("value") == "" ? "on" : Attr("value");
        }
        foreach (Match m in Regex.Matches(form, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        foreach (Match m in Regex.Matches(form, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)value=\"([^\"]*)\"");
            // a drop-down list posts its first option when none is selected, a list box (size="n") posts nothing
            var chosen = options.FirstOrDefault(o => o.Groups[1].Value.Contains("selected"))
                ?? (Regex.IsMatch(m.Value, "^<select[^>]*size=") ? null : options.FirstOrDefault());
            if (chosen != null) fields[m.Groups[1].Value] = WebUtility.HtmlDecode(chosen.Groups[2].Value);
        }
        return fields;
    }
}
