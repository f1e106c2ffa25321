/*
 * Returns project summaries for one subject, either for all of its projects or for a single
 * project. Both actions first check whether the caller is that subject, and a subject may only ask
 * about itself. For a subject, the project list is used as returned; for other users, it passes
 * through FilterProjectsUserDoesNotHaveAccessTo. The isSubject flag is also passed to
 * GetSubjectsProjects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class ProjectSubjectSummariesController : ApiController
    {
        [CymeVikAuthorize2(EntityType.SubjectPublicProfile, AccessLevel.BasicUser, EntityType.DataEntryList, AccessLevel.BasicUser)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/summary")]
        public ProjectSubjectSummaryModel Get(int customerId, int projectId, int subjectId)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            var isSubject = ValidateIfSubject(securityContext, subjectId);
            var projects = ServiceLocator<IProjectSubjectServices>.Instance.GetSubjectsProjects(subjectId, isSubject);

            projects = isSubject ? projects : FilterProjectsUserDoesNotHaveAccessTo(projects, securityContext);

            // Returns null when the subject is not in projectId or when that project was removed
            // by the access filter, which runs before the match.
            return projects.Where(p => p.ProjectId == projectId).Select(p => new ProjectSubjectSummaryModel(p)).FirstOrDefault();
        }

        [CymeVikAuthorize2(EntityType.SubjectPublicProfile, AccessLevel.BasicUser, EntityType.DataEntryList, AccessLevel.BasicUser)]
        [Route("customers/{customerId:int}/projects/subjects/{subjectId:int}/summary")]
        public IEnumerable<ProjectSubjectSummaryModel> GetList(int customerId, int subjectId)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            var isSubject = ValidateIfSubject(securityContext, subjectId);
            var projects = ServiceLocator<IProjectSubjectServices>.Instance.GetSubjectsProjects(subjectId, isSubject);

            projects = isSubject ? projects : FilterProjectsUserDoesNotHaveAccessTo(projects, securityContext);
            
            // Select is lazy, and the result is an empty sequence when no projects remain.
            return projects.Select(p => new ProjectSubjectSummaryModel(p));
        }

        /// <summary>
        /// Returns false for a caller whose security context has no SubjectId. A subject session
        /// asking about another subject throws NotAuthorizedException instead of being treated as a
        /// non-subject. Example: session subject 12 asking for 12 returns true, while asking for 13
        /// throws.
        /// </summary>
        private bool ValidateIfSubject(UserSecurityContext userSecurityContext, int subjectId)
        {
            if (!userSecurityContext.SubjectId.HasValue)
            {
                return false;
            }

            if (userSecurityContext.SubjectId.Value != subjectId)
            {
                throw new Common.Core.Errors.NotAuthorizedException(this.GetFullName(), this.GetActionName(), "SubjectId incorrect", UserPermission.SubjectProfile);
            }

            return true;
        }
    }
}
