/*
 * Builds a WebApiException carrying exactly one authorization error. The overload chosen picks the
 * definition: roles, or controller and action with a reason and either UserPermission or
 * Permission values.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Errors
{
    public class NotAuthorizedException : WebApiException
    {
        /// <summary>
        /// The whole roles array goes to ToError as its one argument, not one argument per role.
        /// </summary>
        public NotAuthorizedException(params Enums.UserRole[] roles)
            : base(ErrorDefinition.General.NotAuthorized.ToError(roles))
        {}

        public NotAuthorizedException(string controller, string action, string reason, params UserPermission[] permissions)
            : base(ErrorDefinition.General.NotAuthorizedPermission.ToError(controller, action, reason, permissions))
        {
        }

        /// <summary>
        /// Without a reason, which is passed on as null.
        /// </summary>
        public NotAuthorizedException(string controller, string action, params UserPermission[] permissions)
            : this(controller, action, null, permissions)
        {
        }

        /// <summary>
        /// Permission arrays select NotAuthorizedPermissionNew, while the UserPermission overloads
        /// above use NotAuthorizedPermission.
        /// </summary>
        public NotAuthorizedException(string controller, string action, string reason, params Permission[] permissions)
            : base(ErrorDefinition.General.NotAuthorizedPermissionNew.ToError(controller, action, reason, permissions))
        {}
    }
}
