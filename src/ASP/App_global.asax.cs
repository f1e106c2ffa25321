using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Routing;
using System.Web.Http;
using CymeVik.Web.Services;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Utils;
namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class global_asax : System.Web.HttpApplication
    {



        private static bool __initialized;

        /// <summary>
        /// The cast fails if the configured profile is not a DefaultProfile.
        /// </summary>
        protected DefaultProfile Profile
        {
            get
            {
                return (DefaultProfile)this.Context.Profile;
            }
        }

        /// <summary>
        /// Runs once per application domain, before the first request is served.
        /// </summary>
        private void Application_Start(object sender, EventArgs e)
        {
            SystemUtils.Initialize();
            // The MVC areas, routes and filters, then the REST API's attribute routes under "stxapi".
            MvcUtils.RegisterMvc(typeof(global::Resources.Page));
            // The sign-in and sign-out addresses the code names (PageLinks.Account.Login/Logout) serve the site's own pages; mapped after
            // the MVC routes, as a route with no parameters takes any values when a view builds a link (Url.Action gave /ui/login?action=...).
            RouteTable.Routes.MapPageRoute("Login", "ui/login", "~/Areas/app/WebForms/Account/Login.aspx");
            RouteTable.Routes.MapPageRoute("Logout", "ui/logout", "~/Areas/app/WebForms/Account/Logout.aspx");
            GlobalConfiguration.Configure(config =>
            {
                FilterConfig.RegisterWebApiFilters(config.Filters);
                config.MapHttpAttributeRoutes(new CustomDirectRouteProvider());
            });
        }



        /// <summary>
        /// ASP.NET raises this once when the application domain shuts down, so every shutdown is
        /// followed by a restart request rather than waiting for the next incoming request.
        /// </summary>
        private void Application_End(object sender, EventArgs e)
        {
            SystemUtils.RestartApplication();
        }

        /// <summary>
        /// Raised for any exception not caught by a page or handler, so all such errors go through
        /// one path.
        /// </summary>
        private void Application_Error(object sender, EventArgs e)
        {
            SystemUtils.HandleError();
        }

        private void Session_Start(object sender, EventArgs e)
        {

        }

        private void Session_End(object sender, EventArgs e)
        {

        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global_asax()
        {
            // The flag is static, so it is shared by every application instance in the domain.
            if ((__initialized == false))
            {
                __initialized = true;
            }
        }
    }
}

namespace __ASP
{
    internal class FastObjectFactory_app_global_asax
    {
        private FastObjectFactory_app_global_asax()
        {
        }

        private static object Create_ASP_global_asax()
        {
            return new ASP.global_asax();
        }
    }
}
