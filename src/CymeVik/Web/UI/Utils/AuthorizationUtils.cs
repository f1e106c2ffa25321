/*
 * Checks whether the current principal holds at least one of a set of roles, either at customer
 * scope or at the scope each role's type requires. Both public methods read
 * CymeVikPrincipal.Current and skip null role entries. They use only the first permission of each
 * role. They return true when the role list is null or contains no non-null role.
 */
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Security;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.UI.Utils
{
    public static class AuthorizationUtils
    {
        /// <summary>
        /// Stops at the first role whose first permission passes HasAnyAccess for the session's
        /// customer. A missing SecurityContext counts as no access for that role. Example: roles
        /// {null, A} with A denied return false, while {null} returns true.
        /// </summary>
        public static bool HasRoleForAnyProject(params UserRole[] roles)
        {
            if (roles == null)
            {
                return true;
            }
            var roleFound = false;
            var cymeVikPrincipal = CymeVikPrincipal.Current;
            int customerId = cymeVikPrincipal.Session.CustomerId;
            foreach (UserRole role in roles)
            {
                if (role == null)
                {
                    continue;
                }
                roleFound = true;
                var permission = role.Permissions.First();
                if (cymeVikPrincipal == null)
                {
                    continue;
                }

                if (cymeVikPrincipal.SecurityContext?.HasAnyAccess(true, false, false, customerId, null, null, null, null, permission) == true)
                {
                    return true;
                }
            }
            return !roleFound;
        }

        /// <summary>
        /// Handles null roles the same way as HasRoleForAnyProject, but checks each role through
        /// IsAuthorized with the given project and site.
        /// </summary>
        public static bool HasAnyRole(int? projectId, int? siteId, params UserRole[] roles)
        {
            if (roles == null)
            {
                return true;
            }
            var roleFound = false;
            foreach (UserRole role in roles)
            {
                if (role == null)
                {
                    continue;
                }
                roleFound = true;
                if (IsAuthorized(role, projectId, siteId))
                {
                    return true;
                }
            }
            return !roleFound;
        }

        /// <summary>
        /// Passes the scope that matches the role type: nothing for Global, the customer for
        /// Customer, customer and project for Project, and those plus the site for ProjectSite.
        /// siteId must have a value for ProjectSite roles, since .Value on null throws. Unknown
        /// types raise InvalidEnumValueException.
        /// </summary>
        private static bool IsAuthorized(UserRole role, int? projectId, int? siteId)
        {
            var cymeVikPrincipal = CymeVikPrincipal.Current;
            switch (role.RoleType)
            {
                case RoleType.Global:
                    return cymeVikPrincipal.SecurityContext.HasPermissions(permissions: role.Permissions.First());
                case RoleType.Customer:
                    return cymeVikPrincipal.SecurityContext.HasPermissions(CymeVikPrincipal.Current.Session.CustomerId,
                        permissions: role.Permissions.First());
                case RoleType.Project:
                    return cymeVikPrincipal.SecurityContext.HasPermissions(CymeVikPrincipal.Current.Session.CustomerId, projectId,
                        permissions: role.Permissions.First());
                case RoleType.ProjectSite:
                    return cymeVikPrincipal.SecurityContext.HasPermissions(CymeVikPrincipal.Current.Session.CustomerId, projectId, siteId.Value,
                        permissions: role.Permissions.First());
                default:
                    throw new InvalidEnumValueException(role.RoleType);
            }
        }
    }
}
