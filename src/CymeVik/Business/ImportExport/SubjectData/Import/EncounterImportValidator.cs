/*
 * Checks every encounter sheet of a subject import workbook row by row and records each problem as
 * an error on the shared ImportActionPlan, without changing any data. ValidateData first collects
 * the reference ids found on the baseline sheet. It then sends each encounter sheet through
 * ValidateOneSheetsData, which runs a fixed chain of checks on every row: required values,
 * enrollment rules, subject existence, and uniqueness per fixed or non-fixed interval, then
 * variable values. The first failing check skips the rest of that row. Only when the whole pass
 * ends with no errors, and detailed validation is requested, does it hand each sheet to the
 * EncounterImporter for a second, loading pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using Interval = CymeVik.Business.Intervals.Interval;
using EncounterManager = CymeVik.Business.IntervalsNS.EncounterManager;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    using DataSet = System.Data.DataSet;
    /// <summary>
    /// Validates the encounter sheets of a subject data import file.
    /// Problems found in the data are added as errors to the given action plan.
    /// </summary>
    public sealed class EncounterImportValidator
    {
        /// <summary>
        /// The whole workbook, one DataTable per sheet; only tables whose names the mappings report
        /// as encounter sheets are checked.
        /// </summary>
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        /// <summary>
        /// Filled by PopulateReferenceIdsImportingBaseline and read by ValidateBaselineExists. It
        /// is case-insensitive, so "ab12" on the baseline sheet satisfies a follow-up row for
        /// "AB12".
        /// </summary>
        private readonly HashSet<string> _referenceIdsOnBaselineSheet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public EncounterImportValidator(DataSet data, SubjectDataImportMappings importMappings, SubjectDataImportOptions options)
        {
            _data = data;
            _importMappings = importMappings;
            _options = options;
        }

        /// <summary>
        /// Reads the data from the Excel file and verify the format of the records.
        /// </summary>
        internal void ValidateData(EncounterImporter importer, ImportActionPlan actionPlan)
        {
            // Must run before the sheet loop, because follow-up rows on any sheet may be accepted
            // only because their subject also appears on the baseline sheet.
            PopulateReferenceIdsImportingBaseline();
            foreach (DataTable dataTable in _data.Tables)
            {
                string sheetName = dataTable.TableName;
                if (SubjectDataImportMappings.IsEncounterSheet(sheetName))
                { // isEncounterSheet
                    // Errors only accumulate on the action plan, so one bad sheet does not stop
                    // the remaining sheets from being checked.
                    ValidateOneSheetsData(sheetName, actionPlan);
                }
            }
        
            // Do this after validation to avoid getting erroneous warnings
            if (_options.PerformDetailedValidation && actionPlan.Errors.Count == 0)
            {
                // This runs only when no sheet produced an error. The importer gets the same
                // action plan, so anything its load pass reports lands beside the validation
                // results.
                CaptureDetailedStatistics(importer, actionPlan);
            }
        }
               
        /// <summary>
        /// Checks that the given row of encounter data conatins a reference id and other non-empty encounter-specific information as needed.
        /// If not, adds an appropriate error to the given action plan and returns false.
        /// </summary>
        /// <returns>whether the given row of data contains necessary encounter-specific information</returns> 
        internal static bool HasRequiredEncounterRelatedValues(DataRow subjectRow, bool allowSubjectsToExist, IntervalType intervalType, string sheetName, IList<Interval> intervals, ImportActionPlan actionPlan)
        {
            // Read first so that every error below can name the row's subject; it may be empty
            // here, since the caller checks for a reference id separately.
            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
         
            // Custom-entity rows are identified by an intersected interval name plus an integer
            // sequence instead of an encounter date.
            if (intervalType == IntervalType.CustomEntity)
            {
                string intersectedName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.IntersectedEncounterName, subjectRow);
                if (string.IsNullOrEmpty(intersectedName))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, SubjectImportSystemColumn.IntersectedEncounterName.FullName, referenceId));
                    return false;
                }

                // See if this is an interval for this project
                var intervalsWithIntersectedName = intervals.Where(i => i.IntervalName == intersectedName).ToList();
                if (intervalsWithIntersectedName.Count == 0)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.IntersectedEncounterNotFound", intersectedName, sheetName, referenceId));
                    return false;
                }

                // Since we can't add encounters for this intersected interval otherwise, this has to be the case
                if (intervalsWithIntersectedName.Count > 1)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MoreThanOneIntervalWithName", intersectedName));
                    return false;
                }

                // Make sure the sequence value is there
                string intersectedSequence = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.IntersectedEncounterSequence, subjectRow);
                if (string.IsNullOrEmpty(intersectedSequence))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, SubjectImportSystemColumn.EncounterSequence.FullName, referenceId));
                    return false;
                }

                int seqInt;
                // For example, "2" passes, while "2.5" or "two" fails and reports a "number" data
                // type error. The parsed value itself is discarded.
                if (!int.TryParse(intersectedSequence, out seqInt))
                {
                    string columnName = SubjectImportSystemColumn.IntersectedEncounterSequence.FullName;
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, columnName, intersectedSequence, "number"));
                    return false;
                }

            }
            else if (IsEncounterDateNull(subjectRow))
            {
                // For fixed and non-fixed intervals, a blank encounter date is tolerated only when
                // the import may update subjects that already exist.
                if (!allowSubjectsToExist)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, SubjectImportSystemColumn.EncounterDate.FullName, referenceId));
                    return false;
                }

                // A non-fixed row with no date must carry a sequence to identify the encounter. A
                // fixed row needs neither. For example, with existing subjects allowed, a
                // non-fixed row with a blank date and sequence "3" passes.
                if (intervalType == IntervalType.NonFixed && IsEncounterSequenceNull(subjectRow))
                {
                    string columnName = SubjectImportSystemColumn.EncounterDate.FullName + " or " + SubjectImportSystemColumn.EncounterSequence.FullName;
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, columnName, referenceId));
                    return false;
                }
            }

            // Only presence is checked for dates and sequences outside custom entities; reading
            // their values happens later through EncounterImporter.
            return true;
        }
             
        /// <summary>
        /// A second pass over the same encounter sheets, this time through the importer's load
        /// path, with false as its first argument.
        /// </summary>
        private void CaptureDetailedStatistics(EncounterImporter importer, ImportActionPlan actionPlan)
        {
            foreach (DataTable dataTable in _data.Tables)
            {
                string sheetName = dataTable.TableName;
                if (SubjectDataImportMappings.IsEncounterSheet(sheetName))
                {
                    importer.LoadEncounterData(false, sheetName, actionPlan); // includes validation
                }
            }
        }

        private static bool IsEncounterDateNull(DataRow subjectRow)
        {
            return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.EncounterDate, subjectRow);
        }

        private static bool IsEncounterSequenceNull(DataRow subjectRow)
        {
            return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.EncounterSequence, subjectRow);
        }

        /// <summary>
        /// Finds the baseline sheet by exact table name. When no baseline sheet is configured, or
        /// the workbook lacks it, the set stays empty and every follow-up subject must have its
        /// baseline in the database.
        /// </summary>
        private void PopulateReferenceIdsImportingBaseline()
        {
            string baselineSheetName = _importMappings.BaselineSheetName;
            if (string.IsNullOrEmpty(baselineSheetName))
            {
                return;
            }

            DataTable baselineSheet = null;
            foreach (DataTable dataTable in _data.Tables)
            {
                if (dataTable.TableName == baselineSheetName)
                {
                    baselineSheet = dataTable;
                    break;
                }
            }
            if (baselineSheet == null)
            {
                return;
            }

            foreach (DataRow subjectRow in baselineSheet.Rows)
            {
                // Rows without a reference id are skipped here; ValidateOneSheetsData reports them
                // when it validates that sheet.
                if (!SubjectImportUtils.IsReferenceIdNull(subjectRow))
                {
                    string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                    _referenceIdsOnBaselineSheet.Add(referenceId);
                }
            }
        }

        /// <summary>
        /// Counts the subject's cached encounters for this interval whose date equals the given
        /// DateTime exactly. An error is added only when that count is greater than one; zero or
        /// one existing match passes.
        /// </summary>
        private static bool ValidateNoMoreThanOneEncounterWithSameDateInDatabase(string referenceId, int intervalId, DateTime encounterDate, string sheetName, ImportActionPlan actionPlan)
        {
            int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);
            int existingEncounterCount = actionPlan.Cache.GetEncounterList(subjectId).Count(e => e.IntervalId == intervalId && e.EncounterDate == encounterDate);
           
            if (existingEncounterCount > 1)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.DuplicateNonFixedEncounter", referenceId, encounterDate.ToShortDateString(), sheetName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes immediately for rows on the baseline sheet itself or for subjects also listed
        /// there. Otherwise the baseline must already exist in the database, which can only be true
        /// for an enrolled subject when existing subjects are allowed.
        /// </summary>
        private bool ValidateBaselineExists(string referenceId, string sheetName, ImportActionPlan actionPlan)
        {
            if (sheetName == _importMappings.BaselineSheetName || _referenceIdsOnBaselineSheet.Contains(referenceId))
            {
                return true;
            }

            // Null when no mapped interval is flagged as baseline; the error message then carries
            // no interval name, and the database check below fails.
            var baselineInterval = _importMappings.Intervals.FirstOrDefault(i => i.IsBaseline);

            // If we are not allowing the subjects to exist, we cannot know for sure that the baseline will
            // have already be created by the time this encounter import runs. Also, if the subject does not exist,
            // we know that no baseline can exist. If the subject exists, then we go to the DB to try to see if there's a baseline.
            if (!_options.AllowSubjectsToExist || !actionPlan.Cache.IsSubjectEnrolled(referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.FixedFollowUpWhenNoBaseline", referenceId, baselineInterval?.IntervalName));
                return false;
            }

            // We allow the subject to exists. So the subject MIGHT exist and get a baseline encounter.
            // We need to make sure there is no baseline in the database
            int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);
            IList<EncounterDataSet.EncounterRow> subjectEncounters = actionPlan.Cache.GetEncounterList(subjectId);
            // The subject passes only if one of its cached encounters belongs to the baseline
            // interval.
            if (baselineInterval == null || subjectEncounters.All(e => e.IntervalId != baselineInterval.IntervalId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.FixedFollowUpWhenNoBaseline", referenceId, baselineInterval?.IntervalName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies only to non-custom follow-up intervals in projects whose subjects are screened;
        /// such rows require the subject to be enrolled already.
        /// </summary>
        private bool ValidateSubjectEnrolledIfFollowupInScreeningProject(string referenceId, string sheetName, bool isFollowUpInterval, bool isCustomEntity, ImportActionPlan actionPlan)
        {
            if (!isFollowUpInterval || isCustomEntity || !_importMappings.ProjectValue.AreSubjectsScreened)
            {
                return true;
            }

            if (actionPlan.Cache.IsSubjectEnrolled(referenceId))
            {
                return true;
            }

            actionPlan.AddError(new ValidationMessage("SubjectImport.FollowUpForNonEnrolled", referenceId, sheetName));
            return false;
        }

        /// <summary>
        /// Applies to intervals that are neither follow-up nor custom entity, and chooses a rule by
        /// the subject's enrollment status as held in the cache.
        /// </summary>
        private bool ValidateEnrollmentStatusIfScreeningInterval(string referenceId, string sheetName, int intervalId, bool isFollowUpInterval, bool isCustomEntity, ImportActionPlan actionPlan)
        {
            if (isFollowUpInterval || isCustomEntity)
            {
                return true;
            }

            var enrollmentStatus = actionPlan.Cache.GetEnrollmentStatus(referenceId);
            // A status the cache cannot resolve is rejected outright, and its name is put into the
            // message.
            if (enrollmentStatus == EnrollmentStatus.Unknown)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSubjectStatus", sheetName, referenceId, enrollmentStatus.ToString()));
                return false;
            }

            // A subject not yet in the project may start on any non-screening interval, or on the
            // first screening interval, but not on a later screening interval.
            if (enrollmentStatus == EnrollmentStatus.NotInProject)
            {
                var interval = this._importMappings.GetInterval(sheetName);
                if (interval.IntervalUsageTypeId == (int)IntervalUsageType.Screening && !interval.IsFirstScreeningInterval)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.FirstScreeningIntervalMustBeFirst", sheetName, referenceId));
                    return false;
                }
                return true;
            }

            // A subject in screening may add a later screening encounter only once a first
            // screening encounter exists. That is checked through EncounterManager by project and
            // subject id rather than through the cache.
            if (enrollmentStatus == EnrollmentStatus.InScreening)
            {
                var interval = this._importMappings.GetInterval(sheetName);
                if (interval.IntervalUsageTypeId == (int)IntervalUsageType.Screening && !interval.IsFirstScreeningInterval)
                {
                    int subjectId = actionPlan.Cache.GetSubjectFromReferenceId(referenceId).SubjectId;
                    bool hasCompletedEncounter = EncounterManager.DoesSubjectHaveFirstScreeningEncounter(_importMappings.ProjectValue.ProjectId, subjectId);
                    if (!hasCompletedEncounter)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.FirstScreeningIntervalMustBeFirst", sheetName, referenceId));
                        return false;
                    }
                }
                return true;
            }

            // For every other status, a row passes only if the subject already has an encounter
            // for this interval, so it can update that encounter but not create a new one.
            int subId = actionPlan.Cache.GetSubjectFromReferenceId(referenceId).SubjectId;
            bool subjectHasEncounterData = EncounterManager.DoesSubjectHaveEncounterForInterval(this._importMappings.ProjectValue.ProjectId, subId, intervalId);
            if (!subjectHasEncounterData)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.BadEnrollmentStatusToCreateScreeningEncounter", referenceId, sheetName, enrollmentStatus.ToString()));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the row chain for one sheet. Uniqueness sets are created per call, so a subject may
        /// appear once on each fixed sheet without a conflict across sheets.
        /// </summary>
        private void ValidateOneSheetsData(string sheetName, ImportActionPlan actionPlan)
        {
            DataTable dataTable = _data.Tables[sheetName];

            int intervalId = _importMappings.GetIntervalId(sheetName);
            // A sheet that maps to no interval is skipped without any error.
            if (intervalId == int.MinValue)
            {
                return;
            }

            IntervalType intervalType = _importMappings.GetIntervalType(intervalId);
            bool isFixedInterval = intervalType == IntervalType.Fixed;
            bool isFollowUpInterval = _importMappings.GetIntervalUsageType(intervalId) == IntervalUsageType.FollowUpInterval;
            bool isCustomEntity = intervalType == IntervalType.CustomEntity;

            IList<Interval> intervals = _importMappings.Intervals;
            // Fixed sheets track reference ids. All other sheets create the key set, but only
            // non-fixed sheets consult it; custom-entity rows get no uniqueness check.
            HashSet<string> referenceIds = isFixedInterval ? new HashSet<string>(StringComparer.OrdinalIgnoreCase) : null;
            HashSet<ReferenceIdEncounterKey> referenceIdEncounterDates = isFixedInterval ? null : new HashSet<ReferenceIdEncounterKey>();

            foreach (DataRow subjectRow in dataTable.Rows)
            {
                // The && short-circuits, so required values are checked only for rows with a
                // reference id; each failing helper has already added its own error.
                if (SubjectImportUtils.DoesRowHaveReferenceId(subjectRow, sheetName, actionPlan) &&
                    HasRequiredEncounterRelatedValues(subjectRow, _options.AllowSubjectsToExist, intervalType, sheetName, intervals, actionPlan))
                {
                    string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                    // Both helpers also receive the action plan; they yield null when the value is
                    // blank or cannot be read.
                    DateTime? encounterDate = EncounterImporter.GetEncounterDate(subjectRow, sheetName, actionPlan);
                    int? encounterSeqence = EncounterImporter.GetEncounterSequence(subjectRow, sheetName, actionPlan);

                    // Some validation can occur without the need for resolving interval ids into encounter objects, etc.
                    if (ValidateEnrollmentStatusIfScreeningInterval(referenceId, sheetName, intervalId, isFollowUpInterval, isCustomEntity, actionPlan)
                        && ValidateSubjectEnrolledIfFollowupInScreeningProject(referenceId, sheetName, isFollowUpInterval, isCustomEntity, actionPlan))
                    {

                        // A subject not yet in the project must also be listed on the subject
                        // sheet, or the row is dropped.
                        if (!actionPlan.Cache.IsSubjectInProject(referenceId))
                        {
                            if (!SubjectImportUtils.VerifyNewSubjectIsOnSubjectSheet(referenceId, sheetName, actionPlan))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Can't have two enounter with same encounter date
                            if (intervalType == IntervalType.NonFixed && !encounterSeqence.HasValue && encounterDate.HasValue
                                && !ValidateNoMoreThanOneEncounterWithSameDateInDatabase(referenceId, intervalId, encounterDate.Value, sheetName, actionPlan))
                            {
                                // Only rows identified by date alone, with no sequence, are
                                // checked against the encounters already stored for an existing
                                // subject.
                                continue;
                            }
                        }

                        // A date that is given but could not be read stops the row here. Rows
                        // allowed without a date still get the uniqueness and value checks.
                        if (encounterDate == null && !IsEncounterDateNull(subjectRow))
                        {
                            continue; // Don't validate value for this unreadable date. Was caught by validations above
                        }

                        // For fixed intervals, uniqueness is checked before the baseline, so a
                        // duplicate follow-up row reports only the duplicate error.
                        if (isFixedInterval)
                        {
                            if (!ValidateReferenceIdUniqueAndAddToSet(referenceIds, referenceId, sheetName, actionPlan))
                            {
                                continue;
                            }
                            if (isFollowUpInterval && !ValidateBaselineExists(referenceId, sheetName, actionPlan))
                            {
                                continue;
                            }
                        }
                        else if (intervalType == IntervalType.NonFixed)
                        {
                            // Non-fixed rows must be unique per subject and sequence, or per
                            // subject and date when no sequence is given.
                            if (!ValidateReferenceIdEncounterDateUniqueAndAddToSet(referenceIdEncounterDates, referenceId, encounterSeqence, encounterDate, sheetName, actionPlan))
                            {
                                continue;
                            }
                        }

                        // When blanks mean delete, blank cells are validated too; otherwise they
                        // are ignored.
                        bool ignoreBlankCells = !_options.TreatBlankAsDelete;
                        SubjectImportUtils.ValidateVariableValues(subjectRow, referenceId, sheetName, ignoreBlankCells, _importMappings, actionPlan);
                    }
                }
            }
        }

        /// <summary>
        /// The first row for a subject is accepted and recorded; each later row for the same id on
        /// this sheet adds an error. Case is ignored through the set's comparer.
        /// </summary>
        private static bool ValidateReferenceIdUniqueAndAddToSet(HashSet<string> referenceIds, string referenceId, string sheetName, ImportActionPlan actionPlan)
        {
            if (referenceIds.Contains(referenceId))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleRecordsForSubject", referenceId, sheetName));
                return false;
            }

            referenceIds.Add(referenceId);
            return true;
        }

        private static bool ValidateReferenceIdEncounterDateUniqueAndAddToSet(
                HashSet<ReferenceIdEncounterKey> referenceIdEncounterDates,
                string referenceId, 
                int? encounterSequence, 
                DateTime? encounterDate, 
                string sheetName,
                ImportActionPlan actionPlan)
        {
            // The key drops the date when a sequence is present, so two rows with the same
            // sequence clash even if their dates differ.
            ReferenceIdEncounterKey uniqueKey = new ReferenceIdEncounterKey(referenceId, encounterSequence, encounterDate);

            if (referenceIdEncounterDates.Contains(uniqueKey))
            {
                // An empty date text is used when the row has no date.
                string formattedDate = encounterDate?.ToShortDateString() ?? "";
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleNonFixedEncounters", referenceId, encounterSequence, formattedDate, sheetName));
                return false;
            }

            referenceIdEncounterDates.Add(uniqueKey);
            return true;
        }

        /// <summary>
        /// Set key for non-fixed rows. For example, ("ab1", 2, Jan 1) equals ("AB1", 2, Mar 5),
        /// while ("ab1", null, Jan 1) equals only keys with no sequence and the same date.
        /// </summary>
        private readonly struct ReferenceIdEncounterKey : IEquatable<ReferenceIdEncounterKey>
        {
            private readonly string _referenceId;
            private readonly int? _sequence;
            private readonly DateTime? _encounterDate;
            
            public ReferenceIdEncounterKey(string referenceId, int? sequence, DateTime? encounterDate)
            {
                _referenceId = referenceId;
                _sequence = sequence;
                // The default of DateTime? is null, so keys that carry a sequence never hold a
                // date.
                _encounterDate = sequence.HasValue ? default : encounterDate;
            }

            public override bool Equals(object obj)
                => obj is ReferenceIdEncounterKey other && Equals(other);

            /// <summary>
            /// Hashes the upper-cased reference id, so keys that differ only by letter case land in
            /// the same bucket, matching Equals.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 17;
                hash = (37 * hash) + _referenceId.ToUpper().GetHashCode();
                hash = (37 * hash) + _sequence ?? 0;
                hash = (37 * hash) + (!_encounterDate.HasValue ? 0 : _encounterDate.GetHashCode());
                return hash;
            }

            public bool Equals(ReferenceIdEncounterKey other)
            {
                // Reference ids are compared upper-cased; the sequences must match exactly, with
                // null equal only to null.
                if (_referenceId.ToUpper() == other._referenceId.ToUpper() && _sequence == other._sequence)
                {
                    // Two keys without dates, which includes all keys with the same sequence, are
                    // equal.
                    if (_encounterDate == null && other._encounterDate == null)
                    {
                        return true;
                    }
                    else if (_encounterDate == null || other._encounterDate == null)
                    {
                        return false;
                    }
                    else
                    {
                        // With no sequence, both keys must carry the same DateTime, time part
                        // included.
                        return _encounterDate.Value == other._encounterDate.Value;
                    }
                }
                return false;
            }
        }
    }
}
