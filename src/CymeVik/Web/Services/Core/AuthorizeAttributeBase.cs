/*
 * Gates Web API actions on an authorization test that subclasses supply. When IsAuthorized returns
 * false, a NotAuthorizedException is thrown, so neither the base filter step nor the action runs.
 */
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

using CymeVik.Common.Core.Errors;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Core
{
    public abstract class AuthorizeAttributeBase : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            if (!IsAuthorized(actionContext))
            {
                HandleUnauthorizedRequest(actionContext);
            }
            base.OnActionExecuting(actionContext);
        }

        private static void HandleUnauthorizedRequest(HttpActionContext actionContext)
        {
            // The exception carries the controller's full name, the action name, an empty string
            // and an empty permission array.
            throw new NotAuthorizedException(WebApiUtils.GetControllerFullName(actionContext), actionContext.ActionDescriptor.ActionName, "", new Common.Core.Enums.UserPermission[0]);
        }

        protected abstract bool IsAuthorized(HttpActionContext actionContext);
    }
}
