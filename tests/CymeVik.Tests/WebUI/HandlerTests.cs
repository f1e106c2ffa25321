using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.SessionState;
using Cymevik.Web.UI.Captcha;
using CymeVik.Business.Config;
using CymeVik.Web.UI.HttpModules;
using Xunit;

namespace CymeVik.Tests.WebUI
{
    public class HandlerTests
    {
        public HandlerTests() => WebHost.Request();

        private static int Download(string filePath)
        {
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings { EncryptParameters = false });
            var context = new HttpContext(new Worker("p=FilePath%3d" + HttpUtility.UrlEncode(filePath)));
            HttpContext.Current = context;
            new FileDownloader().ProcessRequest(context);
            return context.Response.StatusCode;
        }

        // A request to the site at "/" whose virtual paths map into the test's folder, as the web server maps them into the site's folder
        private sealed class Worker : SimpleWorkerRequest
        {
            internal Worker(string query) : base("/", AppDomain.CurrentDomain.BaseDirectory, "FileDownloader.axd", query, new StringWriter()) { }

            public override string MapPath(string path) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/'));
        }

        [Fact]
        public void TheFileDownloaderHandsOutOnlyTheSiteContentFiles()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(root, "_content"));
            File.WriteAllText(Path.Combine(root, "_content", "notes.txt"), "notes");
            File.WriteAllText(Path.Combine(root, "notes.txt"), "notes");

            Assert.Equal(404, Download("~/notes.txt"));
            Assert.NotEqual(404, Download("~/_content/notes.txt"));
        }

        [Fact]
        public void TheCaptchaSecretFieldHoldsAValueOfItsOwnSession()
        {
            string first = Secret();
            SessionStateUtility.RemoveHttpSessionStateFromContext(HttpContext.Current);
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("session2", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));

            Assert.NotEqual(first, Secret());
        }

        private static string Secret()
        {
            var viewContext = new ViewContext { HttpContext = new HttpContextWrapper(HttpContext.Current), ViewData = new ViewDataDictionary() };
            return new HtmlHelper(viewContext, new ViewPage()).CaptchaSecret("Captcha").ToString();
        }
    }
}
