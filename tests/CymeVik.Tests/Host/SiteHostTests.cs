using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace CymeVik.Tests.Host
{
    /// <summary>
    /// The site started once for the host tests with the README's command (web/serve: fastcgi-mono-server4 behind
    /// nginx on 127.0.0.1), with no SQL Server running; stopped when the tests are done.
    /// </summary>
    public sealed class SiteServer : IDisposable
    {
        private readonly Process _serve;

        public SiteServer()
        {
            _serve = Process.Start(new ProcessStartInfo("setsid", $"bash \"{Path.Combine(SiteHostTests.FindWebRoot(), "serve")}\" {SiteHostTests.Port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
        }

        public void Dispose()
        {
            Process.Start("kill", $"-TERM -- -{_serve.Id}").WaitForExit();
            _serve.WaitForExit(10000);
        }
    }

    /// <summary>
    /// Requests the site as a browser would, signed out.
    /// </summary>
    public class SiteHostTests : IClassFixture<SiteServer>
    {
        internal const int Port = 8197;
        private const string BrowserUserAgent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36";

        [Fact]
        public void SignedOutUserSignsInAndOutAndSeesTheErrorPages()
        {
            var cookies = new CookieContainer();
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = cookies }) { Timeout = TimeSpan.FromMinutes(3) })
            {
                client.DefaultRequestHeaders.UserAgent.ParseAdd(BrowserUserAgent);

                var browserPage = Get(client, "/Areas/app/WebForms/Browser/Information.aspx");
                Assert.Equal(HttpStatusCode.OK, browserPage.StatusCode);
                Assert.Contains(BrowserUserAgent, Html(browserPage));

                // A secured page sends a signed-out user to the sign-in address the code names, which serves the sign-in page.
                var setup = Get(client, "/Areas/app/WebForms/SystemSetup/Default.aspx");
                Assert.Equal(HttpStatusCode.Found, setup.StatusCode);
                Assert.EndsWith("/ui/login", setup.Headers.Location.ToString());
                // So does the site's own mvc route, which reaches no area controller.
                var mvc = Get(client, "/mvc/SystemAdministration/Index.aspx");
                Assert.Equal(HttpStatusCode.Found, mvc.StatusCode);
                Assert.EndsWith("/ui/login", mvc.Headers.Location.ToString());
                var login = Get(client, "/ui/login");
                Assert.Equal(HttpStatusCode.OK, login.StatusCode);
                string form = Html(login);
                Assert.Contains(Resource("Labels", "Username.Text"), form);
                Assert.Contains("name=\"ctl00$MC$Username\"", form);

                // An empty user name fails the page's own validation: no sign-in is tried, the form comes back with the message.
                var empty = Post(client, "/ui/login", form, "", "secret");
                Assert.Equal(HttpStatusCode.OK, empty.StatusCode);
                Assert.Contains(Resource("ErrorMessages", "Entity.Required"), Html(empty));

                // A sign-in reaches the database, which is not there: the error page shows the error kept in the session.
                var signIn = Post(client, "/ui/login", form, "alice", "secret");
                Assert.Equal(HttpStatusCode.Found, signIn.StatusCode);
                Assert.Contains("/Errors/DefaultErrorPage.aspx", signIn.Headers.Location.ToString());
                var errorPage = Get(client, PathOf(signIn));
                Assert.Equal(HttpStatusCode.OK, errorPage.StatusCode);
                Assert.Contains(Resource("ErrorMessages", "UnexpectedError"), Html(errorPage));

                var logout = Get(client, "/ui/logout");
                Assert.Equal(HttpStatusCode.Found, logout.StatusCode);
                Assert.EndsWith("/ui/login", logout.Headers.Location.ToString());

                // An unknown address goes through SystemUtils.HandleError to the default error page, which renders.
                var unknown = Get(client, "/no/such/page.aspx");
                Assert.Equal(HttpStatusCode.Found, unknown.StatusCode);
                Assert.Contains("/Errors/DefaultErrorPage.aspx", unknown.Headers.Location.ToString());
                var unknownError = Get(client, PathOf(unknown));
                Assert.Equal(HttpStatusCode.OK, unknownError.StatusCode);
                Assert.Contains(Resource("Pages", "errors.defaulterrorpage.Text"), Html(unknownError));
            }
        }

        /// <summary>
        /// The account pages the sign-in check leaves open render for a signed-out user: the password-reset address of the
        /// e-mails without a valid link shows that the link has expired; the change-password address without a user id shows the
        /// error of its action; the change-password form posted back without a new password comes back with its message (its
        /// first showing reads the user from the database).
        /// </summary>
        [Fact]
        public void SignedOutUserSeesTheResetAndChangePasswordPages()
        {
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) })
            {
                client.DefaultRequestHeaders.UserAgent.ParseAdd(BrowserUserAgent);

                // Without a user id the action throws; MVC's error filter renders the Error view with the exception's message.
                var noUser = Get(client, "/app/Account/ChangePassword");
                Assert.Equal(HttpStatusCode.InternalServerError, noUser.StatusCode);
                Assert.Contains(Resource("ErrorMessages", "UnexpectedError"), Html(noUser));
                Assert.Contains(WebUtility.HtmlEncode("null entry for parameter 'userId'"), Html(noUser));

                var reset = Get(client, "/app/Account/ResetPassword");
                Assert.Equal(HttpStatusCode.OK, reset.StatusCode);
                Assert.Contains(WebUtility.HtmlEncode(Resource("Page", "Account_ResetPasswordLinkExpired_Message")), Html(reset));

                var change = client.PostAsync($"http://127.0.0.1:{Port}/app/Account/ChangePassword", new FormUrlEncodedContent(new Dictionary<string, string>
                    { ["UserId"] = "1", ["Username"] = "alice", ["NewPassword"] = "", ["ConfirmPassword"] = "" })).Result;
                Assert.Equal(HttpStatusCode.OK, change.StatusCode);
                string page = Html(change);
                Assert.Contains(Resource("Page", "Account_ChangePassword_Title"), page);
                Assert.Contains("name=\"NewPassword\"", page);
                Assert.Contains("field-validation-error", page);
            }
        }

        /// <summary>
        /// The forgot-password form, asked for as a browser does: with the page's stylesheet (the handler joins the placeholder
        /// files) and the favicon (a plain 404 from the web server, which runs no error page and keeps the page id in the session),
        /// then posted back with a user name: the request reaches the database, which is not there.
        /// </summary>
        [Fact]
        public void SignedOutUserAsksForAPasswordResetAsABrowserDoes()
        {
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) })
            {
                client.DefaultRequestHeaders.UserAgent.ParseAdd(BrowserUserAgent);
                const string path = "/Areas/app/WebForms/Account/ForgotPassword.aspx";
                var page = Get(client, path);
                Assert.Equal(HttpStatusCode.OK, page.StatusCode);

                var css = Get(client, "/StxResource.axd?ResourceType=css");
                Assert.Equal(HttpStatusCode.OK, css.StatusCode);
                Assert.Equal("text/css", css.Content.Headers.ContentType.MediaType);
                var favicon = Get(client, "/favicon.ico");
                Assert.Equal(HttpStatusCode.NotFound, favicon.StatusCode);
                Assert.Null(favicon.Headers.Location);

                var reset = Post(client, path, Html(page), new Dictionary<string, string>
                    { ["ctl00$MC$Username"] = "alice", ["ctl00$MC$ResetPasswordButton"] = Resource("Labels", "ResetPassword.Text") });
                Assert.Equal(HttpStatusCode.Found, reset.StatusCode);
                Assert.Contains("/Errors/DefaultErrorPage.aspx", reset.Headers.Location.ToString());
            }
        }

        /// <summary>
        /// Every page's markup compiles with its code-behind (ASP.NET compiles a page before the sign-in check runs):
        /// a secured page answers the sign-in redirect, a page the sign-in check leaves open renders.
        /// </summary>
        [Fact]
        public void EveryPageCompilesAndAnswersSignedOut()
        {
            string web = FindWebRoot();
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(5) })
            {
                client.DefaultRequestHeaders.UserAgent.ParseAdd(BrowserUserAgent);
                var failures = new List<string>();
                foreach (string file in Directory.GetFiles(web, "*.aspx", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    string path = file.Substring(web.Length).Replace('\\', '/');
                    if (path.StartsWith("/bin/", StringComparison.Ordinal))
                        continue;
                    var response = Get(client, path);
                    bool signInRedirect = response.StatusCode == HttpStatusCode.Found && response.Headers.Location.ToString().EndsWith("/ui/login", StringComparison.Ordinal);
                    // The anonymous data-entry page refuses a request that names no portal, project and site.
                    bool refused = path == "/Areas/app/WebForms/SubjectHome/DataEntry.aspx" && response.StatusCode == HttpStatusCode.Found
                        && response.Headers.Location.ToString().Contains("/Errors/DefaultErrorPage.aspx");
                    if (!signInRedirect && !refused && response.StatusCode != HttpStatusCode.OK)
                        failures.Add($"{path}: {(int)response.StatusCode} {response.Headers.Location}");
                }
                Assert.Empty(failures);
            }
        }

        private static string PathOf(HttpResponseMessage redirect) =>
            redirect.Headers.Location.IsAbsoluteUri ? redirect.Headers.Location.PathAndQuery : redirect.Headers.Location.OriginalString;

        private static string Html(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

        /// <summary>Posts the sign-in form back with its hidden fields, a user name and a password, through its button.</summary>
        private static HttpResponseMessage Post(HttpClient client, string path, string form, string username, string password) =>
            Post(client, path, form, new Dictionary<string, string>
                { ["ctl00$MC$Username"] = username, ["ctl00$MC$Password"] = password, ["ctl00$MC$LoginButton"] = Resource("Page", "Account_Login_LoginButton") });

        /// <summary>Posts a form back with its hidden fields and the given ones.</summary>
        private static HttpResponseMessage Post(HttpClient client, string path, string form, IDictionary<string, string> values)
        {
            var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            foreach (var value in values)
                fields[value.Key] = value.Value;
            return client.PostAsync($"http://127.0.0.1:{Port}{path}", new FormUrlEncodedContent(fields)).Result;
        }

        /// <summary>A text of the site's global resources (build/App_GlobalResources), as the pages show it.</summary>
        private static string Resource(string resourceClass, string key)
        {
            string file = Path.Combine(FindWebRoot(), "..", "build", "App_GlobalResources", "Resources", resourceClass + ".resx");
            return XDocument.Load(file).Root.Elements("data").Single(d => (string)d.Attribute("name") == key).Element("value").Value;
        }

        private static HttpResponseMessage Get(HttpClient client, string path)
        {
            // The first request waits for the server to come up and for ASP.NET to start the application.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    var response = client.GetAsync($"http://127.0.0.1:{Port}{path}").Result;
                    if (response.StatusCode != HttpStatusCode.BadGateway || attempt > 60)
                        return response;
                }
                catch (AggregateException) when (attempt < 60)
                {
                }
                Thread.Sleep(1000);
            }
        }

        internal static string FindWebRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "web", "serve")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "web");
        }
    }
}
