/*
 * Before each MVC action on an authenticated request, sets the request's cultures from the session
 * user's language and date-format preferences, along with the customer's permission to override
 * date formats and the login result's date format for the user; OnActionExecuted does nothing.
 */
using System.Web.Mvc;
using CymeVik.Web.UI.Security;
using CymeVik.Core.Data;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Core.Mvc.ActionFilters
{
    public class CultureSelectorActionFilter : IActionFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.HttpContext.Request.IsAuthenticated)
            {
                // The null-conditional chain also skips culture setup when there is no current
                // principal or security context, leaving the cultures unchanged.
                if (CymeVikPrincipal.Current?.SecurityContext?.LoginResult != null)
                {
                    UserPreference userPreference = ContextManager.Current.SessionManager.UserPreference;

                    // Get the user's date format in the case that we need to render the date format preference in the user's date format.
                    string userDateFormat = CymeVikPrincipal.Current.SecurityContext.LoginResult.GetUsersDateFormat(CymeVikPrincipal.Current.Session.CustomerId);

                    SystemUtils.InitializeCultures(userPreference.Language, userPreference.DateFormat, CymeVikPrincipal.Current.Session.Customer.AllowDateFormatPreference, userDateFormat);
                }
            }
        }

        /// <summary>
        /// Empty because IActionFilter requires it and no work is needed after the action.
        /// </summary>
        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
        }
    }
}
