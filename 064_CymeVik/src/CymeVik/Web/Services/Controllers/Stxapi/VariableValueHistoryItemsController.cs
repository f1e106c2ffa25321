/*
 * Returns value history for a subject's variables, narrowed by optional encounter and variable ids
 * taken from four route shapes. Access is checked first. A caller whose security context is bound
 * to a subject may read only that subject. Other callers need ProjectRegistration or DataUpload
 * access at the subject's site, project or customer. Matching history items from the data entry
 * service are mapped into response models.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class VariableValueHistoryItemsController : ApiController
    {
        /// <summary>
        ///     GET: customers/{customerId}/projects/{projectId}/subjects/{subjectId}/encounters/{encounterId}/variables/{variableId}/history
        /// </summary>
        /// <param name="encounterId">(optional)</param>
        /// <param name="variableId">(optional)</param>
        [CymeVikAuthorize(UserPermission.ChangeSelectedSite)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/variables/history")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/variables/{variableId:int}/history")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/variables")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}/variables/{variableId:int}/history")]
        public IEnumerable<VariableValueHistoryItemModel> GetList(int customerId, int projectId, int subjectId, int? encounterId = null, int? variableId = null)
        {
            // Refusal in either validation branch throws NotAuthorizedException before any history
            // is read.
            ValidateGetAccess(customerId, projectId, subjectId);
            // Routes without an encounter or variable segment leave those ids null:
            // .../encounters/variables/7/history passes encounterId null and variableId 7. The
            // Select is deferred until the result is enumerated.
            return ServiceLocator<IDataEntryServices>.Instance.GetVariableValueHistory(customerId, projectId, subjectId, encounterId, variableId)
                .Select(h => new VariableValueHistoryItemModel(h));
        }

        /// <summary>
        /// Subject-bound callers are settled by ValidateIfSubject and skip the site lookup. All
        /// others are checked with HasAnyAccess against the subject's site in the project, the
        /// project and the customer.
        /// </summary>
        private void ValidateGetAccess(int customerId, int projectId, int subjectId)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            if (ValidateIfSubject(securityContext, subjectId))
            {
                return;
            }

            var siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(projectId, subjectId);
            var accessPermissions = new[] {UserPermission.ProjectRegistration, UserPermission.DataUpload};
            if (!securityContext.HasAnyAccess(true, siteId: siteId, projectId: projectId, customerId: customerId, permissions: accessPermissions))
            {
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), permissions: accessPermissions);
            }
        }

        /// <summary>
        /// Returns true when the context is bound to this same subject and false when it is not
        /// subject-bound. It throws when the context is bound to another subject: SubjectId 5
        /// asking for 6 is refused outright rather than falling back to the permission check.
        /// </summary>
        private bool ValidateIfSubject(UserSecurityContext securityContext, int subjectId)
        {
            if (securityContext.SubjectId != null)
            {
                if (securityContext.SubjectId.Value != subjectId)
                {
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "SubjectId incorrect", new[] { UserPermission.AccessSubjectRecords });
                }
                return true;
            }

            return false;
        }
    }
}
