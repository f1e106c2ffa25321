/*
 * Sets up MVC once at startup. It installs the metadata provider with the given validation
 * resource type, makes the custom view engine the only one, registers areas and global filters,
 * and then maps the default route.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;
using ModelMetadataExtensions;
using System.Web.Helpers;

namespace CymeVik.Web.UI.Core.Mvc
{
  public static class MvcUtils
  {
    public static void RegisterMvc(Type modelValidationResourceFile)
    {
      bool addImplicitRequiredAttributeForValueTypes = false;
      Type modelValidationResourceFile2 = modelValidationResourceFile;

      ModelMetadataProviders.Current = new ConventionalModelMetadataProvider(addImplicitRequiredAttributeForValueTypes, modelValidationResourceFile2);
      RegisterCustomViewEngine();
      // Areas register their routes before the default route is mapped, so their routes are
      // checked first.
      AreaRegistration.RegisterAllAreas();

      RegisterGlobalFilters(GlobalFilters.Filters);

      RegisterRoutes(RouteTable.Routes);
    }

    private static void RegisterCustomViewEngine()
    {
      // Clearing first means views are found only through the custom engine.
      ViewEngines.Engines.Clear();
      ViewEngines.Engines.Add(new CymeVikCustomViewEngine());
    }

    private static void RegisterGlobalFilters(GlobalFilterCollection filters)
    {
      filters.Add(new HandleErrorAttribute());
      
      filters.Add(new ActionFilters.AddToPageHistoryAttribute());
      filters.Add(new ActionFilters.SaveAndReturnActionFilter());
      filters.Add(new ActionFilters.ViewBagDecoratorActionFilter());
    }

    private static void RegisterRoutes(RouteCollection routes)
    {
      routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

      // For example, "mvc/Orders/List.aspx/5" gives controller Orders, action List and id 5. With
      // namespace fallback off, controllers are looked up only in the listed namespace.
      routes.MapRoute(
             "Default", // Route name
             "mvc/{controller}/{action}.aspx/{id}", // URL with parameters
             new { controller = "Home", action = "Index", id = UrlParameter.Optional }, // Parameter defaults
             new[] { "CymeVik.Web.App._mvc.Controllers" } // The site's own controllers: the areas' (System, SystemConfiguration …) answer under their area's URL rules
         ).DataTokens["UseNamespaceFallback"] = false;
    }
  }
}
