/*
 * Endpoints for custom entity reconciliations under a subject's intersected encounter. Delete
 * requires Admin access and passes only the reconciliation id and the current user to the service.
 * Post builds the business object from the body, sets its project, subject and encounter from the
 * route, and returns a model built from that object after Reconcile has run.
 */
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Security;
using CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.CustomEntities
{
    public class CustomEntityReconciliationsController : ApiController
    {
        [CymeVikAuthorize2(EntityType.CustomEntityReconciliation, AccessLevel.Admin)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{intersectedEncounterId:int}/custom-entity-reconciliations/{customEntityReconciliationId:int}")]
        public void Delete(int customEntityReconciliationId)
        {
            // The customer, project, subject and encounter route segments are not passed, so the
            // service gets only this id.
            ServiceLocator<ICustomEntityServices>.Instance.DeleteReconciliation(CymeVikPrincipal.Current.UserId, customEntityReconciliationId);
        }

        [CymeVikAuthorize2(EntityType.CustomEntityReconciliation, AccessLevel.Enter)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{intersectedEncounterId:int}/custom-entity-reconciliations")]
        public CustomEntityReconciliationModel Post(int projectId, int subjectId, int intersectedEncounterId, CustomEntityReconciliationModel model)
        {
            var reconciliation = model.ToBusinessObject();
            // Route values overwrite whatever ToBusinessObject set for these three fields.
            reconciliation.ProjectId = projectId;
            reconciliation.SubjectId = subjectId;
            reconciliation.IntersectedEncounterId = intersectedEncounterId;

            ServiceLocator<ICustomEntityServices>.Instance.Reconcile(CymeVikPrincipal.Current.UserId, reconciliation);

            return new CustomEntityReconciliationModel(reconciliation);
        }
    }
}
