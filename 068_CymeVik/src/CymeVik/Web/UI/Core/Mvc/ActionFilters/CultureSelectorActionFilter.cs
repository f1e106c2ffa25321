/*
 * Before each action, applies the user's language and date-format preferences to the culture
 * setup, but only for authenticated requests that have an established login; after the action it
 * does nothing.
 */
namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    using System.Web;
    using System.Web.Mvc;

    using CymeVik.Business.Config;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Common.Core.Applications;

    using CymeVik.Web.UI.Utils;
    using CymeVik.Web.UI.Security;

    public class CultureSelectorActionFilter : IActionFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            HttpRequestBase request = filterContext.HttpContext.Request;
            if (request.IsAuthenticated)
            {
                // Both the authorization context and the login result must exist; otherwise the
                // request is authenticated but the culture is left untouched.
                if (Env.AuthorizationContext != null && Env.LoginResult != null)
                {
                    UserPreference preferences = Env.SessionManager.UserPreference;
                    SystemUtils.InitializeCultures(preferences.Language, preferences.DateFormat,
                        Env.Customer.AllowDateFormatPreference, Env.LoginResult.UsersDateFormat);
                }
            }
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
