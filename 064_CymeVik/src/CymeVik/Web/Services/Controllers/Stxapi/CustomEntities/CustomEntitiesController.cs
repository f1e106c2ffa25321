/*
 * Web API endpoints for a subject's custom entities: read one or all of them with ETag caching,
 * change one's state through a patch operation, or create one from a single revision. Reads fetch
 * one DataEntryEncounter per revision from the custom entity service and derive a tag from the
 * newest update date. Models are built only when ETagResponseMessage reports Expired. CreateModel
 * folds all revisions into one model, while CreateModels starts a new model whenever EncounterId
 * changes. Post turns the project's variable definitions into a lookup so the model can become an
 * encounter, saves it, and throws if any errors come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Encounters;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities;
using CymeVik.Web.Services.Core;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi.CustomEntities
{
    public class CustomEntitiesController : ApiController
    {
        [CymeVikAuthorize2(EntityType.CustomEntity, AccessLevel.Read)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/{customEntityId:int}")]
        public ETagResponseMessage<CustomEntityModel> Get(int customerId, int projectId, int subjectId, int customEntityId)
        {
            // The current principal's user id is passed to the service with the route ids, so the
            // revisions fetched depend on who is asking.
            int userId = CymeVikPrincipal.Current.UserId;
            IList<DataEntryEncounter> customEntityRevisions = ServiceLocator<ICustomEntityServices>.Instance.GetCustomEntityForEachRevision(userId, customerId, projectId, subjectId, customEntityId);

            // This tag also covers variable group status dates, so it changes when a group is
            // updated even if no revision date moves.
            DateTime etag = GetEtagValue(customEntityRevisions);

            // The revision count goes to the response with the date, and SetData runs only when
            // Expired is true.
            ETagResponseMessage<CustomEntityModel> response = new ETagResponseMessage<CustomEntityModel>(Request, etag, customEntityRevisions.Count);
            if (response.Expired)
            {
                CustomEntityModel data = CreateModel(customEntityRevisions);
                response.SetData(data);
            }

            return response;
        }

        [CymeVikAuthorize2(EntityType.CustomEntity, AccessLevel.Read)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities")]
        public ETagResponseMessage<IEnumerable<CustomEntityModel>> GetList(int customerId, int projectId, int subjectId)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            IList<DataEntryEncounter> customEntityRevisions = ServiceLocator<ICustomEntityServices>.Instance.GetCustomEntityForEachRevision(userId, customerId, projectId, subjectId);

            // Unlike Get, only the revisions' own LastUpdateDate counts here, not variable group
            // statuses. With no revisions the tag is MinValue, so an empty list still gets a fixed
            // tag.
            DateTime etag = customEntityRevisions.Count == 0 ? DateTime.MinValue : customEntityRevisions.Max(i => i.LastUpdateDate);

            ETagResponseMessage<IEnumerable<CustomEntityModel>> response = new ETagResponseMessage<IEnumerable<CustomEntityModel>>(Request, etag, customEntityRevisions.Count);
            if (response.Expired)
            {
                // CreateModels groups only adjacent revisions of the same entity, so the order the
                // service returns matters.
                IList<CustomEntityModel> customEntityGroups = CreateModels(customEntityRevisions);
                response.SetData(customEntityGroups);
            }
            return response;
        }

        [CymeVikAuthorize2(EntityType.CustomEntity, AccessLevel.Edit)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/{customEntityId:int}")]
        public void Patch(int customerId, int projectId, int subjectId, int customEntityId, CustomEntityPatchModel model)
        {
            // The route id replaces any Id sent in the body.
            model.Id = customEntityId;
            UserSecurityContext userSecurityContext = CymeVikPrincipal.Current.SecurityContext;

            // Each recognised operation has its own branch that returns. An operation matching
            // none of the five falls through and the call does nothing.
            if (model.Operation == PatchOperation.Close)
            {
                // Close and Reopen share one service call: Close sends the body's CloseDate with
                // true, and Reopen sends null with false.
                ServiceLocator<ICustomEntityServices>.Instance.Close(customEntityId, model.CloseDate, true, userSecurityContext.UserId);
                return;
            }

            if (model.Operation == PatchOperation.Delete)
            {
                // Delete goes through the encounter service with the body's ChangeReason. The
                // subjectId from the route is not passed.
                ServiceLocator<IEncounterServices>.Instance.Delete(userSecurityContext.UserId, customerId, projectId, customEntityId, model.ChangeReason);
                return;
            }

            if (model.Operation == PatchOperation.Lock)
            {
                // Lock and Unlock share LockEntity and differ only in the flag.
                ServiceLocator<ICustomEntityServices>.Instance.LockEntity(customEntityId, true, userSecurityContext.UserId);
                return;
            }

            if (model.Operation == PatchOperation.Reopen)
            {
                ServiceLocator<ICustomEntityServices>.Instance.Close(customEntityId, null, false, userSecurityContext.UserId);
                return;
            }

            if (model.Operation == PatchOperation.Unlock)
            {
                ServiceLocator<ICustomEntityServices>.Instance.LockEntity(customEntityId, false, userSecurityContext.UserId);
            }
        }

        [CymeVikAuthorize2(EntityType.CustomEntity, AccessLevel.Enter)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities")]
        public CustomEntityModel Post(int customerId, int projectId, int subjectId, CustomEntityModel model, bool? allowIncomplete = false)
        {
            UserSecurityContext userSecurityContext = CymeVikPrincipal.Current.SecurityContext;

            // A null Revisions makes the comparison null, which is not 1, so it is rejected too,
            // and the message then reports 0.
            if (model.Revisions?.Count() != 1)
            {
                throw new Exception($"When Posting a Custom Entity, must have exactly 1 revision, but had {(model.Revisions?.Count() ?? 0)}");
            }

            IList<DataEntryVariableDefinition> variables = ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId);

            // ToDictionary throws if two definitions share a VariableId.
            Dictionary<int, DataEntryVariableDefinition> variableDictionary = variables.ToDictionary(v => v.VariableId);

            // GetVariable is passed as the lookup, so any variable id in the model that is not
            // defined in the project aborts the conversion with an exception.
            var encounter = model.ToBusinessObject(projectId, subjectId, null, v => GetVariable(v, variableDictionary));

            // allowIncomplete == true maps a null query value to false, the same as the default.
            IList<CymeVikError> errors = ServiceLocator<ICustomEntityServices>.Instance.Save(userSecurityContext.UserId, userSecurityContext.IsSubject, customerId, encounter, allowIncomplete == true, null, null, variables);

            if (errors.Any())
            {
                // All save errors are thrown together, so UpdateModel never runs for a failed
                // save.
                throw new WebApiException(errors);
            }

            // The returned model is refreshed from the saved encounter, not echoed back from the
            // request.
            CustomEntityModel updatedModel = model.UpdateModel(encounter);
            return updatedModel;
        }

        /// <summary>
        /// This is used by the GET to assemble the CustomEntityModel from a collection of Custom Enity Revisions.
        /// Note that an Encounter is what we use to represent a Revision of a Custom Entity.
        /// </summary>
        /// <param name="customEntityRevisions"></param>
        /// <returns></returns>
        private static CustomEntityModel CreateModel(IList<DataEntryEncounter> customEntityRevisions)
        {
            // With an empty list this returns a model with default fields and an empty Revisions
            // list.
            var model = new CustomEntityModel();
            var revisions = new List<CustomEntityRevisionModel>();
            model.Revisions = revisions;

            foreach (DataEntryEncounter customEntityRevision in customEntityRevisions)
            {
                //overwrites the model's fields for each revision, as we don't know which is current
                // during iteration. When done, the model holds the values of the last revision.
                model.Id = customEntityRevision.EncounterId;
                // IntervalId supplies the definition id, which matches custom entity definitions
                // being served from Interval objects.
                model.CustomEntityDefinitionId = customEntityRevision.IntervalId;
                model.DataCompletionStatus = customEntityRevision.DataCompletionStatus;
                model.OpenDate = customEntityRevision.OpenEffectiveDate;
                model.CloseDate = customEntityRevision.CloseEffectiveDate;
                // Since each pass overwrites it, the concurrency key ends up as the last
                // revision's LastUpdateDate.
                model.ConcurrencyKey = DateUtils.ToTimestamp(customEntityRevision.LastUpdateDate);
                revisions.Add(new CustomEntityRevisionModel(customEntityRevision));
            }

            return model;
        }

        private static IList<CustomEntityModel> CreateModels(IList<DataEntryEncounter> customEntityRevisions)
        {
            // Example: EncounterIds 7, 7, 9 give two models, entity 7 with two revisions and
            // entity 9 with one. Interleaved ids 7, 9, 7 give three models, with 7 appearing
            // twice. Each model's header fields come from the first revision in its run, whereas
            // CreateModel takes them from the last.
            List<CustomEntityModel> models = new List<CustomEntityModel>();

            CustomEntityModel model = null;
            List<CustomEntityRevisionModel> revisions = null;
            foreach (DataEntryEncounter revision in customEntityRevisions)
            {
                if (model == null || model.Id != revision.EncounterId)
                {
                    // Only the first revision of each run is checked for an open date. A later
                    // revision with a null OpenEffectiveDate is still added.
                    if (revision.OpenEffectiveDate == null)
                    {
                        throw new Exception("Open date was null");
                    }

                    model = new CustomEntityModel(revision.EncounterId, revision.IntervalId, revision.DataCompletionStatus, revision.OpenEffectiveDate.Value, revision.CloseEffectiveDate, revision.LastUpdateDate);
                    revisions = new List<CustomEntityRevisionModel>();
                    model.Revisions = revisions;
                    models.Add(model);
                }

                // revisions is never null here, because the first pass always enters the branch
                // above and creates it.
                revisions.Add(new CustomEntityRevisionModel(revision));
            }

            return models;
        }

        /// <summary>
        /// Returns the latest of every revision's LastUpdateDate and every variable group status's
        /// LastUpdateDate. The empty-list return gives the same MinValue the loop would.
        /// </summary>
        private static DateTime GetEtagValue(IList<DataEntryEncounter> customEntities)
        {
            if (customEntities.Count == 0)
            {
                return DateTime.MinValue;
            }

            DateTime etag = DateTime.MinValue;
            foreach (DataEntryEncounter customEntity in customEntities)
            {
                if (customEntity.LastUpdateDate > etag)
                {
                    etag = customEntity.LastUpdateDate;
                }

                IEnumerable<DataEntryVariableGroupStatus> groups = customEntity.VariableGroupStatuses;
                // A null VariableGroupStatuses is treated as no groups.
                foreach (DataEntryVariableGroupStatus group in groups ?? Enumerable.Empty<DataEntryVariableGroupStatus>())
                {
                    if (group.LastUpdateDate > etag)
                    {
                        etag = group.LastUpdateDate;
                    }
                }
            }

            return etag;
        }

        /// <summary>
        /// Missing ids throw a plain Exception naming the id instead of returning null, so
        /// conversion stops at the first unknown variable.
        /// </summary>
        private static DataEntryVariableDefinition GetVariable(int variableId, IDictionary<int, DataEntryVariableDefinition> variables)
        {
            DataEntryVariableDefinition variable;
            if (variables.TryGetValue(variableId, out variable))
            {
                return variable;
            }

            throw new Exception(string.Format("Could not find variable definition for variable id {0}", variableId));
        }
    }
}
