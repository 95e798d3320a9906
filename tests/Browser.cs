/*
 * Keeps the latest HTML of one page and an HttpClient with a cookie container, so every Post is
 * built from whatever the previous response rendered. The constructor GETs the page once. Post
 * copies each hidden input out of Html, adds the caller's fields and the pressed button, sends
 * them as multipart data to the same page, and replaces Html with the reply. Alerts, Options and
 * Matches read that new Html with regular expressions.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace SampleSQSS3.Tests
{
    // Drives one page of the served site as a browser does: GET it, then post its form back with its hidden fields.
    class Browser
    {
        public const string Site = "http://127.0.0.1:8080/", Aws = "http://127.0.0.1:5000/";
        /// <summary>
        /// The cookie container sends cookies set by one response with later requests from this
        /// client.
        /// </summary>
        public readonly HttpClient Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        readonly string page;
        public string Html;

        public Browser(string page)
        {
            this.page = page;
            Html = Http.GetStringAsync(Site + page).Result;
        }

        public string[] Alerts => Matches(@"alert\('([^']*)'\)");
        public string[] Options => Matches("<option[^>]*value=\"([^\"]*)\"");

        /// <summary>
        /// Returns the HTML-decoded first capture group of each match, in page order, or an empty
        /// array when nothing matches.
        /// </summary>
        public string[] Matches(string pattern) =>
            Regex.Matches(Html, pattern).Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();

        public void Post(string button, params (string Name, string Value)[] fields) => Post(button, fields, null, null);

        public void Post(string button, (string Name, string Value)[] fields, string fileName, byte[] file, bool succeeds = true)
        {
            var form = new MultipartFormDataContent();
            // The pattern needs attributes in exactly the order type, name, id, value, and any
            // hidden input written another way is not posted back.
            foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form.Add(new StringContent(WebUtility.HtmlDecode(m.Groups[2].Value)), m.Groups[1].Value);
            // The pressed button goes in as a field whose value is its own name.
            foreach (var field in fields.Append((Name: button, Value: button)))
                form.Add(new StringContent(field.Value), field.Name);
            if (file != null)
                form.Add(new ByteArrayContent(file), "fileUpload", fileName);
            var response = Http.PostAsync(Site + page, form).Result;
            Html = response.Content.ReadAsStringAsync().Result;
            // With succeeds false the call asserts a non-success status instead, and the reply
            // HTML becomes the assertion message.
            Xunit.Assert.True(response.IsSuccessStatusCode == succeeds, Html);
        }
    }
}
