/*
 * Static helpers that decide whether an encounter may be created, viewed, edited or modified, and
 * whether it is locked. Most checks append CymeVikError entries to a caller-supplied list rather
 * than throwing, so several failures can be reported together; the subject view check is the
 * exception and throws WebApiException. Creation always runs a database check through
 * EncounterDAO. When a subject is entering data, it also runs a time-window check built from the
 * death date, the discontinuation date and a reference baseline date. All time limits are compared
 * with local DateTime.Now.
 */
namespace CymeVik.Business.Services.Utils
{
    using EncounterDAO = CymeVik.Business.Data.Dao.Encounters.EncounterDAO;
    using DataEntryEncounter = CymeVik.Business.Encounters.DataEntryEncounter;
    using CymeVik.Business.Data.Dao.Encounters;
    using CymeVik.Business.Encounters;
    using CymeVik.Business.Intervals;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Errors;
    using CymeVik.Core.Value;
    using CymeVik.Data.Core;
    using CymeVik.Data.Dao;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CymeVik.Business.Data.Dao.Subjects;

    public static class EncounterServiceUtils
    {
        #region UpdateBySubject

        /// <summary>
        /// An explicit data-entry group wins outright. Otherwise every interval group is returned,
        /// filtered to those allowing subject entry only when updateBySubject is true. Example:
        /// groups 4 (allows) and 7 (does not) give [4] for a subject and [4, 7] otherwise.
        /// </summary>
        public static IList<int> GetVariableGroupIdsBeingEdited(bool updateBySubject, IList<IntervalVariableGroup> intervalVariableGroups, int? dataEntryVariableGroupId)
        {
            if (dataEntryVariableGroupId.HasValue)
            {
                return new[] { dataEntryVariableGroupId.Value };
            }

            return intervalVariableGroups.Where(vg => !updateBySubject || vg.AllowSubjectsToEnterData).Select(vg => vg.VariableGroupId).ToList();
        }

        public static void ValidateNewEncounterCanBeCreated(int customerId, int projectId, int subjectId, bool isForDoubleDataEntry, bool updateBySubject, ProjectValue project, DataEntryEncounter encounter, EncounterDetails encounterDetails, List<CymeVikError> errors, SqlContext sqlContext)
        {
            // Runs for every caller, so its error can appear alongside the subject window error
            // below.
            ValidateEncounterCanBeCreated(encounter, errors, sqlContext);

            if (updateBySubject)
            {
                var deathDate = CymeVik.Data.Dao.SubjectDAO.SelectDeathDate(sqlContext, customerId, subjectId);
                var discontinuationDate = CymeVik.Data.Dao.ProjectSubjectDAO.SelectDiscontinuationDate(sqlContext, customerId, projectId, subjectId);

                // Enrollment status feeds the baseline date calculation, which anchors the
                // subject's creation window.
                var isEnrolled = CymeVik.Business.Data.Dao.Subjects.ProjectSubjectDAO.GetEnrollmentStatus(projectId, subjectId, sqlContext) == EnrollmentStatus.Enrolled;
                var referenceBaselineDate = ScreeningEncounterUtils.CalculateReferenceBaselineDate(projectId, subjectId, isEnrolled, sqlContext);
                ValidateSubjectCanCreateEncounter(encounterDetails, deathDate, discontinuationDate, referenceBaselineDate, errors);
            }
        }

        /// <summary>
        /// Rules are checked in a fixed order and only the first failure is returned, and added to
        /// errors when a list is supplied. A null result means the anonymous subject and encounter
        /// may be added.
        /// </summary>
        public static CymeVikError ValidateDataForAddingAnonymousSubjectAndEncounter(bool projectHasScreening, bool isBaseline, IntervalUsageType intervalUsageType, IntervalType intervalType, bool intervalAllowsAnonymousDataEntry, bool isForDoubleDataEntry, IList<CymeVikError> errors = null)
        {
            if (isForDoubleDataEntry)
            {
                var error = ErrorDefinition.Encounter.CannotCreateAnonymousEncounter.ToError("Cannot add an anonymous secondary encounter");
                if (errors != null) errors.Add(error);
                return error;
            }

            if (!intervalAllowsAnonymousDataEntry)
            {
                var error = ErrorDefinition.Encounter.CannotCreateAnonymousEncounter.ToError("Interval does not allow anonymous encounters");
                if (errors != null) errors.Add(error);
                return error;
            }

            if (projectHasScreening)
            {
                // With screening, the interval must be both a screening interval and of fixed
                // type. isBaseline is not consulted in this branch.
                if (intervalUsageType != IntervalUsageType.Screening || intervalType != IntervalType.Fixed)
                {
                    var error = ErrorDefinition.Encounter.CannotCreateAnonymousEncounter.ToError("When screening is enabled for the project, anonymous encounters can only be added to fixed screening intervals.");
                    if (errors != null) errors.Add(error);
                    return error;
                }
            }
            else if (!isBaseline)
            {
                var error = ErrorDefinition.Encounter.CannotCreateAnonymousEncounter.ToError("Anonymous encounters can only be created for the Baseline interval.");
                if (errors != null) errors.Add(error);
                return error;
            }

            return null;
        }

        private static void ValidateEncounterCanBeCreated(DataEntryEncounter encounter, IList<CymeVikError> errors, SqlContext context)
        {
            // The DAO reports refusal as a message; null or empty means creation is allowed.
            var errorMessage = EncounterDAO.CanCreateEncounter(encounter.ProjectId, encounter.SubjectId, encounter.IntervalId, context);
            if (!string.IsNullOrEmpty(errorMessage)) errors.Add(ErrorDefinition.General.NotAllowed.ToError(errorMessage));
        }

        /// <summary>
        /// Both checks are independent, so a deleted and locked encounter yields two errors.
        /// Deletion is reported as a concurrency error because the record changed under the caller.
        /// </summary>
        public static void ValidateEncounterCanBeModified(EncounterDetails encounterDetails, List<CymeVikError> errors)
        {
            if (encounterDetails.IsDeleted)
                errors.Add(ErrorDefinition.General.ConcurrencyError.ToError("Cannot update this Encounter because it has been deleted"));

            if (encounterDetails.Locked)
                errors.Add(ErrorDefinition.General.NotAllowed.ToError("Cannot update this Encounter because it is locked"));
        }

        public static void ValidateSubjectCanCreateEncounter(EncounterDetails encounterDetails, DateTime? deathDate, DateTime? discontinuationDate, DateTime referenceBaselineDate, IList<CymeVikError> errors)
        {
            // The comparison is strict, so creation is still allowed at the exact instant the
            // window closes.
            if (EncounterUtils.CalculateLastCreateTime(encounterDetails.EncounterSubjectCreateRule, encounterDetails.IntervalType, encounterDetails.SecondsFromBaseline, encounterDetails.MaxSecondsBeforeInterval, encounterDetails.MaxSecondsAfterInterval, encounterDetails.EncounterSubjectCreateDays, deathDate, discontinuationDate, referenceBaselineDate) < DateTime.Now)
                errors.Add(ErrorDefinition.General.NotAllowed.ToError("Encounter not creatable"));
        }

        public static void ValidateSubjectCanViewEncounter(Interval interval, DataEntryEncounter encounter)
        {
            // Nothing exists yet to view, so there is no window to enforce.
            if (encounter == null)
                return;

            // Throws instead of collecting, which stops the request at the first failure.
            if (EncounterUtils.CalculateLastViewableTime(encounter.CreateDate, encounter.LastAllowableSubjectEditTime, interval.EncounterSubjectEditRule, interval.EncounterSubjectEditHours, interval.EncounterSubjectViewRule, interval.EncounterSubjectViewHours) < DateTime.Now)
                throw new WebApiException(ErrorDefinition.General.NotAllowed.ToError("Encounter not viewable"));
        }

        public static void ValidateSubjectCanEditEncounter(EncounterDetails encounterDetails, DataEntryEncounter queriedEncounter, IList<CymeVikError> errors)
        {
            // With no stored encounter there is no creation time to measure the edit window from.
            if (queriedEncounter == null)
                return;

            if (EncounterUtils.CalculateLastEditTime(queriedEncounter.CreateDate, queriedEncounter.LastAllowableSubjectEditTime, encounterDetails.EncounterSubjectEditRule, encounterDetails.EncounterSubjectEditHours) < DateTime.Now)
                errors.Add(ErrorDefinition.General.NotAllowed.ToError("Encounter not editable"));
        }

        #endregion UpdateBySubject

        /// <summary>
        /// Builds the lock query's ids from the target kind: custom entities are checked through
        /// their interval, revision and originating encounter, while plain encounters are checked
        /// by their own id.
        /// </summary>
        public static void VerifyNotLocked(DataEntryEncounter encounter, bool isCustomEntity, IList<CymeVikError> errors, SqlContext context)
        {
            bool insert = encounter.IsInsert;
            // Unsaved encounters have non-persisted ids, which become null so the lock query does
            // not match on a temporary id.
            int? currentEncounterId = isCustomEntity
                                          ? encounter.CreatedOnEncounterId
                                          : CymeVik.Common.Core.Entities.EntityIdManager.IsIdForPersistedEntity(encounter.EncounterId)
                                                ? (int?)encounter.EncounterId
                                                : null;
            int? intervalId = isCustomEntity ? encounter.IntervalId : (int?)null;
            // A revision id is passed only for an existing custom entity; inserts have no revision
            // yet.
            int? customEntityRevisionId = isCustomEntity ? (insert ? null : encounter.CustomEntityRevisionId) : null;
            int? createdOnEncounterId = isCustomEntity ? encounter.CreatedOnEncounterId : null;

            var entityName = EncounterDAO.IsLocked(encounter.ProjectId, encounter.SubjectId, currentEncounterId, intervalId, customEntityRevisionId, createdOnEncounterId, context);
            if (entityName != null)
            {
                string source = isCustomEntity ? "Custom Entity" : "Encounter";
                // The codes "R" and "S" override the label; any other non-null result keeps the
                // default label for the entity kind.
                if (entityName == "R")
                    source = "Custom Entity Revision";
                else if (entityName == "S")
                    source = "Custom Entity Set";

                errors.Add(ErrorDefinition.General.Locked.ToError(source));
            }
        }
    }
}
