using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace CymeVik.Tests.Host
{
    /// <summary>
    /// Starts the site with the README's command (web/serve: fastcgi-mono-server4 behind nginx on 127.0.0.1)
    /// and requests it as a browser would, with no SQL Server running.
    /// </summary>
    public class SiteHostTests
    {
        private const int Port = 8197;

        [Fact]
        public void SiteStartsAndAnswersWithTheStatusCodesTheCodeSets()
        {
            string web = FindWebRoot();
            var serve = Process.Start(new ProcessStartInfo("setsid", $"bash \"{Path.Combine(web, "serve")}\" {Port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            try
            {
                using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromMinutes(3) })
                {
                    var browserPage = Get(client, "/Areas/app/WebForms/Browser/Information.aspx");
                    Assert.Equal(HttpStatusCode.OK, browserPage.StatusCode);
                    string html = browserPage.Content.ReadAsStringAsync().Result;
                    Assert.Contains("<title>", html);
                    Assert.Contains("Cookies: False", html);

                    // A signed-out user asking for a secured page is sent to the sign-in address the code names.
                    var setup = Get(client, "/Areas/app/WebForms/SystemSetup/Default.aspx");
                    Assert.Equal(HttpStatusCode.Found, setup.StatusCode);
                    Assert.EndsWith("/ui/login", setup.Headers.Location.ToString());

                    // An unknown address is an unhandled error: SystemUtils.HandleError sends it to the default error page.
                    var unknown = Get(client, "/no/such/page.aspx");
                    Assert.Equal(HttpStatusCode.Found, unknown.StatusCode);
                    Assert.Contains("/Errors/DefaultErrorPage.aspx", unknown.Headers.Location.ToString());
                }
            }
            finally
            {
                Process.Start("kill", $"-TERM -- -{serve.Id}").WaitForExit();
                serve.WaitForExit(10000);
            }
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

        private static string FindWebRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "web", "serve")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "web");
        }
    }
}
