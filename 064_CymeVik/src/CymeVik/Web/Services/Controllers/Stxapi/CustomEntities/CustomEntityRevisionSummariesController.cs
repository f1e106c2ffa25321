/*
 * Exposes revision summaries of custom entities for one subject relative to an intersected
 * encounter, and lets callers lock or unlock a revision. GetList reads three lists inside one
 * SqlContext, leaves the block, then joins them in memory per custom entity to build the models.
 * Patch maps the Lock and Unlock operations onto the same LockRevision call with a true or false
 * flag and throws for any other operation.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.CustomEntities
{
    public class CustomEntityRevisionSummariesController : ApiController
    {
        [CymeVikAuthorize2(EntityType.CustomEntityRevisionSummary, AccessLevel.Reader, EntityType.Encounter, AccessLevel.Reader)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/revision-summaries")]
        public IEnumerable<CustomEntityRevisionSummaryModel> GetList(int projectId, int subjectId, int? intersectedEncounterId = null)
        {
            // The query value is optional in the signature, but the method throws a plain
            // Exception when it is absent, so callers must always supply it.
            if (!intersectedEncounterId.HasValue)
                throw new Exception("Method requires query string parameter 'intersectedEncounterId'");

            IList<Business.Encounters.CustomEntityDetails> details;
            IList<Business.VariableGroups.DisplayVariableValue> variableValues;
            IList<Business.Encounters.CustomEntityReconciliation> reconciliations;
            
            var results = new List<CustomEntityRevisionSummaryModel>();

            using (var trans = new SqlContext())
            {
                details = ServiceLocator<ICustomEntityServices>.Instance
                    .GetCustomEntityDetailsOpenForReconciliationOnEncounter(projectId, subjectId, intersectedEncounterId.Value, trans);
                
                variableValues = ServiceLocator<IEncounterServices>.Instance
                    .GetEncounterDisplayVariableValues(projectId, subjectId, intersectedEncounterId, trans);

                // Unlike the two calls above, this one is not passed trans.
                reconciliations = ServiceLocator<ICustomEntityServices>.Instance
                    .GetReconciliations(projectId, subjectId, intersectedEncounterId.Value);
            }

            foreach(var customEntity in details)
            {
                // Display values are matched by comparing their EncounterId with the custom
                // entity's CustomEntityId; the query is deferred, so it is enumerated only when
                // the model reads it.
                var variableValuesForCustomEntity = variableValues.Where(v => v.EncounterId == customEntity.CustomEntityId);
               
                // SingleOrDefault gives null when no reconciliation exists for this entity and
                // encounter, and throws if more than one matches the pair.
                var currentReconciliation = reconciliations.SingleOrDefault(r => r.CustomEntityId == customEntity.CustomEntityId && r.IntersectedEncounterId == intersectedEncounterId);

                results.Add(new CustomEntityRevisionSummaryModel(customEntity, currentReconciliation, variableValuesForCustomEntity));
            }

            return results;
        }

        [CymeVikAuthorize2(EntityType.CustomEntityRevisionSummary, AccessLevel.Editor)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/{customEntityEncounterId:int}/revision-summaries/{customEntityRevisionId:int}")]
        public CustomEntityRevisionModel Patch(int projectId, int subjectId, int customEntityEncounterId, int customEntityRevisionId,
            ChangeReasonPatchModel<CustomEntityRevisionModel> patchModel)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;

            // Lock passes true and Unlock passes false, each together with the caller's user id.
            if (patchModel.Operation == PatchOperation.Lock)
            {
                ServiceLocator<ICustomEntityServices>.Instance.LockRevision(projectId, subjectId, customEntityEncounterId, customEntityRevisionId, true, securityContext.UserId);
            }
            else if (patchModel.Operation == PatchOperation.Unlock)
            {
                ServiceLocator<ICustomEntityServices>.Instance.LockRevision(projectId, subjectId, customEntityEncounterId, customEntityRevisionId, false, securityContext.UserId);
            }
            else
            {
                throw new Exception("Custom Entity Revision Summaries Controller does not support Patch operation " + patchModel.Operation);
            }
            // Both supported operations end here, so the response body is always null.
            return null;
        }
    }
}
