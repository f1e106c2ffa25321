/*
 * Serves one encounter of a subject over the web API. The Get action first checks the caller's
 * data-entry rights for the customer, project and subject. It then loads the encounter through the
 * encounter service and wraps it in ApiEncounterModel for the response. The access check looks up
 * the subject's site, so that assignments made at site level are taken into account.
 */
using System.Web.Http;
using CymeVik.Business.Intervals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiEncountersController : ApiController
    {
        [CymeVikAuthorize(UserPermission.DataEntryAccess)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}")]
        public ApiEncounterModel Get(int customerId, int projectId, int subjectId, int encounterId)
        {
            // The check runs before any encounter is loaded. A failed check throws
            // NotAuthorizedException, so no encounter data reaches the caller.
            ValidateGetAccess(customerId, projectId, subjectId);

            return new ApiEncounterModel(ServiceLocator<IEncounterServices>.Instance.GetEncounter(customerId, projectId, subjectId, encounterId));
        }

        private void ValidateGetAccess(int customerId, int projectId, int subjectId, bool doubleDataEntry = false)
        {
            var context = CymeVikPrincipal.Current.SecurityContext;
            var siteId = ServiceLocator<ISubjectServices>.Instance.GetSiteId(projectId, subjectId);
            var fullName = this.GetFullName();

            // With doubleDataEntry set, a subject with no site fails at once, because the
            // DoubleDataEntry check needs a concrete site id. Otherwise the nullable site id is
            // passed through as it is, and the check is narrowed to the subject.
            if (doubleDataEntry)
            {
                var doubleDataEntryPermission = new[] { UserPermission.DoubleDataEntry };

                if (!siteId.HasValue || !context.HasAnyAccess(customerId: customerId, projectId: projectId, siteId: siteId.Value, permissions: doubleDataEntryPermission))
                    throw new NotAuthorizedException(fullName, this.GetActionName(), doubleDataEntryPermission);
            }
            else
            {
                var dataEntryPermission = new[] {UserPermission.DataEntryAccess};

                if (!context.HasAnyAccess(projectAssignmentsOnly: true, allowParentRolesAccess: true, portalAccessOnly: false, customerId: customerId, projectId: projectId, siteId: siteId, subjectId: subjectId, permissions: dataEntryPermission))
                    throw new NotAuthorizedException(fullName, this.GetActionName(), dataEntryPermission);
            }

        }
    }
}
