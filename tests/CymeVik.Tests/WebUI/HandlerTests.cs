/*
 * Exercises several web handlers against a hand-built ASP.NET request: the file downloader, the
 * captcha secret helper, upload writing and the portal sign-in cookie. Each test starts from
 * WebHost.Request in the constructor, then swaps HttpContext.Current, the session or the
 * registered settings as its case needs. These are all statics, so a setting registered later in a
 * test overrides the one made earlier.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.SessionState;
using Cymevik.Web.UI.Captcha;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Web.UI.CustomPortal;
using CymeVik.Web.UI.FileUpload;
using CymeVik.Web.UI.HttpModules;
using Xunit;

namespace CymeVik.Tests.WebUI
{
    public class HandlerTests
    {
        public HandlerTests() => WebHost.Request();

        /// <summary>
        /// Builds a request whose query is p=FilePath=&lt;path&gt; with the path URL encoded, runs
        /// the downloader on it and returns the status code it set; encryption is off so the p
        /// value is read as plain text.
        /// </summary>
        private static int Download(string filePath)
        {
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings { EncryptParameters = false });
            var context = new HttpContext(new Worker("p=FilePath%3d" + HttpUtility.UrlEncode(filePath)));
            // Replaces the context WebHost.Request made, so any code reading the static current
            // context sees this request.
            HttpContext.Current = context;
            new FileDownloader().ProcessRequest(context);
            return context.Response.StatusCode;
        }

        // A request to the site at "/" whose virtual paths map into the test's folder, as the web server maps them into the site's folder
        private sealed class Worker : SimpleWorkerRequest
        {
            /// <summary>
            /// The app root is the test's output folder and the page is FileDownloader.axd; the
            /// StringWriter receives the response output.
            /// </summary>
            internal Worker(string query) : base("/", AppDomain.CurrentDomain.BaseDirectory, "FileDownloader.axd", query, new StringWriter()) { }

            /// <summary>
            /// The leading slash is stripped because Path.Combine drops the base folder when its
            /// second argument is rooted.
            /// </summary>
            public override string MapPath(string path) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/'));
        }

        [Fact]
        public void TheFileDownloaderHandsOutOnlyTheSiteContentFiles()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // The same file is written inside _content and at the root, so the two requests differ
            // only by folder.
            Directory.CreateDirectory(Path.Combine(root, "_content"));
            File.WriteAllText(Path.Combine(root, "_content", "notes.txt"), "notes");
            File.WriteAllText(Path.Combine(root, "notes.txt"), "notes");

            // The file outside _content gets 404; the one inside may get any other status.
            Assert.Equal(404, Download("~/notes.txt"));
            Assert.NotEqual(404, Download("~/_content/notes.txt"));
        }

        [Fact]
        public void TheCaptchaSecretFieldHoldsAValueOfItsOwnSession()
        {
            string first = Secret();
            // Replaces only the session, with id session2, on the same HttpContext, so the session
            // is the one thing that differs between the two secrets.
            SessionStateUtility.RemoveHttpSessionStateFromContext(HttpContext.Current);
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("session2", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));

            Assert.NotEqual(first, Secret());
        }

        [Fact]
        public void AnUploadedBinaryFileIsWrittenOutByteForByte()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The temp directory is the test folder, which is where the source file below is also
            // written.
            ApplicationContext.RegisterCymeVikDbSettings(new CymeVikDbSettings { PhysicalTempDirectory = folder });
            var bytes = new byte[] { 0x50, 0x4B, 0x03, 0x04, 0xFF, 0x00, 0x80, 0x0D, 0xC3 };
            File.WriteAllBytes(Path.Combine(folder, "upload.zip"), bytes);
            var files = new FileUploadCollection();
            files.Add("f1", new FileUploadItem("upload.zip", File.OpenRead(Path.Combine(folder, "upload.zip"))));

            // WriteFileAndRemove returns the path it wrote to, and that file must hold exactly the
            // original bytes.
            Assert.Equal(bytes, File.ReadAllBytes(files.WriteFileAndRemove("f1")));
        }

        // A request to the portal with the code "demo", as the portal module resolves it
        private static void PortalRequest()
        {
            // The settings and the request below are given the same host name.
            ApplicationContext.RegisterCymeVikDbSettings(new CymeVikDbSettings { HostName = "127.0.0.1" });
            var request = PortalPageRequestContext.Create(null, AppDomain.CurrentDomain.BaseDirectory, "/", "/index", "127.0.0.1", "", true);
            // The portal code demo is also the name of the sign-in cookie that the tests below
            // read and write.
            request.Portal = new Portal { Code = "demo" };
            PortalPageRequestContext.Current = request;
        }

        [Fact]
        public void ANewPortalUsernameIsStoredInTheSignInCookie()
        {
            PortalRequest();
            // The ticket is issued for old, and old also appears in its user data; after the
            // change, both the ticket name and the parsed username must read new.
            var ticket = new FormsAuthenticationTicket(1, "old", DateTime.Now, DateTime.Now.AddMinutes(30), false, "1;2;3;old;7");
            HttpContext.Current.Request.Cookies.Add(new HttpCookie("demo", FormsAuthentication.Encrypt(ticket)));

            PortalAuthentication.Instance.SetAuthUsername("new");

            // The updated cookie is read from the response, where the re-encrypted ticket is
            // written.
            Assert.Equal("new", FormsAuthentication.Decrypt(HttpContext.Current.Response.Cookies["demo"].Value).Name);
            // FromCurrentRequest also sees new, so the change is visible within the same request.
            Assert.Equal("new", PortalAuthenticationCookie.FromCurrentRequest().UserInfo.Username);
        }

        [Fact]
        public void SettingAPortalUsernameWithoutASignInChangesNothing()
        {
            PortalRequest();

            PortalAuthentication.Instance.SetAuthUsername("new");

            // No demo cookie is on the request, so after the call the request still reads as not
            // authenticated.
            Assert.False(PortalAuthenticationCookie.FromCurrentRequest().Authenticated);
        }

        private static string Secret()
        {
            // The helper gets a view context built on the current HttpContext, so it reads
            // whichever session is attached when it is called.
            var viewContext = new ViewContext { HttpContext = new HttpContextWrapper(HttpContext.Current), ViewData = new ViewDataDictionary() };
            return new HtmlHelper(viewContext, new ViewPage()).CaptchaSecret("Captcha").ToString();
        }
    }
}
