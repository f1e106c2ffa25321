/*
 * Returns one encounter of a subject after ValidateGetAccess checks the caller's access. That
 * check resolves the subject's site. Depending on a double-data-entry flag, it then requires
 * either DataManager access reaching that site or ProjectAdmin access scoped to customer, project
 * and subject. A failed check throws WebApiException listing the roles required. Only after the
 * check passes is the encounter loaded and wrapped in ApiEncounterModel.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// REST service methods related to the encounter.
    /// </summary>
    [RouteBase("api")]
    public class ApiEncountersController : System.Web.Http.ApiController
    {

        /// <summary>
        /// Gets the encounter.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="subjectId">The subject identifier.</param>
        /// <param name="encounterId">The encounter identifier.</param>
        /// <returns></returns>
        [CymeVikAuthorize(new[] { UserRole.ProjectAdmin })]
        [System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}")]
        public ApiEncounterModel Get(int customerId, int projectId, int subjectId, int encounterId)
        {
            // Fixed at false, so ValidateGetAccess takes its ProjectAdmin branch; the same flag is
            // passed on to GetEncounter.
            bool doubleDataEntry = false;
            ValidateGetAccess(customerId, projectId, subjectId, doubleDataEntry);

            var encounter = ServiceLocator<IEncounterServices>.Instance.GetEncounter(customerId, projectId, subjectId, encounterId, doubleDataEntry);
            return new ApiEncounterModel(encounter);
        }

        private static void ValidateGetAccess(int customerId, int projectId, int subjectId, bool doubleDataEntry)
        {
            //Validate...
            var context = CymeVikPrincipal.Current.SecurityContext;
            // The site is derived from project and subject rather than supplied by the caller, and
            // is handed to both role checks.
            var siteId = ServiceLocator<ISubjectServices>.Instance.GetSiteId(projectId, subjectId);

            if (doubleDataEntry)
            {
                var doubleDataEntryRoles = new UserRole[] { UserRole.DataManager };
                // Here the site is required, so DataManager access must reach the subject's site;
                // no subject id is passed to the check.
                var auth = context.HasAnyAccess(concat: true, isSiteRequired: true, requiredCustomerId: customerId, requiredProjectId: projectId, requiredSiteId: siteId, requiredRoles: doubleDataEntryRoles);
                if (!auth)
                {
                    throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.General.NotAuthorized.ToError(doubleDataEntryRoles));
                }
            }
            else
            {
                var requiredRoles = new UserRole[] { UserRole.ProjectAdmin };
                // The site is not required in this branch, and the subject id is passed to the
                // check as well.
                var auth = context.HasAnyAccess(concat: true, isSiteRequired: false, requiredCustomerId: customerId, requiredProjectId: projectId, requiredSiteId: siteId, requiredSubjectId: subjectId, requiredRoles: requiredRoles);
                if (!auth)
                {
                    throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.General.NotAuthorized.ToError(requiredRoles));
                }
            }

        }
    }
}
