using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using CymeVik.Business.Config;

// The site's code keeps its request, settings and service locator in statics, which the tests set: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CymeVik.Tests.WebUI
{
    // What ASP.NET and the site's start give a page: a site at "/", settings with encrypted parameters, the service locator, and a request to
    // this machine with session state (MVC links seed their encryption with the session id).
    internal static class WebHost
    {
        internal static void Request()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings { EncryptParameters = true });
            CymeVik.Business.Services.Locator.ServiceFactory.Instance = new CymeVik.Web.UI.Services.DatabaseServiceLocator(); // as the start does
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            System.Threading.Thread.CurrentPrincipal = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), new string[0]); // signed out
        }

        internal static string Render(Control control)
        {
            var writer = new StringWriter();
            control.RenderControl(new HtmlTextWriter(writer));
            return writer.ToString();
        }
    }
}
