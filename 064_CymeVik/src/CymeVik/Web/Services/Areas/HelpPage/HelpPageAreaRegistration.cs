/*
 * Registers the help page MVC area: a route sends Help/{action}/{apiId} to the Help controller,
 * with Index as default action and apiId optional, then applies the help page configuration to the
 * global Web API setup.
 */
using System.Web.Http;
using System.Web.Mvc;

namespace CymeVik.Web.Services.Areas.HelpPage
{
    public class HelpPageAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "HelpPage";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "HelpPage_Default",
                "Help/{action}/{apiId}",
                new { controller = "Help", action = "Index", apiId = UrlParameter.Optional });

            HelpPageConfig.Register(GlobalConfiguration.Configuration);
        }
    }
}
