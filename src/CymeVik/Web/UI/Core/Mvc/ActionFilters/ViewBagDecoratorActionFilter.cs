/*
 * Fills the controller's ViewBag with page data before an action runs, but only for request paths
 * that start with the "app" or "legacy2" segment under the application path. A PageInfo built from
 * the current request supplies the Id for the help map lookup and the HelpId for the page title.
 * Authenticated requests also get the session's user preference.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Applications.Resources;
using NLog;

namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class ViewBagDecoratorActionFilter : IActionFilter
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
          
            // Requests outside both prefixes return at once, leaving the ViewBag untouched.
            if ( (filterContext.HttpContext.Request.Path.StartsWith(UrlUtils.Combine(filterContext.HttpContext.Request.ApplicationPath, "app")) || 
                 filterContext.HttpContext.Request.Path.StartsWith(UrlUtils.Combine(filterContext.HttpContext.Request.ApplicationPath, "legacy2"))) == false)
            {
                return;
            }

            
            var pageInfo = new PageInfo(HttpContext.Current.Request);  
            filterContext.Controller.ViewBag.PageInfo = pageInfo;
            Logger.Trace("Set PageInfo object on ViewBag: {0}", filterContext.Controller.ViewBag.PageInfo);
            filterContext.Controller.ViewBag.HelpFileMapEntry = ApplicationUIContext.HelpUrlMap.GetHelpFileMapEntry(pageInfo.Id, HelpSection.Help);

            // Convenience methods and properties for Asp.Net Mvc views.
            filterContext.Controller.ViewBag.Title = ResourceAccessors.Page.GetText(filterContext.Controller.ViewBag.PageInfo.HelpId);
            
            if (filterContext.HttpContext.Request.IsAuthenticated)
            {
                var cacheKey = ContextManager.Current.SessionManager.UserPreference;
                filterContext.Controller.ViewBag.UserPreferences = cacheKey;
            }
 
        }

        /// <summary>
        /// Nothing is done after the action runs; the method exists only to satisfy IActionFilter.
        /// </summary>
        public void OnActionExecuted(ActionExecutedContext filterContext)
        {

        }
    }
}
