/*
 * Declares reading and changing a user's role assignments at system, customer and project scope,
 * plus a check of permissions for one project and site. Reads return lists of UserRoleAssignment.
 * Writes take the id of the user making the change first. Several members accept a SqlContext.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    public interface IAuthorizationServices
    {
        /// <summary>
        /// Both scope ids are nullable. lastUpdateUserId comes first and userId second; both are
        /// ints, so swapping them still compiles but targets the wrong user.
        /// </summary>
        void Delete
            (
             int lastUpdateUserId,
             int userId,
             int? customerId,
             int? projectId,
             SqlContext sqlContext = null
            );

        IList<UserRoleAssignment> GetUserRoles
            (
             int userId,
             int customerId
            );

        /// <summary>
        /// Same parameters as GetUserRoles. The List variants take only a userId, with no customer
        /// or project id.
        /// </summary>
        IList<UserRoleAssignment> GetCustomerAuthorizations
            (
             int userId,
             int customerId
            );

        IList<UserRoleAssignment> GetCustomerAuthorizationsList(int userId);

        /// <summary>
        /// Needs all three ids, whereas GetProjectAuthorizationsList takes only the user id.
        /// </summary>
        IList<UserRoleAssignment> GetProjectAuthorizations
            (
             int userId,
             int customerId,
             int projectId
            );

        IList<UserRoleAssignment> GetProjectAuthorizationsList(int userId);

        IList<UserRoleAssignment> GetSystemAuthorizations(int userId);

        /// <summary>
        /// returns <b>true</b> if the user is assigned roles that specify the
        /// project and site context for the given userId.
        /// </summary>
        ///
        /// <param name="userId"></param>
        /// <param name="projectId"></param>
        /// <param name="siteId"></param>
        /// <param name="permission"></param>
        ///
        /// <param name="sqlContext"></param>
        /// <returns></returns>
        bool HasProjectSitePermission
            (
             int userId,
             int projectId,
             int siteId,
             UserPermission permission,
             SqlContext sqlContext
            );

        /// <summary>
        /// Takes the whole set of assignments as an IEnumerable of UserRoleAssignmentForUpdate
        /// rather than one role at a time.
        /// </summary>
        void UpdateAuthorizations
            (
             int lastUpdateUserId,
             int userId,
             IEnumerable<UserRoleAssignmentForUpdate> authorizations,
             SqlContext context = null
            );
    }
}
