/*
 * Razor view engine that searches only the app area's Views folders for both full and partial
 * views, trying the controller's own folder before Shared.
 */
using System.Web.Mvc;
using System.Web.Mvc.Html;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Exceptions;
using System.Web.Routing;
using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Exceptions;

namespace CymeVik.Web.UI.Core.Mvc {
  /// <summary>
  /// Custom view engine that looks up views in the "app" area.
  /// </summary>
  public class CymeVikCustomViewEngine : RazorViewEngine {
    public CymeVikCustomViewEngine() {
      // {1} is filled with the controller name and {0} with the view name, so View("Index") on
      // HomeController first tries ~/Areas/app/Views/Home/Index.cshtml, and the Shared entries
      // come after all three controller-folder entries.
      string[] viewLocationFormats = {
                                       "~/Areas/app/Views/{1}/{0}.cshtml",
                                       "~/Areas/app/Views/{1}/{0}.aspx",
                                       "~/Areas/app/Views/{1}/{0}.ascx",
                                       "~/Areas/app/Views/Shared/{0}.cshtml",
                                       "~/Areas/app/Views/Shared/{0}.aspx",
                                       "~/Areas/app/Views/Shared/{0}.ascx"
                                     };

      // The same array serves views and partials and replaces the defaults, so nothing under
      // ~/Views is searched.
      PartialViewLocationFormats = viewLocationFormats;
      ViewLocationFormats = viewLocationFormats;
    }
  }
}
