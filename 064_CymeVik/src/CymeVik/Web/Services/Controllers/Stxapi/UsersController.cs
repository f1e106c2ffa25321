/*
 * Exposes user records: one user by id, the user tied to a subject, and all users of a customer,
 * each mapped to UserModel. Get applies its own access check after loading the user, choosing
 * between a subject-based check and the general user check. It shares one SqlContext across the
 * load and the subject check.
 */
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

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class UsersController : ApiController
    {
        [CymeVikAuthorize(Secure = false, AuthorizeThread = true, Validate = true)]
        [Route("customers/{customerId:int}/users/{userId:int}")]
        public UserModel Get(int customerId, int userId)
        {
            var principal = UI.Security.CymeVikPrincipal.Current;
            // The context is disposed when the using block ends, after both the load and the
            // access check have used it.
            using (var dbContext = new Data.Core.SqlContext())
            {
                var user = ServiceLocator<IUserServices>.Instance.Get(userId, false, dbContext);
                // Another user's record that belongs to a subject is allowed through subject
                // access; every other case, including the caller's own record, goes to
                // ValidateUserCanUpdateAnotherUser.
                if (principal.UserId != userId && user.UserType == UserType.Subject && user.SubjectId.HasValue)
                {
                    ValidateUserCanUpdateSubject(principal, user.SubjectId.Value, dbContext);
                }
                else{
                    ValidateUserCanUpdateAnotherUser(principal, customerId, userId);
                }

                return new UserModel(user);
            }
        }

        /// <summary>
        /// Get the user for the subject
        /// </summary>
        [CymeVikAuthorize(UserPermission.Project_ViewSubjectDetails)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/user")]
        public UserModel GetForSubject(int projectId, int subjectId)
        {
            var userId = ServiceLocator<IUserServices>.Instance.GetUserIdFromSubjectId(subjectId);
            // A subject with no linked user becomes a KeyNotFound error naming the subject id.
            if (!userId.HasValue)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError("SubjectId: " + subjectId));
            }

            return new UserModel(ServiceLocator<IUserServices>.Instance.Get(userId.Value));
        }

        /// <summary>
        /// Get list of users for a customer
        /// </summary>
        [CymeVikAuthorize(UserPermission.Customer_EditUsers, UserPermission.Customer_SelectProject, UserPermission.Customer_ViewProjectList)]
        [Route("customers/{customerId:int}/users")]
        public IEnumerable<UserModel> GetList(int customerId)
        {
            // Deferred projection: models are built while the result is enumerated.
            return ServiceLocator<IUserServices>.Instance.GetForCustomer(customerId).Select(v => new UserModel(v));
        }

        void ValidateUserCanUpdateSubject(UI.Security.CymeVikPrincipal principal, int usersSubjectId, Data.Core.SqlContext context)
        {
            var projectSites = ServiceLocator<ISubjectServices>.Instance.GetProjectSitesForSubjectId(usersSubjectId, context);

            // Access to any one project site of the subject is enough; the loop returns on the
            // first site where the principal holds Project_ViewSubjectDetails.
            foreach (var projectSite in projectSites)
            {
                if (principal.SecurityContext.HasAnyAccess(false, true, true, null, null, projectSite.ProjectId, projectSite.SiteId, null, UserPermission.Project_ViewSubjectDetails))
                {
                    return;
                }
            }

            // Also thrown when the subject has no project sites at all.
            throw new NotAuthorizedException("UsersController", "Get", "Not authorized to see subject's user record", UserPermission.Project_ViewSubjectDetails);
        }
    }
}
