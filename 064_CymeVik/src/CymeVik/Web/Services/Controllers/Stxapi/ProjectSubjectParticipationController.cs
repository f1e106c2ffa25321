/*
 * Exposes one endpoint that changes a subject's participation in a project. The subject's site is
 * looked up first, and a subject not in the project is rejected before any permission check. The
 * permission required depends on the project and the requested value: in a randomised project
 * Blinded needs ManageCustomer and Open needs ManageProjectRoles, while every other case needs
 * ManageSubjectEntryInfo. The service updates the participation only after that check passes.
 */
using System.Net.Http;
using System.Web.Http;

using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using Enums = CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class ProjectSubjectParticipationController : ApiController
    {
        [CymeVikAuthorize(Enums.UserPermission.SubjectEntryAccess)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/participation")]
        public void Patch(int customerId, int projectId, int subjectId, ProjectSubjectParticipationModel model)
        {
            // The site comes from storage, so the permission check is made against the site the
            // subject is recorded under.
            var siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(projectId, subjectId);
            if (!siteId.HasValue)
            {
                throw new WebApiException(ErrorDefinition.Subject.SubjectNotInProject.ToError());
            }

            AuthorizePatch(customerId, projectId, siteId.Value, model.Participation);

            ServiceLocator<IProjectSubjectServices>.Instance.UpdateParticipation(CymeVikPrincipal.Current.UserId, projectId,
                                                                                 subjectId, siteId.Value, model.Participation, model.ChangeReason);
        }

        private void AuthorizePatch(int customerId, int projectId, int siteId, ParticipationType participationType)
        {
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            var permission = Enums.UserPermission.ManageSubjectEntryInfo;
            // Example: with UseRandomization true and Open requested, the required permission
            // becomes ManageProjectRoles at the stored site.
            if (project.UseRandomization)
            {
                if (participationType == ParticipationType.Blinded)
                {
                    permission = Enums.UserPermission.ManageCustomer;
                }
                else if (participationType == ParticipationType.Open)
                {
                    permission = Enums.UserPermission.ManageProjectRoles;
                }
            }

            var userSecurityContext = CymeVikPrincipal.Current.SecurityContext;
            // The project id from the cached project value is used here rather than the route
            // value.
            if (!userSecurityContext.HasAnyAccess(true, true, true, customerId, null, project.ProjectId, siteId, null, permission))
            {
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", new[] { permission });
            }
        }
    }
}
