/*
 * Validates and normalizes a custom-entity encounter before it is saved, and answers two related
 * questions: whether the save makes a new revision, and whether the target is locked.
 * AdjustAndValidateCustomEntityInformation is the entry point. It checks the required ids,
 * resolves the created-on encounter to derive a created date, and loads existing revisions when
 * history is tracked. It then lets AdjustValuesForCustomEntity fill in open and effective dates,
 * and runs ValidateCustomEntityData, ValidateRevision and the primary key check in that order.
 * Every check writes into the caller's shared error list, and the entry point returns after the
 * first error it adds. VerifyNotLocked stands apart and asks EncounterDAO whether the encounter,
 * revision or set is locked.
 */
using Newtonsoft.Json;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Encounters;
using CymeVik.Business.Intervals;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using CymeVik.Common.Core;
using static Newtonsoft.Json.JsonConvert;
using DataEntryEncounter = CymeVik.Business.Encounters.DataEntryEncounter;

namespace CymeVik.Business.Services.Utils
{
    public static class EncounterServiceUtilsForCustomEntities
    {

        /// <summary>
        /// Mutates the encounter's dates according to the history tracking type, using
        /// effectiveDateToUse (the created date) as the default open date. It must run before
        /// ValidateCustomEntityData, which rejects a null OpenEffectiveDate that this method may
        /// otherwise have filled in.
        /// </summary>
        private static void AdjustValuesForCustomEntity(DataEntryEncounter encounter, bool isNewEncounter, EncounterDetails encounterDetails, IList<IntervalVariableSetting> variableSettings, DateTime? effectiveDateToUse, IList<CustomEntityRevision> existingRevisions)
        {

            if (encounterDetails.HistoryTrackingType == HistoryTrackingType.None)
            {

                if (isNewEncounter && variableSettings != null)
                {

                    // Leaves the open date alone when any setting marks a real variable as the
                    // open date; if variableSettings is null, the open date is not defaulted
                    // either.
                    if (!variableSettings.Any(s => s.CustomEntityOpenDate && s.VariableId != null))
                    {
                        encounter.OpenEffectiveDate = effectiveDateToUse;
                    }

                }

                // Without history tracking there are no revisions, so effective date and revision
                // id are cleared rather than rejected later.
                encounter.EffectiveDate = null;
                encounter.CustomEntityRevisionId = null;

            }
            else
            {

                // Null revisions means a new entity, so this save is the first revision and
                // defines the open date.
                if (existingRevisions == null)
                {

                    encounter.OpenEffectiveDate = effectiveDateToUse;

                }
                else if (!existingRevisions.Any(r => r.EffectiveDate < effectiveDateToUse))
                {

                    encounter.OpenEffectiveDate = effectiveDateToUse;

                }

            }

            // For existing entities not tracked by effective date, EffectiveDate is kept only when
            // ShouldCreateNewCustomEntityRevision says a new revision will be made, which here
            // means history is tracked and no revision id was sent.
            if (encounterDetails.HistoryTrackingType != HistoryTrackingType.EffectiveDate)
            {
                if (!isNewEncounter)
                {
                    if (!(ShouldCreateNewCustomEntityRevision(false, encounterDetails, encounter)))
                    {
                        encounter.EffectiveDate = null;
                    }
                }
            }

        }

        /// <summary>
        /// Does nothing unless the interval is a custom entity. Errors are appended to errors and
        /// the method returns after the first one, so callers must check the list rather than a
        /// return value.
        /// </summary>
        internal static void AdjustAndValidateCustomEntityInformation(bool isNewCustomEntity, DataEntryEncounter encounter, int? sourceRevisionId, EncounterDetails encounterDetails,
                    IList<IntervalVariableSetting> variableSettings, IDictionary<int, DataEntryVariableDefinition> variableDefinitionDictionary,
                    IList<CymeVikError> errors, SqlContext context)
        {

            if (encounterDetails.IntervalType == IntervalType.CustomEntity)
            {

                if (isNewCustomEntity)
                {
                    // New custom entities must be tied to the encounter they are created on.
                    if (encounter.CreatedOnEncounterId == null)
                    {
                        errors.Add(ErrorDefinition.General.RequiredParameterMissing.ToError("When saving " + encounterDetails.IntervalName + ", CreatedOnEncounterId must be provided"));
                        return;
                    }
                }

                if (encounterDetails.HistoryTrackingType == HistoryTrackingType.EffectiveDate)
                {
                    if (encounter.EffectiveDate == null)
                    {
                        errors.Add(ErrorDefinition.General.RequiredParameterMissing.ToError("When saving " + encounterDetails.IntervalName + ",  EffectiveDate must be provided"));
                        return;
                    }
                }

                // Returns null both when no id was given and when the id is not found, so the next
                // check separates "missing" from "invalid".
                var createdOnEncounter = GetCreatedOnEncounter(encounter.ProjectId, encounter.SubjectId, encounter.CreatedOnEncounterId, context);
                if (encounter.CreatedOnEncounterId != null && createdOnEncounter == null)
                {
                    errors.Add(ErrorDefinition.General.RequiredParameterMissing.ToError("When saving " + encounterDetails.IntervalName + ", CreatedOnEncounterId must be a valid EncounterId"));
                    return;
                }
                // Example: an entity created on an encounter dated May 3 gets a created date of
                // May 3 even if an EffectiveDate was sent; with no created-on encounter, the
                // submitted EffectiveDate is used.
                DateTime? createdDate = createdOnEncounter != null ? (DateTime?)createdOnEncounter.EncounterDate : encounter.EffectiveDate;

                // New entities and untracked ones have no revisions to compare against; null tells
                // both AdjustValuesForCustomEntity and ValidateRevision that no revisions exist.
                IList<CustomEntityRevision> existingRevisions = isNewCustomEntity || encounterDetails.HistoryTrackingType == HistoryTrackingType.None
                                                                            ? null : CustomEntityRevisionDAO.GetRevisionsForCustomEntity(encounter.EncounterId, context);

                AdjustValuesForCustomEntity(encounter, isNewCustomEntity, encounterDetails, variableSettings, createdDate, existingRevisions);

                // A true result means an error was already added.
                if (ValidateCustomEntityData(encounter, createdOnEncounter, sourceRevisionId, encounterDetails, isNewCustomEntity, errors))
                {
                    return;
                }

                if (encounterDetails.HistoryTrackingType != HistoryTrackingType.None)
                {
                    // ValidateCustomEntityData has already rejected a null open date, so the
                    // MaxValue fallback only satisfies the non-nullable parameter.
                    CymeVikError error = ValidateRevision(encounterDetails.IntervalName,
                                                                                encounter.CustomEntityRevisionId,
                                                                                sourceRevisionId,
                                                                                encounter.CreatedOnEncounterId,
                                                                                encounter.EffectiveDate,
                                                                                createdDate,
                                                                                encounter.OpenEffectiveDate ?? DateTime.MaxValue,
                                                                                encounter.CloseEffectiveDate,
                                                                                existingRevisions);
                    if (error != null)
                    {
                        errors.Add(error);
                        return;
                    }
                }

                if (variableSettings != null)
                {

                    // The primary key check runs only when at least one setting is flagged as a
                    // key.
                    if (variableSettings.Any(s => s.PrimaryKey))
                    {
                        ValidatePrimaryKey(encounter, encounterDetails, variableSettings, isNewCustomEntity, variableDefinitionDictionary, errors, context);
                    }

                }

            }
        }

        /// <summary>
        /// True only for custom-entity intervals with history tracking, and then for every new
        /// entity or for an existing one saved without a revision id. An existing entity with a
        /// revision id updates that revision instead.
        /// </summary>
        public static bool ShouldCreateNewCustomEntityRevision(bool isNewCustomEntity, EncounterDetails encounterDetails, DataEntryEncounter encounter)
        {
            return (encounterDetails.IntervalType == IntervalType.CustomEntity
                    && encounterDetails.HistoryTrackingType != HistoryTrackingType.None
                    && (isNewCustomEntity || encounter.CustomEntityRevisionId == null));
        }

        /// <summary>
        /// Returns the first error found or null. With no revision id the save creates a revision,
        /// and the checks run in this order: duplicate by created-on encounter (or by effective
        /// date when there is none), range against the entity's open and close dates, duplicate for
        /// the date in use, and then the concurrency check. With a revision id, it only checks that
        /// the revision exists; when existingRevisions is null, any supplied id is rejected.
        /// </summary>
        internal static CymeVikError ValidateRevision(String customEntityName, int? revisionId, int? sourceRevisionId, int? createdOnEncounterId, DateTime? effectiveDate, DateTime? effectiveDateToUse, DateTime entityOpenDate, DateTime? entityCloseDate, IList<CustomEntityRevision> existingRevisions)
        {
            if (revisionId == null)
            {
                if (createdOnEncounterId != null)
                {
                    // SingleOrDefault throws InvalidOperationException if more than one revision
                    // matches, so at most one revision per created-on encounter is expected.
                    var existing = existingRevisions != null ? existingRevisions.SingleOrDefault(r => r.CreatedOnEncounterId == createdOnEncounterId.Value) : null;
                    if (existing != null)
                    {
                        var errorMessage = $"A {customEntityName} revision has already been created on this encounter. Typically this happens when another user was working on this entity at the same time. You will need re-enter your changes (Technical details : Existing revision: {existing.CustomEntityRevisionId}, Encounter: {createdOnEncounterId}).";
                        return (ErrorDefinition.General.NotAllowed.ToError(errorMessage));
                    }
                }
                else if (effectiveDate != null)
                {
                    var existing = existingRevisions != null ? existingRevisions.SingleOrDefault(r => r.EffectiveDate == effectiveDate.Value) : null;
                    if (existing != null)
                    {
                        var errorMessage = $"A {customEntityName} revision already exists with this Effective Date {effectiveDate.Value} (Technical details : Existing revision: {existing.CustomEntityRevisionId}).";
                        return (ErrorDefinition.General.NotAllowed.ToError(errorMessage));
                    }
                }

                // A null effectiveDateToUse makes both range comparisons false, and a null close
                // date means no upper bound.
                if (effectiveDateToUse < entityOpenDate)
                {
                    return (ErrorDefinition.General.NotAllowed.ToError($"{customEntityName} revision's effective date ({effectiveDateToUse}) cannot be before the entity's open date {entityOpenDate}."));
                }

                if (effectiveDateToUse > entityCloseDate)
                {
                    return (ErrorDefinition.General.NotAllowed.ToError($"{customEntityName} revision's effective date ({effectiveDateToUse}) cannot be after the entity's close date {entityCloseDate}."));
                }

                // Compares against effectiveDateToUse, the created-on encounter's date when there
                // is one, which can differ from the EffectiveDate checked above.
                var existingForDate = existingRevisions != null ? existingRevisions.SingleOrDefault(r => r.EffectiveDate == effectiveDateToUse) : null;
                if (existingForDate != null)
                {
                    var errorMessage = $"An {customEntityName} revision already exists for this effective date {effectiveDateToUse} (Technical details : Existing revision: {existingForDate.CustomEntityRevisionId}).";
                    return (ErrorDefinition.General.NotAllowed.ToError(errorMessage));
                }

                if (existingRevisions != null && effectiveDateToUse != null)
                {
                    // Makes sure the revision the user edited is still the one directly before the
                    // new date. Example: revisions Jan 1 (id 5) and Apr 1 (id 8) with a new date
                    // of May 1 give a closest prior of 8. A sourceRevisionId of 5 then fails, and
                    // with no prior revision at all, sourceRevisionId must be null.
                    var closestPriorRevision = GetClosestPriorRevision(existingRevisions, (DateTime)effectiveDateToUse);

                    if (closestPriorRevision == null ? sourceRevisionId.HasValue : closestPriorRevision.CustomEntityRevisionId != sourceRevisionId)
                    {
                        var errorMessage = $"The {customEntityName} revision that you modified is no longer the prior revision. Typically this happens when another user added a revision at the same time as you (Technical details : Expected prior revision: {sourceRevisionId}, Actual prior revision: {closestPriorRevision?.CustomEntityRevisionId}).";
                        return (ErrorDefinition.General.ConcurrencyError.ToError(errorMessage));
                    }
                }

            }
            else
            {
                var revision = existingRevisions != null ? existingRevisions.SingleOrDefault(r => r.CustomEntityRevisionId == revisionId.Value) : null;
                if (revision == null)
                {
                    return (ErrorDefinition.General.InvalidParameterValue.ToError("CustomEntityRevisionId", revisionId.ToString()));
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the revision with the latest EffectiveDate on or before the given date. A negative
        /// difference marks a later revision, which is skipped. A strict less-than keeps the first
        /// of several equal dates. An empty list returns null.
        /// </summary>
        internal static CustomEntityRevision GetClosestPriorRevision(IList<CustomEntityRevision> revisions, DateTime effectiveDateToUse)
        {
            CustomEntityRevision closestPriorRevision = null;
            foreach (var revision in revisions)
            {
                var closestPriorDiff = closestPriorRevision == null ? TimeSpan.MaxValue : effectiveDateToUse - closestPriorRevision.EffectiveDate;
                var currentDiff = effectiveDateToUse - revision.EffectiveDate;
                if (currentDiff >= TimeSpan.Zero && currentDiff < closestPriorDiff)
                {
                    closestPriorRevision = revision;
                }
            }
            return closestPriorRevision;
        }

        /// <summary>
        /// Reports whether the new entity's date range overlaps any existing entity's range with
        /// the same key values. Bounds are inclusive, and a null open or close date means unbounded
        /// in that direction. Example: an existing Jan 1 to Mar 1 against a new Mar 1 to null
        /// overlaps, because Mar 1 &lt;= Mar 1.
        /// </summary>
        internal static bool DoesPrimaryKeyConflict(IList<(int encounterId, DateTime? openDate, DateTime? closeDate)> existingEntities, int? newEntityEncounterId, DateTime? newEntityOpenDate, DateTime? newEntityCloseDate)
        {
            var newEntityOpen = newEntityOpenDate ?? DateTime.MinValue;
            var newEntityClose = newEntityCloseDate ?? DateTime.MaxValue;
            foreach (var entityData in existingEntities)
            {
                var existingOpen = entityData.openDate ?? DateTime.MinValue;
                var existingClose = entityData.closeDate ?? DateTime.MaxValue;
                if (newEntityOpen <= existingClose && newEntityClose >= existingOpen)
                {
                    // Overlap with the entity's own encounter is ignored so an edit does not
                    // conflict with itself. A new entity passes null, so any overlap conflicts.
                    if (newEntityEncounterId == null || newEntityEncounterId.Value != entityData.encounterId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For a custom entity, EncounterDAO.IsLocked receives the created-on encounter, the
        /// interval and, unless the entity is new, the revision id. For a plain encounter, it
        /// receives the encounter id only when EntityIdManager says the id is persisted.
        /// </summary>
        public static void VerifyNotLocked(DataEntryEncounter encounter, bool isCustomEntity, IList<CymeVikError> errors, SqlContext context)
        {
            var isNew = encounter.IsInsert;
            string result = EncounterDAO.IsLocked(encounter.ProjectId, encounter.SubjectId,
                                                    isCustomEntity ? encounter.CreatedOnEncounterId : (EntityIdManager.IsIdForPersistedEntity(encounter.EncounterId) ? (int?)encounter.EncounterId : null),
                                                    isCustomEntity ? (int?)encounter.IntervalId : null,
                                                    (isCustomEntity && !isNew) ? encounter.CustomEntityRevisionId : null,
                                                    isCustomEntity ? encounter.CreatedOnEncounterId : null, context);
            // A null result means not locked. "R" and "S" select the revision and set names, and
            // any other non-null value keeps the default object type.
            if (result != null)
            {
                string objectType = isCustomEntity ? "Custom Entity" : "Encounter";
                if (result == "R")
                {
                    objectType = "Custom Entity Revision";
                }
                else if (result == "S")
                {
                    objectType = "Custom Entity Set";
                }
                errors.Add(ErrorDefinition.General.Locked.ToError(objectType));
            }
        }

        /// <summary>
        /// Builds the readable key description for the duplicate error by joining prompts with ",
        /// ". It falls back to the numeric variable id when no definition exists. Example: prompts
        /// Name and Code give "Name, Code, ", which is trimmed to "Name, Code". An empty list gives
        /// "".
        /// </summary>
        internal static String CreateStringFromVariablePrompts(IList<DataEntryVariableValue> primaryKeyValues, IDictionary<int, DataEntryVariableDefinition> variableDefinitionDictionary)
        {
            StringBuilder builder = new StringBuilder();

            foreach (var pkValue in primaryKeyValues)
            {
                variableDefinitionDictionary.TryGetValue(pkValue.VariableId, out DataEntryVariableDefinition variableDefinition);
                if (variableDefinition == null)
                {
                    builder.Append(pkValue.VariableId).Append(", ");
                }
                else
                {
                    builder.Append(variableDefinition.DataEntryPrompt).Append(", ");
                }
            }

            if (builder.Length > 1)
            {
                builder.Length -= 2;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns one value per key variable in key order, so the DAO lookup always receives the
        /// full key. Missing values become empty values built from the definition, so an unanswered
        /// key field can still match. The dictionary indexer throws KeyNotFoundException if a key
        /// variable has no definition.
        /// </summary>
        private static IList<DataEntryVariableValue> GetPrimaryKeyValues(IList<DataEntryVariableValue> variableValues, IList<int> primaryKeyVariableIds, IDictionary<int, DataEntryVariableDefinition> variableDefinitionDictionary)
        {
            var pkValues = new List<DataEntryVariableValue>();
            foreach (var primaryKeyVariableId in primaryKeyVariableIds)
            {
                DataEntryVariableValue variableValue = variableValues.SingleOrDefault(vv => vv.VariableId == primaryKeyVariableId);
                if (variableValue == null)
                { // construct variable value for null value
                    var variableDefinition = variableDefinitionDictionary[primaryKeyVariableId];
                    variableValue = new DataEntryVariableValue(primaryKeyVariableId, variableDefinition.VariableGroupId, variableDefinition.VariableType, variableDefinition.RequiredType);
                }
                pkValues.Add(variableValue);
            }
            return pkValues;
        }

        /// <summary>
        /// Returns null when no id was given or when the id does not resolve to an encounter of
        /// the subject.
        /// </summary>
        private static DataEntryEncounter GetCreatedOnEncounter(int projectId, int subjectId, int? createdOnEncounterId, SqlContext context)
        {
            if (createdOnEncounterId == null)
            {
                return null;
            } else {
                var createdOnEncounter = EncounterDAO.Get(projectId, subjectId, createdOnEncounterId.Value, context);
                if (createdOnEncounter == null)
                {
                    return null;
                }
                return createdOnEncounter;
            }
        }

        private static void ValidatePrimaryKey(DataEntryEncounter encounter, EncounterDetails encounterDetails, IList<IntervalVariableSetting> variableSettings,
            bool isNewCustomEntity, IDictionary<int, DataEntryVariableDefinition> variableDefinitionDictionary, IList<CymeVikError> errors, SqlContext context)
        {

            // Key settings without a VariableId cannot be matched to a value and are dropped.
            var primaryKeyVariableIds = variableSettings.Where(s => s.PrimaryKey && s.VariableId.HasValue)
                                                            .Select(s => s.VariableId.Value).ToList();

            IList<DataEntryVariableValue> primaryKeyValues = GetPrimaryKeyValues(encounter.VariableValues, primaryKeyVariableIds, variableDefinitionDictionary);
            IList<(int encounterId, DateTime? openDate, DateTime? closeDate)> existingEntities = CustomEntityDAO.GetCustomEntityDataBasedOnPrimaryKey(encounter.ProjectId, encounter.IntervalId, encounter.SubjectId, primaryKeyValues, context);

            // Existing entities pass their own id so DoesPrimaryKeyConflict can skip their own
            // row.
            int? newEntityEncounterId = isNewCustomEntity ? null : (int?)encounter.EncounterId;
            // Uses the open and close dates as already adjusted by AdjustValuesForCustomEntity.
            if (DoesPrimaryKeyConflict(existingEntities, newEntityEncounterId, encounter.OpenEffectiveDate, encounter.CloseEffectiveDate))
            {
                string primaryKeyValueString = CreateStringFromVariablePrompts(primaryKeyValues, variableDefinitionDictionary);

                errors.Add(ErrorDefinition.General.NotAllowed.ToError(encounterDetails.IntervalName + " already exists with the unique identifying data: " + primaryKeyValueString + "."));
            }

        }

        /// <summary>
        /// Returns true after adding the first failed check's error and false when all checks pass,
        /// so the order below decides which message the user sees.
        /// </summary>
        private static Boolean ValidateCustomEntityData(DataEntryEncounter encounter, DataEntryEncounter createdOnEncounter, int? sourceRevisionId, EncounterDetails encounterDetails,
                    Boolean isNewCustomEntity, IList<CymeVikError> errors)
        {

            if (encounter.OpenEffectiveDate == null)
            { /* Every custom entity will have an open date */

                errors.Add(ErrorDefinition.General.RequiredParameterMissing.ToError(encounterDetails.IntervalName + " OpenDate must be provided for custom entities"));
                return true;
            }

            if (encounter.CloseEffectiveDate != null)
            {
                // Equal open and close dates are rejected; the open date must be strictly earlier.
                if (encounter.OpenEffectiveDate >= encounter.CloseEffectiveDate)
                {
                    errors.Add(ErrorDefinition.General.InvalidParameterValue.ToError("OpenDate and CloseDate", "The open date (" + encounter.OpenEffectiveDate + ") must be before the close date (" + encounter.CloseEffectiveDate + ")"));
                    return true;
                }
            }

            if (encounterDetails.HistoryTrackingType != HistoryTrackingType.EffectiveDate)
            {
                if (encounter.EffectiveDate != null)
                {
                    errors.Add(ErrorDefinition.General.InvalidParameterValue.ToError("EffectiveDate", encounterDetails.IntervalName + " does not track history by Effective Date so Effective Date must be null"));
                    return true;
                }
            }

            if (encounterDetails.HistoryTrackingType == HistoryTrackingType.None)
            {
                if (encounter.CustomEntityRevisionId != null)
                {
                    errors.Add(ErrorDefinition.General.InvalidParameterValue.ToError("CustomEntityRevisionId", "If not tracking history, Revision Id cannot have a value."));
                    return true;
                }
            }

            if (isNewCustomEntity)
            {
                if (encounter.CustomEntityRevisionId != null)
                {
                    errors.Add(ErrorDefinition.General.NotAllowed.ToError("Cannot create a new Custom Entity that has a Revision Id."));
                    return true;
                }
            }

            // A source revision means a new revision derived from it, so pairing it with an
            // existing revision id is contradictory.
            if (sourceRevisionId != null)
            {
                if (encounter.CustomEntityRevisionId != null)
                {
                    errors.Add(ErrorDefinition.General.NotAllowed.ToError("Custom Entity cannot have a RevisionId if SourceRevisionId is specified"));
                    return true;
                }
            }

            if (createdOnEncounter != null)
            {
                // A null reconciliation list rejects every created-on encounter, as does an
                // interval id missing from the list.
                if (encounterDetails.ReconciliationIntervalIds == null || encounterDetails.ReconciliationIntervalIds.All(i => i != createdOnEncounter.IntervalId))
                {
                    errors.Add(ErrorDefinition.General.NotAllowed.ToError("The Created On Encounter must be for a Reconciliation interval of the custom entity"));
                    return true;
                }
            }


            return false;
        }


    }

}
