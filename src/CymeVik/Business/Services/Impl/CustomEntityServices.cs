/*
 * Provides custom-entity operations such as closing, locking, reconciliation, revisions and
 * saving, mostly by passing calls through to the data-access classes. Reading and saving the
 * entity itself reuse the encounter services, with the custom entity id used as the encounter id.
 * Listing revisions opens one SqlContext and loads one entity, or all of a subject's entities.
 * AddRevisionsToCustomEntity then appends either one encounter or one encounter per revision,
 * depending on the interval's history tracking type. DeleteRevision uses a single context for both
 * the revision delete and the follow-up encounter delete.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Encounters;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class CustomEntityServices : ICustomEntityServices
    {
        #region Public Methods

        /// <summary>
        /// Closing needs an effective date, so closed true with no date fails with a
        /// missing-parameter error naming EffectiveDate before the DAO is called. Reopening (closed
        /// false) passes on whatever date it was given, including null.
        /// </summary>
        public void Close(int customEntityId, DateTime? effectiveDate, bool closed, int lastUpdateUserId)
        {
            if (closed &&
                !effectiveDate.HasValue)
            {
                throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("EffectiveDate"));
            }

            CustomEntityDAO.Close(customEntityId, effectiveDate, closed, lastUpdateUserId, null);
        }

        public void DeleteReconciliation(int lastUpdateUserId, int customEntityReconciliationId)
        {
            CustomEntityReconciliationDAO.Delete(lastUpdateUserId, customEntityReconciliationId, null);
        }

        /// <summary>
        /// The revision delete and the encounter delete share one SqlContext. The encounter,
        /// identified by customEntityId, is deleted only when the revision DAO returns true. When
        /// it returns false, the encounter call is skipped.
        /// </summary>
        public void DeleteRevision(int lastUpdateUserId, int customerId, int projectId, int customEntityId, int customEntityRevisionId, string changeReason)
        {
            using (var context = new SqlContext(true))
            {
                var customEntityDeleted = CustomEntityRevisionDAO.Delete(lastUpdateUserId, customEntityRevisionId, changeReason, context);
                if (customEntityDeleted)
                {
                    ServiceLocator<IEncounterServices>.Instance.Delete(lastUpdateUserId, customerId, projectId, customEntityId, changeReason, false, context);
                }
            }
        }

        /// <summary>
        /// Delegates to the encounter loader, passing the custom entity id as the encounter id and
        /// the optional revision id unchanged. AddRevisionsToCustomEntity calls it with a null
        /// revision id for intervals without history tracking.
        /// </summary>
        public DataEntryEncounter GetCustomEntityAndOneRevision(int? viewerUserId, int customerId, int projectId, int subjectId, int customEntityId, int? customEntityRevisionId, bool callerIsSubject)
        {
            return EncounterServices.GetEncounterInternal(viewerUserId, customerId, projectId, subjectId, customEntityId, customEntityRevisionId, callerIsSubject);
        }

        public IList<CustomEntitySet> GetCustomEntitySetList(int projectId, int subjectId, int intersectedEncounterId)
        {
            return CustomEntitySetDAO.GetList(projectId, subjectId, intersectedEncounterId, null);
        }

        /// <summary>
        /// Unlike GetCustomEntitySetList, this takes the caller's SqlContext, so the concurrency
        /// data is read within that context.
        /// </summary>
        public IList<CustomEntitySetConcurrencyData> GetCustomEntitySetConcurrencyData(int projectId, int subjectId, int intersectedEncounterId, SqlContext context)
        {
            return CustomEntitySetDAO.GetConcurrencyData(projectId, subjectId, intersectedEncounterId, context);
        }

        /// <summary>
        /// Loads the one custom entity through EncounterDAO, then expands it on the same context.
        /// With history tracking, three stored revisions give three entries; without it, one entry.
        /// </summary>
        public IList<DataEntryEncounter> GetCustomEntityForEachRevision(int userId, int customerId, int projectId, int subjectId, int customEntityId)
        {
            IList<DataEntryEncounter> customEntityRevisions = new List<DataEntryEncounter>();

            using (var context = new SqlContext())
            {
                var customEntity = EncounterDAO.Get(projectId, subjectId, customEntityId, context);
                AddRevisionsToCustomEntity(userId, customerId, customEntity, customEntityRevisions, context);
            }

            return customEntityRevisions;
        }

        /// <summary>
        /// Applies the same expansion to every custom entity of the subject and appends all results
        /// to one list, in the order GetCustomEntityList returns them. A subject with no custom
        /// entities yields an empty list.
        /// </summary>
        public IList<DataEntryEncounter> GetCustomEntityForEachRevision(int userId, int customerId, int projectId, int subjectId)
        {
            IList<DataEntryEncounter> customEntityRevisions = new List<DataEntryEncounter>();

            using (var context = new SqlContext())
            {
                //Get all custom entities for the subject
                var customEntities = CustomEntityDAO.GetCustomEntityList(projectId, subjectId, context);

                foreach (var customEntity in customEntities)
                {
                    //Get all revisions for that custom entity
                    AddRevisionsToCustomEntity(userId, customerId, customEntity, customEntityRevisions, context);
                }
            }

            return customEntityRevisions;
        }

        public IList<CustomEntityDetails> GetCustomEntityDetailsOpenForReconciliationOnEncounter(int projectId, int subjectId, int intersectedEncounterId, SqlContext context)
        {
            return CustomEntityDAO.GetCustomEntityDetailsOpenForReconciliationOnEncounter(projectId, subjectId, intersectedEncounterId, context);
        }

        public IList<CustomEntityReconciliation> GetReconciliations(int projectId, int subjectId, int intersectedEncounterId, SqlContext context)
        {
            return CustomEntityReconciliationDAO.GetList(projectId, subjectId, intersectedEncounterId, context);
        }

        public void LockEntity(int customEntityId, bool locked, int lastUpdateUserId)
        {
            CustomEntityDAO.Lock(customEntityId, null, locked, lastUpdateUserId, null);
        }

        public void LockEntitySet(int lastUpdateUserId, CustomEntitySet entitySet)
        {
            CustomEntitySetDAO.Save(lastUpdateUserId, entitySet, null);
        }

        /// <summary>
        /// A revision id that EntityIdManager does not treat as persisted is sent as null, so the
        /// lock call then carries only the entity id. A persisted id is passed through unchanged.
        /// </summary>
        public void LockRevision(int projectId, int subjectId, int customEntityId, int customEntityRevisionId, bool locked, int lastUpdateUserId)
        {
            int? customEntityRevisionIdOrNull = !Common.Core.Entities.EntityIdManager.IsIdForPersistedEntity(customEntityRevisionId) ? (int?)null : customEntityRevisionId;
            CustomEntityDAO.Lock(customEntityId, customEntityRevisionIdOrNull, locked, lastUpdateUserId, null);
        }

        public void Reconcile(int lastUpdateUserId, CustomEntityReconciliation reconciliation, SqlContext context)
        {
            CustomEntityReconciliationDAO.Save(lastUpdateUserId, reconciliation, context);
        }

        /// <summary>
        /// Saves through the shared encounter save path with no edited variable group and double
        /// data entry off, and returns the error list that path produces.
        /// </summary>
        public IList<CymeVikError> Save 
            (
                int lastUpdateUserId, bool updateBySubject, int customerId, DataEntryEncounter encounter, bool allowIncomplete, int? sourceCustomEntityRevisionId, string changeReason,
                IList<DataEntryVariableDefinition> variables = null
            )
        {
            return EncounterServices.SaveInternal
            (lastUpdateUserId, updateBySubject, customerId, encounter, allowIncomplete, editedVariableGroupId: null, changeReason: changeReason, isForDoubleDataEntry: false, sourceCustomEntityRevisionId, variables, null);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Overwrites the five revision-specific fields on the encounter.
        /// AddRevisionsToCustomEntity uses it to stamp a shallow clone of the entity with one
        /// revision's id, status and dates.
        /// </summary>
        internal static void SetRevisionDataOnCustomEntityEncounter(DataEntryEncounter encounter, CustomEntityRevision revision)
        {
            encounter.CustomEntityRevisionId = revision.CustomEntityRevisionId;
            encounter.DataCompletionStatus = revision.DataCompletionStatus;
            encounter.EffectiveDate = revision.EffectiveDate;
            encounter.EndDate = revision.EndDate;
            encounter.CreatedOnEncounterId = revision.CreatedOnEncounterId;
        }

        /// <summary>
        /// Appends to the caller's list instead of returning one, so repeated calls add their
        /// results in order.
        /// </summary>
        private void AddRevisionsToCustomEntity(int userId, int customerId, DataEntryEncounter customEntity, IList<DataEntryEncounter> customEntitiesRevisions,
                                                SqlContext context)
        {
            var projectId = customEntity.ProjectId;
            var intervalId = customEntity.IntervalId;
            var subjectId = customEntity.SubjectId;
            var customEntityId = customEntity.EncounterId;

            // The interval's history tracking type decides the result. None yields exactly one
            // entry from the full encounter loader, which does not receive this context. Any other
            // type yields one entry per stored revision, and none at all when the entity has no
            // revisions.
            var historyTrackingType = IntervalDAO.GetHistoryTrackingType(projectId, customEntity.IntervalId, context);
            //If HistoryTrackingType is None, add a single DataEntryEncounter with no revision info
            if (historyTrackingType == HistoryTrackingType.None)
            {
                var customEntityOneRevision = GetCustomEntityAndOneRevision(userId, customerId, projectId, subjectId, customEntityId, null, false);
                customEntitiesRevisions.Add(customEntityOneRevision);
            }
            else
            {
                //Otherwise, add a DataEntryEncounter for every revision
                var customEntityRevisionList = CustomEntityRevisionDAO.GetRevisionsForCustomEntity(customEntity.EncounterId, context);
                foreach (var revision in customEntityRevisionList)
                {
                    // A shallow clone shares references with customEntity. VariableGroupStatuses
                    // and VariableValues are therefore reassigned on the clone rather than changed
                    // in place, which leaves customEntity's own collections untouched.
                    var customEntityRevision = customEntity.CloneShallow();
                    SetRevisionDataOnCustomEntityEncounter(customEntityRevision, revision);
                    // Must run after SetRevisionDataOnCustomEntityEncounter, because the revision
                    // id read here is the one that call just set.
                    customEntityRevision.VariableGroupStatuses = DataEntryVariableGroupStatusDAO.GetVariableGroupStatuses(projectId, intervalId, subjectId, customEntityId,
                                                                                                                            customEntityRevision.CustomEntityRevisionId, context);
                    customEntityRevision.VariableValues = DataEntryVariableValueDAO.GetVariableValues(projectId, subjectId, intervalId, customEntityId, customEntityRevision.CustomEntityRevisionId,
                                                                                                    context);
                    customEntitiesRevisions.Add(customEntityRevision);
                }
            }
        }

        #endregion
    }
}
