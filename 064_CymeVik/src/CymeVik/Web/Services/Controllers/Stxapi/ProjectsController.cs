using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using ProjectModel = CymeVik.Web.Services.Models.ProjectModel;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    /// <summary>
    /// Controller for handling requests relating to 'Projects'.
    /// </summary>
    public class ProjectsController : ApiController
    {
        /// <summary>
        /// Deletes the specified project.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="projectId">The project id.</param>
        /// <param name="deleteSubjectsNotInOtherProjects">If <c>true</c> deletes subject that are not in any
        /// other projects.</param>
        [CymeVikAuthorize(UserPermission.DeleteProject)]
        [Route("customers/{customerId:int}/projects/{projectId:int}")]
        public void Delete(int customerId, int projectId, bool deleteSubjectsNotInOtherProjects)
        {
            // The check runs before the delete so that a refused caller leaves the project and its
            // subjects untouched.
            VerifyAuthorizationToDelete(customerId, projectId);

            // When the flag is true, subjects found in no other project are removed along with
            // this project.
            ServiceLocator<IProjectServices>.Instance.Delete(projectId, deleteSubjectsNotInOtherProjects);
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="includeEnrollment">if set to <c>true</c> includes enrollment.</param>
        /// <returns>
        /// The projects as an enumerable of project models.
        /// </returns>
        [CymeVikAuthorize(UserPermission.DeleteProject, RequireProject = false)]
        [Route("customers/{customerId:int}/projects")]
        public IEnumerable<ProjectModel> GetList(int customerId, bool? includeEnrollment = null)
        {
            CymeVikPrincipal principal = CymeVikPrincipal.Current;

            List<int> projectIds = principal.SecurityContext.GetProjectIds(
                customerId, 
                UserPermission.DeleteProject)
                .ToList();

            using (var context = new SqlContext())
            {
                var projects = ServiceLocator<IProjectServices>.Instance.GetProjectsByIds(projectIds, context);
                // The "exclude-enrollment" version flag wins over the query value. A null
                // includeEnrollment is handled the same as false.
                if (principal.HasAbVersion(customerId, null, "exclude-enrollment") 
                    || includeEnrollment != true)
                {
                    return projects.Select(p => new ProjectModel(p));
                }

                int userId = principal.UserId;
                var details = ServiceLocator<IProjectServices>.Instance.GetEnrollmentDetails(userId, customerId, context);
                // SingleOrDefault gives null to a project with no enrollment detail. It throws if
                // two details share one ProjectId.
                return projects.Select(p => new ProjectEnrollmentStatusModel(p, 
                    details.SingleOrDefault(e => e.ProjectId == p.ProjectId)));
            }
        }

        /// <summary>
        /// Verifies the authorization to delete.
        /// </summary>
        /// <param name="customerId">The customer id.</param>
        /// <param name="projectId">The project id.</param>
        /// <exception cref="WebApiException">If the user is not authorized.</exception>
        private static void VerifyAuthorizationToDelete(int customerId, int projectId)
        {
            // Verifies, in order, the unscoped DeleteAnyProject grant, the subject rule, then
            // project-scoped DeleteProject. Throws WebApiException on the first failed rule.
            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;

            // A DeleteAnyProject grant, checked with no customer or project scope, returns before
            // the subject rule. Such callers can delete projects in any status, with or without
            // subjects.
            if (securityContext.HasAnyAccess(
                customerAssignment: false, isAssignmentRequired: false, isIgnoreAssignment: false, 
                customerId: null, applicationId: null, projectId: null, siteId: null, studyGroupId: null, 
                permissions: UserPermission.DeleteAnyProject))
            {
                // if SuperUser permission then don't need to continue the checks
                return;
            }

            // a project that is not in test can only be deleted if it has no subjects
            if (ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId).Status 
                    != ProjectStatus.InTest
                && ServiceLocator<IProjectServices>.Instance.GetHasAnySubjects(projectId))
            {
                // This runs before the project-scoped permission check. A caller who fails both
                // rules gets this error, which names only SystemAdministration.
                throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(
                    new[] { UserRole.SystemAdministration }));
            }

            // This requires an assignment to this customer and project, not just the permission
            // somewhere.
            if (!securityContext.HasAnyAccess(
                customerAssignment: true, isAssignmentRequired: true, isIgnoreAssignment: false, 
                customerId: customerId, applicationId: null, projectId: projectId, siteId: null, studyGroupId: null,
                permissions: UserPermission.DeleteProject))
            {
                throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(
                    new[] { UserRole.SystemAdministration,
                    UserRole.ProjectManagement }));
            }
        }
    }
}
