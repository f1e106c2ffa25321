/*
 * Lists the custom entity sets tied to an encounter and reconciles every unreconciled entity of a
 * set in one patch. GetList reads the sets and their concurrency data, attaches to each set a
 * concurrency key built from the rows sharing its CustomEntityDefinitionId, and gives unsaved sets
 * a temporary negative id. Patch walks the concurrency key sent back by the client and records a
 * reconciliation for each entry not yet reconciled, all inside one SqlContext.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Http;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.CustomEntities
{
    public class CustomEntitySetsController : ApiController
    {
        /// <summary>
        /// Shared by all requests in the process; Interlocked.Decrement makes it yield -1, -2, -3
        /// and so on, so concurrent calls get distinct temporary ids until the value wraps around.
        /// </summary>
        private static int _nextId;

        [CymeVikAuthorize2(EntityType.CustomEntitySet, AccessLevel.Reader, EntityType.Encounter, AccessLevel.Reader)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{intersectedEncounterId:int}/custom-entity-sets")]
        public IEnumerable<CustomEntitySetModel> GetList(int projectId, int subjectId, int intersectedEncounterId)
        {
            var results = new List<CustomEntitySetModel>();

            IList<Business.Encounters.CustomEntitySet> sets;
            IList<Business.Encounters.CustomEntitySetConcurrencyData> concurrencyData;
            using (var trans = new SqlContext(true))
            {
                // Only the concurrency data call below receives trans.
                sets = ServiceLocator<ICustomEntityServices>.Instance.GetCustomEntitySetList(projectId, subjectId, intersectedEncounterId);
                concurrencyData = ServiceLocator<ICustomEntityServices>.Instance.GetCustomEntitySetConcurrencyData(projectId, subjectId, intersectedEncounterId, trans);
            }

            foreach (var entitySet in sets)
            {
                var wrapper = new CustomEntitySetModel(entitySet);
                results.Add(wrapper);

                var matchingData = concurrencyData.Where(c => c.CustomEntityDefinitionId == entitySet.CustomEntityDefinitionId);
                // Each set's key is built only from the rows of its own definition.
                wrapper.ConcurrencyKey = CustomEntitySetConcurrencyKeyModel.CreateForSet(matchingData);

                // When IsIdForPersistedEntity rejects the id, a fresh negative value replaces it,
                // so each response gives such sets ids not used in earlier responses.
                if (!EntityIdManager.IsIdForPersistedEntity(wrapper.Id))
                {
                    wrapper.Id = Interlocked.Decrement(ref _nextId);
                }
            }

            return results;
        }

        [CymeVikAuthorize2(EntityType.CustomEntitySet, AccessLevel.Editor)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{intersectedEncounterId:int}/custom-entity-sets/{customEntityDefinitionId:int}")]
        public void Patch(int projectId, int subjectId, int intersectedEncounterId, int customEntityDefinitionId, 
            CustomEntitySetPatchModel patchModel)
        {
            var callerId = CymeVikPrincipal.Current.UserId;

            var service = ServiceLocator<ICustomEntityServices>.Instance;

            if (patchModel.Operation == PatchOperation.ReconcileAll)
            {
                using (var transaction = new SqlContext(true))
                {
                    foreach (var concurrencyKeyModel in patchModel.ConcurrencyKey)
                    {
                        // Entries already marked Reconciled are skipped; the others are stamped
                        // with their LastUpdateDate as parsed by DateUtils.ParseTimestamp.
                        if (!concurrencyKeyModel.Reconciled)
                        {
                            var reconciliation = Business.Encounters.CustomEntityReconciliation.Create(projectId, subjectId, intersectedEncounterId, 
                                concurrencyKeyModel.CustomEntityId, DateUtils.ParseTimestamp(concurrencyKeyModel.LastUpdateDate));

                            // Every reconciliation shares the one transaction opened above.
                            service.Reconcile(callerId, reconciliation, transaction);
                        }
                    }
                }
            }
            else
            {
                throw new Exception("Unknown Patch Operation: " + patchModel.Operation);
            }
        }
    }
}
