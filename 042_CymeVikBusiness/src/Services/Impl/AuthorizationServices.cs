/*
 * Exposes a user's role assignments by passing every call through to UserRoleDAO. The read methods
 * open their own SqlContext and dispose it once the query returns, while Delete and
 * UpdateAuthorizations take a context from the caller, who owns its lifetime. The read methods
 * differ only in the customer and project values and the RoleType filters they pass, and all of
 * them pass UserType.Internal.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class AuthorizationServices : IAuthorizationServices
    {
        public void Delete(int lastUpdateUserId, int userId, int? customerId, int? projectId, SqlContext sqlContext)
        {
            // Runs in the caller's context, which is neither created nor disposed here.
            UserRoleDAO.Delete(lastUpdateUserId, userId, customerId, projectId, sqlContext);
        }

        public IList<UserRoleAssignment> GetUserRoles(int userId, int customerId)
        {
            using(SqlContext context = new SqlContext())
            {
                // No RoleType filter is passed, unlike GetCustomerAuthorizations, which adds
                // RoleType.Customer for the same user and customer.
                return UserRoleDAO.GetUserRoles(userId, customerId, null,
                    UserType.Internal, null, null, null, context);
            }
        }

        public IList<UserRoleAssignment> GetSystemAuthorizations(int userId)
        {
            using (SqlContext context = new SqlContext())
            {
                // Null in both the customer and the project positions, filtered to
                // RoleType.System.
                return UserRoleDAO.GetUserRoles(userId, null, null,UserType.Internal, RoleType.System, null, null, context);
            }
        }

        public IList<UserRoleAssignment> GetCustomerAuthorizations(int userId, int customerId)
        {
            using (SqlContext context = new SqlContext())
            {
                return UserRoleDAO.GetUserRoles(userId, customerId, null, UserType.Internal, RoleType.Customer, null, null, context);
            }
        }

        public IList<UserRoleAssignment> GetCustomerAuthorizationsList(int userId)
        {
            using (SqlContext context = new SqlContext())
            {
                // Same query as GetCustomerAuthorizations, but with null in the customer position
                // instead of a specific customerId.
                return UserRoleDAO.GetUserRoles(userId, null, null, UserType.Internal, RoleType.Customer, null, null, context);
            }
        }

        public IList<UserRoleAssignment> GetProjectAuthorizations(int userId, int customerId, int projectId)
        {
            using (SqlContext context = new SqlContext())
            {
                // Both Project and ProjectSubject role types are passed here;
                // GetProjectAuthorizationsList passes the same two in the reverse order.
                return UserRoleDAO.GetUserRoles(userId, customerId, projectId, UserType.Internal, RoleType.Project, RoleType.ProjectSubject, null, context);
            }
        }

        public IList<UserRoleAssignment> GetProjectAuthorizationsList(int userId)
        {
            using (SqlContext context = new SqlContext())
            {
                return UserRoleDAO.GetUserRoles(userId, null, null, UserType.Internal, RoleType.ProjectSubject, RoleType.Project, null, context);
            }
        }

        public void UpdateAuthorizations(int lastUpdateUserId, int userId,
            IEnumerable<UserRoleAssignmentForUpdate> authorizations, SqlContext context)
        {
            // The caller's context is passed through unchanged, so the caller decides when it is
            // disposed.
            UserRoleDAO.UpdateAuthorizations(lastUpdateUserId, userId, authorizations, context);
        }
    }
}
