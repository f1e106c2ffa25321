namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    using System;
    using System.Web.Mvc;

    using CymeVik.Business.Config;
    using CymeVik.Web.UI.Security;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Business.Services;

    /// <summary>
    /// Decorates an action, letting us tell system not to update the logout time.
    /// </summary>
    public class DoNotUpdateLogoutTime : Attribute
    {
    }

    public class LogoutTimeUpdaterActionFilter : IActionFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {}

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            //If this action doesn't have the attribute, it's ok to update. Otherwise do nothing.
            object[] attributes = filterContext.ActionDescriptor.GetCustomAttributes(typeof(DoNotUpdateLogoutTime), true);
            // The action attribute is checked first, so marking either the action or the
            // controller skips the refresh.
            if (attributes.Length > 0)
            {
                return;
            }

            //Now check controller: if the controller has this attribute, no need to update.
            attributes = filterContext.Controller.GetType().GetCustomAttributes(typeof(DoNotUpdateLogoutTime), true);
            // Inherit is true here too, so marking a base controller also covers its subclasses.
            if (attributes.Length > 0)
            {
                return;
            }
            // Windows admin principals never get a refresh. Other sessions are reset to the full
            // configured timeout after every action and then saved.
            if(CymeVikPrincipal.Current != null && !(CymeVikPrincipal.Current is WindowsAdminPrincipal))
            {
                CymeVikPrincipal.Current.Session.RemainingSeconds = ApplicationContext.CymeVikDbSettings.TimeoutSeconds;
                ServiceLocator<ISessionServices>.Instance.UpdateLegacy(CymeVikPrincipal.Current.Session);
            }
        }
    }

}
