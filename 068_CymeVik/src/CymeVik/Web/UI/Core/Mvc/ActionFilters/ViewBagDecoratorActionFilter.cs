/*
 * Before each action under the application's app path, puts these into the controller's ViewBag
 * for views to read: a PageInfo for the current request, its admin-guide help entry, a localized
 * page title and, for authenticated requests, the user's preferences.
 */
namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    using System.Web;
    using System.Web.Mvc;

    using NLog;

    using CymeVik.Common.Core.Applications;
    using CymeVik.Common.Core.Applications.Resources;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Web.UI.Utils;
    using CymeVik.Business.Config;

    /// <summary>
    /// Add information we need to all pages, so the views can use it. 
    /// </summary>
    public class ViewBagDecoratorActionFilter : IActionFilter
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpRequestBase request = filterContext.HttpContext.Request;
            //Only apply this to pages in the app directory, i.e. those for logged-in users.
            if (!request.Path.StartsWith(UrlUtils.Combine(new [] { request.ApplicationPath, "app" })))
            {
                // Requests outside that prefix get none of these ViewBag entries.
                return;
            }

            // Built from the static HttpContext.Current request, not from filterContext.
            PageInfo pageInfo = new PageInfo(HttpContext.Current.Request);
            filterContext.Controller.ViewBag.PageInfo = pageInfo;
            Logger.Trace("Set PageInfo object on ViewBag: {0}", filterContext.Controller.ViewBag.PageInfo);

            // The help lookup keys on pageInfo.Id, while the title below reads pageInfo.HelpId
            // back from the ViewBag, so PageInfo must be stored first.
            HelpFileMapEntry fileMapEntry =
                ApplicationUIContext.HelpUrlMap.GetHelpFileMapEntry(pageInfo.Id, HelpSection.AdminGuide);

            filterContext.Controller.ViewBag.HelpFileMapEntry = fileMapEntry;
            //Setup the title using the resource.
            filterContext.Controller.ViewBag.Title = ResourceAccessors.Page.GetText(filterContext.Controller.ViewBag.PageInfo.HelpId);

            // Anonymous requests inside the app path get no UserPreferences entry, so views must
            // allow for it being absent.
            if (request.IsAuthenticated)
            {
                UserPreference preferences = Env.SessionManager.UserPreference;
                filterContext.Controller.ViewBag.UserPreferences = preferences;
            }
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
