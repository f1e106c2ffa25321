/*
 * Registers the MVC area named "app" and maps URLs shaped like app/{controller}/{action}/{id} to
 * its controllers, with the id segment optional.
 */
using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.app
{
    public class AppAreaRegistration : AreaRegistration 
    {
        public override string AreaName => "app";

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "App_Default",
                "app/{controller}/{action}/{id}",
                new { id = UrlParameter.Optional }
            );
        }
    }
}
