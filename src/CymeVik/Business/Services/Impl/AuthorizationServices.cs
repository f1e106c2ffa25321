/*
 * Reads and changes user role assignments by passing each call straight to UserRoleDAO. Each read
 * method opens its own SqlContext with the false flag and disposes it before returning. The read
 * methods differ only in the customer, project and role-type filters they hand to GetUserRoles,
 * and each one passes UserType.Normal. The delete, update and permission methods take the caller's
 * SqlContext instead of opening one. That lets the caller group them with other work on the same
 * connection.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class AuthorizationServices : IAuthorizationServices
    {
        /// <summary>
        /// Removes the user's role assignment narrowed by the optional customer and project IDs. It
        /// writes through the caller's context, so it can be grouped with the caller's other
        /// writes.
        /// </summary>
        public void Delete(
            int lastUpdateUserId, 
            int userId,
            int? customerId, 
            int? projectId,
            SqlContext sqlContext)
        {
            UserRoleDAO.Delete(
                lastUpdateUserId,
                userId,
                customerId,
                projectId,
                sqlContext);
        }

        /// <summary>
        /// Asks for one customer's roles without a project or any role-type filter, so both
        /// role-type arguments are null.
        /// </summary>
        public IList<UserRoleAssignment> GetUserRoles(
            int userId,
            int customerId)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return UserRoleDAO.GetUserRoles(
                    userId,
                    customerId,
                    null,
                    UserType.Normal,
                    null,
                    null,
                    null,
                    sqlContext);
            }
        }

        /// <summary>
        /// Restricts the lookup to RoleType.Global and leaves customer and project null, so no
        /// single customer bounds it.
        /// </summary>
        public IList<UserRoleAssignment> GetSystemAuthorizations(int userId)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return UserRoleDAO.GetUserRoles(
                    userId,
                    null,
                    null,
                    UserType.Normal,
                    RoleType.Global,
                    null,
                    null,
                    sqlContext);
            }
        }

        /// <summary>
        /// Same lookup as GetCustomerAuthorizationsList, but bounded to one customer.
        /// </summary>
        public IList<UserRoleAssignment> GetCustomerAuthorizations(
            int userId,
            int customerId)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return UserRoleDAO.GetUserRoles(
                    userId,
                    customerId,
                    null,
                    UserType.Normal,
                    RoleType.Customer,
                    null,
                    null,
                    sqlContext);
            }
        }

        /// <summary>
        /// Passes RoleType.Customer with a null customer, so it returns the user's customer roles
        /// across every customer.
        /// </summary>
        public IList<UserRoleAssignment> GetCustomerAuthorizationsList(int userId)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return UserRoleDAO.GetUserRoles(
                    userId,
                    null,
                    null,
                    UserType.Normal,
                    RoleType.Customer,
                    null,
                    null,
                    sqlContext);
            }
        }

        /// <summary>
        /// Passes two role types, ProjectSite and Project, so both project-level and site-level
        /// roles for this one project come back.
        /// </summary>
        public IList<UserRoleAssignment> GetProjectAuthorizations(
            int userId,
            int customerId,
            int projectId)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return UserRoleDAO.GetUserRoles(
                    userId,
                    customerId, 
                    projectId,
                    UserType.Normal,
                    RoleType.ProjectSite,
                    RoleType.Project, 
                    null,
                    sqlContext);
            }
        }

        /// <summary>
        /// Same two role types as GetProjectAuthorizations, passed in the opposite order, with
        /// customer and project left null to cover every project.
        /// </summary>
        public IList<UserRoleAssignment> GetProjectAuthorizationsList(int userId)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return UserRoleDAO.GetUserRoles(
                    userId,
                    null,
                    null,
                    UserType.Normal,
                    RoleType.Project,
                    RoleType.ProjectSite,
                    null,
                    sqlContext);
            }
        }

        /// <summary>
        /// Checks a single permission for one site of one project. It runs on the caller's context.
        /// </summary>
        public bool HasProjectSitePermission(
            int userId,
            int projectId,
            int siteId,
            UserPermission permission,
            SqlContext sqlContext)
        {
            return UserRoleDAO.HasProjectSitePermission(
                userId,
                projectId,
                siteId,
                permission,
                sqlContext);
        }

        /// <summary>
        /// Writes the given set of assignments for userId and records lastUpdateUserId as the
        /// editor. It runs on the caller's context.
        /// </summary>
        public void UpdateAuthorizations(
            int lastUpdateUserId,
            int userId,
            IEnumerable<UserRoleAssignmentForUpdate> authorizations,
            SqlContext context)
        {
            UserRoleDAO.UpdateAuthorizations(
                lastUpdateUserId,
                userId,
                authorizations,
                context);
        }
    }
}
