/*
 * Declares the authorization operations, which read a user's role assignments at system, customer
 * or project scope and delete or replace them. Reads take only ids, while Delete and
 * UpdateAuthorizations also take the id of the user making the change and a SqlContext to run on.
 */
using System.Collections.Generic;

using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    public interface IAuthorizationServices
    {

        /// <summary>
        /// customerId and projectId are nullable, so one call can name a scope narrower or wider
        /// than a single customer or project.
        /// </summary>
        void Delete(int lastUpdateUserId, int userId, int? customerId, int? projectId, SqlContext sqlContext);
        IList<UserRoleAssignment> GetUserRoles(int userId, int customerId);
        IList<UserRoleAssignment> GetCustomerAuthorizations(int userId, int customerId);
        IList<UserRoleAssignment> GetCustomerAuthorizationsList(int userId);
        IList<UserRoleAssignment> GetProjectAuthorizations(int userId, int customerId, int projectId);
        IList<UserRoleAssignment> GetProjectAuthorizationsList(int userId);
        IList<UserRoleAssignment> GetSystemAuthorizations(int userId);
        void UpdateAuthorizations(int lastUpdateUserId, int userId, IEnumerable<UserRoleAssignmentForUpdate> authorizations, SqlContext context);

    }
}
