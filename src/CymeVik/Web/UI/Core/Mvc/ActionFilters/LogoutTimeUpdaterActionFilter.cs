/*
 * Action filter that extends the current user's session expiry after each action runs. Actions or
 * controllers marked DoNotUpdateLogoutTime, and Windows admin principals, leave the expiry
 * unchanged.
 */
using System.Web.Mvc;
using CymeVik.Web.UI.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services;
using CymeVik.Business.Config;

namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class LogoutTimeUpdaterActionFilter : IActionFilter
    {

        #region IActionFilter Members

        public void OnActionExecuting(ActionExecutingContext filterContext)
        {

        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            // Inherited attributes count, so a base class carrying the marker also opts out.
            var doNotUpdateLogoutTimeAttributes = filterContext.ActionDescriptor.GetCustomAttributes(typeof(DoNotUpdateLogoutTime), true);

            // The action is checked first and the controller second; either one is enough to skip
            // the update.
            if (doNotUpdateLogoutTimeAttributes.Length != 0) return;

            //action does not have this attribute then check the controller
            var attributes = (filterContext.Controller).GetType().GetCustomAttributes(typeof(DoNotUpdateLogoutTime), true);

            if (attributes.Length != 0) return;

            var principal = CymeVikPrincipal.Current;

            // A missing principal or session means there is nothing to extend.
            if (principal?.Session != null && !(principal is WindowsAdminPrincipal))
            {
                // Converts the session's minutes to seconds for UpdateExpiration, e.g. 20 becomes
                // 1200.
                var timeout = principal.Session.TimeoutMinutes * 60;

                var sessionService = ServiceLocator<ISessionServices>.Instance;

                sessionService.UpdateExpiration(principal.Session.SessionId, timeout, null);
            }
        }

        #endregion

    }

}
