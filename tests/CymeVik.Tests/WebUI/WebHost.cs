using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using CymeVik.Business.Config;

namespace CymeVik.Tests.WebUI
{
    // What ASP.NET gives a page: a site at "/", settings with encrypted parameters, and a request to
    // this machine with session state (MVC links seed their encryption with the session id).
    internal static class WebHost
    {
        internal static void Request()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            ApplicationContext.RegisterCymeVikSettings(new CymeVikSettings { EncryptParameters = true });
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
        }

        internal static string Render(Control control)
        {
            var writer = new StringWriter();
            control.RenderControl(new HtmlTextWriter(writer));
            return writer.ToString();
        }
    }
}
