/*
 * Lets an authorized user set the password of a subject's login account. Post checks the caller's
 * rights on the subject, finds the account tied to that subject, and asks the user service to
 * change its password on behalf of the current user. A missing account and any password errors
 * come back as WebApiException.
 */
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectAccountPasswordsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SetSubjectAccountPasswords)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/subjectAccount/password")]
        public void Post(int customerId, int projectId, int subjectId, AccountPasswordModel patchModel)
        {
            VerifySubjectAccess(customerId, projectId, subjectId);

            // A subject may have no account. That case is reported as KeyNotFound with the subject
            // id, before any password change is tried.
            var accountId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectId);

            if (!accountId.HasValue)
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError($"SubjectId: {subjectId}"));

            var errors = ServiceLocator<IUserServices>.Instance.ChangePassword(CymeVikPrincipal.Current.UserId, accountId.Value, patchModel.Password);

            // ChangePassword returns a list of errors instead of throwing; any entry turns into
            // one WebApiException carrying the whole list.
            if (errors.Count > 0)
                throw new WebApiException(errors);
        }

        private void VerifySubjectAccess(int customerId, int projectId, int subjectId)
        {
            var context = CymeVikPrincipal.Current.SecurityContext;
            var siteId = ServiceLocator<ISubjectServices>.Instance.GetSiteId(projectId, subjectId);
            var permissions = new[] { UserPermission.SetSubjectAccountPasswords };

            if (!context.HasAnyAccess(projectAssignmentsOnly: true, allowParentRolesAccess: true, portalAccessOnly: false, customerId: customerId, projectId: projectId, siteId: siteId, subjectId: subjectId, permissions: permissions))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), permissions);
        }
    }
}
