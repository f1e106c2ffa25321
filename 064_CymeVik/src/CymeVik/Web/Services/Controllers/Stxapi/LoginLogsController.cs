/*
 * Returns login history for a user, either by user id or via the user linked to a subject,
 * optionally limited by fromDate. The by-user route adds VerifyPermission. It passes if the caller
 * is that user, holds UserAdmin, or has subject-admin access at any customer the target user
 * belongs to, and throws NotAuthorizedException otherwise. The by-subject route relies only on its
 * attribute permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class LoginLogsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SubjectQuery, UserPermission.SubjectAdmin, UserPermission.SubjectAndInstructorAdmin, UserPermission.UserAdmin, RequireCustomer = false, RequireProject = false)]
        [Route("users/{userId:int}/logins/history")]
        public IEnumerable<LoginLogModel> GetList(int userId, DateTime? fromDate = null)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            // The check runs before the history is fetched, so an unauthorized caller triggers no
            // history query.
            VerifyPermission(securityContext, userId);
            return ServiceLocator<IAuthenticationServices>.Instance.GetLoginHistory(userId, fromDate)
                .Select(h => new LoginLogModel(userId, h));
        }

        [CymeVikAuthorize(UserPermission.SubjectProxyAddClear)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/logins/history")]
        public IEnumerable<LoginLogModel> GetListForSubject(int subjectId, DateTime? fromDate = null)
        {
            // The subject is mapped to its user account; a subject with no linked user gives a
            // KeyNotFound error naming the subject id.
            var userId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectId);
            if (userId == null)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"SubjectId: {subjectId}"));
            }
            return ServiceLocator<IAuthenticationServices>.Instance.GetLoginHistory(userId.Value, fromDate)
                                    .Select(h => new LoginLogModel(userId.Value, h));
        }

        private void VerifyPermission(UserSecurityContext securityContext, int userId)
        {
            // Reading one's own history, or holding UserAdmin, skips the customer lookup entirely.
            if (securityContext.UserId == userId || securityContext.HasPermissions(permissions: new[] { UserPermission.UserAdmin }))
            {
                return;
            }
            //does the user have any access at the customer level?  Has to be customer level because that's the highest scope any of these permissions have
            var customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId);
            // The loop returns on the first customer that grants access; an empty customer list
            // falls straight through to the throw.
            foreach (var customer in customers)
            {
                if (securityContext.HasAnyAccess(true, false, false, customerId: customer.EntityId, permissions: new[] {UserPermission.SubjectAdmin, UserPermission.SubjectAndInstructorAdmin}))
                {
                    return;
                }
            }

            throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "UserAdmin required because customer level access not found", UserPermission.UserAdmin);
        }
    }
}
