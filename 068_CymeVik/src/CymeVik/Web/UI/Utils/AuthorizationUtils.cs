using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Utils
{
    public static class AuthorizationUtils
    {
        /// <summary>
        /// Returns true if the user has any of the provided roles in any project or site. 
        /// If none are provided, then regardless returns true. 
        /// Used for something multiple roles that apply to the same set of logic.
        /// For example, if you need either Global Data Manager, Project Data Administrator, or Site Data Manager to accees a page,
        /// you would get these roles from the authorization tool in your collection, and call this method
        /// </summary>
        public static bool HasRoleForAnyProject(params UserRoleEnum[] roles)
        {
            // A null array counts as no roles, which grants access.
            if (roles == null)
                return true;

            bool foundRole = false;
            SessionManager sessionManager = ContextManager.Current.SessionManager;

            foreach (var role in roles)
            {
                if (role != null)
                {
                    foundRole = true;
                    if (sessionManager.AuthorizationContext.HasRoleForAnyProject(role))
                        return true;
                }
            }

            // Returns true when every entry was null, the same as passing no roles.
            return !foundRole;
        }

        /// <summary>
        /// Returns true if the user has any of the roles provided in the given project or site.
        /// If none are provided, then regardless returns true.
        /// </summary>
        public static bool HasAnyRole(int? projectId, int? siteId, params UserRoleEnum[] roles)
        {
            if (roles == null)
                return true;

            bool foundRole = false;

            foreach (UserRoleEnum role in roles)
            {
                if (role != null)
                {
                    foundRole = true;
                    if (IsAuthorized(role, projectId, siteId))
                    {
                        return true;
                    }
                }
            }

            return !foundRole;
        }

        private static bool IsAuthorized(UserRoleEnum role, int? projectId, int? siteId)
        {
            AuthorizationContext2 authorization = ContextManager.Current.SessionManager.AuthorizationContext;

            switch (role.RoleType)
            {
                case RoleType.Global:
                case RoleType.Project:
                case RoleType.Customer:
                    {
                        return authorization.HasRole(role, projectId);
                    }
                case RoleType.Site:
                    {
                        // Site roles need siteId; a null value throws here.
                        return authorization.HasRole(role, projectId, siteId.Value);
                    }
                default:
                    // Any role type not listed above is rejected rather than silently denied.
                    throw new InvalidEnumValueException(role.RoleType);
            }
        }
    }
}
