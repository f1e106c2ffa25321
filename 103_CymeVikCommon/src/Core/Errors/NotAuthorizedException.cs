/*
 * Builds a WebApiException carrying a not-authorized error, either from the roles involved or from
 * a controller, action and the permissions involved, each passed as the error's parameter values.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    public class NotAuthorizedException : WebApiException
    {
        public NotAuthorizedException(params UserRole[] roles)
            : base(ErrorDefinition.General.NotAuthorized.ToError(roles))
        {
        }

        public NotAuthorizedException(string controller, string action, params UserPermission[] permissions)
            : base(ErrorDefinition.General.NotAuthorizedPermission.ToError(controller, action, permissions))
        {
        }
    }
}
