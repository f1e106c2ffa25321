using System;
using System.Collections.Generic;
using System.Data
;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData
{
    using DataSet = System.Data.DataSet;
    /// <summary>
    /// Checks encounter sheets row by row and records problems as errors in the action plan. It
    /// never saves encounters itself.
    /// </summary>
    public sealed class EncounterImportValidator
    {
        public EncounterImportValidator(DataSet data, SubjectDataImportMappings importMappings, int projectId, SubjectDataImportOptions options)
        {
            _data = data;
            _importMappings = importMappings;
            _options = options;
            _projectId = projectId;
        }

        /// <summary>
        /// Each encounter sheet is validated independently. Non-encounter sheets are ignored.
        /// </summary>
        internal void ValidateData(EncounterImporter importer, ImportActionPlan actionPlan)
        {
            foreach (DataTable dataTable in _data.Tables)
            {
                string sheetName = dataTable.TableName;
                if (!SubjectDataImportMappings.IsEncounterSheet(sheetName))
                {
                    continue;
                }

                ValidateOneSheetsData(sheetName, actionPlan);
            }

            // We check for these errors to determined if we can calculate the detailed cache values.
            // Capturing detailed statistics depends upon the existence of goodData.  We don't set it globally because the
            // successful existence of data in the data set does not necessarily indicate valid data for the data set
            // as a whole.
            if (_options.PerformDetailedValidation && actionPlan.Errors.Count == 0)
            {
                // Runs only when validation added no errors, because the statistics pass assumes
                // rows that can be loaded.
                CaptureDetailedStatistics(importer, actionPlan);
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the data table does have a date of encounter.
        /// </summary>
        internal static bool DoesRowHaveEncounterDate(DataRow subjectRow, string sheetName, ImportActionPlan actionPlan)
        {
            // Records a missing-data error naming the row's reference id, so the caller only has
            // to skip the row.
            if (IsEncounterDateNull(subjectRow))
            {
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, SubjectImportSystemColumn.EncounterDate.FullName, referenceId));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Statistics come from a non-persisting run of the importer over each encounter sheet.
        /// That run may add its own errors for rows it skips.
        /// </summary>
        void CaptureDetailedStatistics(EncounterImporter importer, ImportActionPlan actionPlan)
        {
            foreach (DataTable dataTable in _data.Tables)
            {
                string sheetName = dataTable.TableName;
                if (!SubjectDataImportMappings.IsEncounterSheet(sheetName))
                {
                    continue;
                }

                importer.LoadEncounterData(false, sheetName, actionPlan);
            }
        }

        /// <summary>
        /// Loads every encounter for the subject in the project and filters in memory. The cost
        /// grows with the subject's encounter count, once per row checked.
        /// </summary>
        int GetEncounterCountForIntervalAndEncounterDate(int subjectId, int intervalId, DateTime encounterDate)
        {
            List<EncounterDataSet.EncounterRow> encounterRows = EncounterManager.SelectListData(_projectId, subjectId, true);

            return (from e in encounterRows
                    where e.IntervalId == intervalId && e.EncounterDate == encounterDate
                    select e).Count();
        }

        static bool IsEncounterDateNull(DataRow subjectRow)
        {
            return SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.EncounterDate, subjectRow);
        }

        /// <summary>
        /// Returns <c>true</c> if there are not already encounter for this subject/interval/later encounter date combination.
        /// </summary>
        
        bool ValidateNoMoreThanOneEncounterWithSameDateInDatabase(string referenceId, int intervalId, DateTime encounterDate, string sheetName, ImportActionPlan actionPlan)
        {
            int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);
            // One match is allowed, so that a row can update the encounter it already refers to.
            if (GetEncounterCountForIntervalAndEncounterDate(subjectId, intervalId, encounterDate) > 1)
            {
                // > 1 since this will also find a count for the edited encounter.
                actionPlan.AddError(new ValidationMessage("SubjectImport.DuplicateNonFixedEncounter", referenceId, encounterDate.ToShortDateString(), sheetName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only follow-up rows in projects that screen subjects are checked. Every other
        /// combination passes without an error.
        /// </summary>
        bool ValidateSubjectEnrolledIfFollowupInScreeningProject(string referenceId, string sheetName, bool isFollowUpInterval, ImportActionPlan actionPlan)
        {
            if (!isFollowUpInterval)
            {
                return true;
            }
            if (!_importMappings.ProjectValue.AreSubjectsScreened)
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
        /// Applies only to non-follow-up rows. Unknown status always fails. Registered and Eligible
        /// subjects fail on a fixed interval that is not the first screening interval; for Eligible
        /// this holds only when the database has no first screening encounter. Any other status
        /// needs an existing encounter for this interval.
        /// </summary>
        bool ValidateEnrollmentStatusIfScreeningInterval(string referenceId, string sheetName, int intervalId,
                                                         bool isFollowUpInterval, ImportActionPlan actionPlan)
        {
            if (isFollowUpInterval)
            {
                return true;
            }
            EnrollmentStatus enrollmentStatus = actionPlan.Cache.GetEnrollmentStatus(referenceId);
            if (enrollmentStatus == EnrollmentStatus.Unknown)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSubjectStatus", sheetName, referenceId, enrollmentStatus.ToString()));
                return false;
            }
            if (enrollmentStatus == EnrollmentStatus.Registered)
            {
                // If the interval is fixed and not the first screening interval, the subject is
                // not eligible to have an on data.
                IntervalDataSet.IntervalRow intervalRow = _importMappings.GetInterval(sheetName);
                if (intervalRow.IsIntervalFixed && !intervalRow.IsFirstScreeningInterval)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.FirstScreeningIntervalMustBeFirst", sheetName, referenceId));
                    return false;
                }
            }
            else if (enrollmentStatus == EnrollmentStatus.Eligible)
            {
                // If the interval is fixed and not the first screening interval, there must be
                // an existing eligible record for this subject in the database, or one for the subject imported
                // earlier on this sheet.
                IntervalDataSet.IntervalRow intervalRow = _importMappings.GetInterval(sheetName);
                if (intervalRow.IsIntervalFixed && !intervalRow.IsFirstScreeningInterval)
                {
                    // The subject is looked up through the cache here. A subject missing from the
                    // cache may not yield a usable object.
                    int subjectId = actionPlan.Cache.GetSubjectFromReferenceId(referenceId).SubjectId;
                    if (!EncounterManager.DoesSubjectHaveFirstScreeningEncounter(_importMappings.ProjectValue.ProjectId, subjectId))
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.FirstScreeningIntervalMustBeFirst", sheetName, referenceId));
                        return false;
                    }
                }
            }
            else
            {
                // If this is a screening interval, there must be an encounter on an 'off' interval in the database.
                // Off intervals are where the interval id does NOT exist in the mapping.
                int subjectId = actionPlan.Cache.GetSubjectFromReferenceId(referenceId).SubjectId;
                if (!EncounterManager.DoesSubjectHaveEncounterForInterval(_importMappings.ProjectValue.ProjectId, subjectId,
                                                                          intervalId))
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.BadEnrollmentStatusToCreateScreeningEncounter", referenceId, sheetName, enrollmentStatus.ToString()));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The order of checks matters. Presence of id and date comes first, then enrolment rules,
        /// then project membership, then in-sheet uniqueness, and variable values last. A row
        /// rejected early never adds value errors or takes a place in the uniqueness sets.
        /// </summary>
        void ValidateOneSheetsData(string sheetName, ImportActionPlan actionPlan)
        {
            DataTable encounterTable = _data.Tables[sheetName];
            int intervalId = _importMappings.GetIntervalId(sheetName);
            // Int32.MinValue means the sheet has no mapped interval. The whole sheet is skipped
            // and no error is recorded.
            if (intervalId == Int32.MinValue)
            {
                return;
            }
            bool isFixedInterval = _importMappings.IsFixedInterval(intervalId);
            bool isFollowUpInterval = _importMappings.GetIntervalUsageType(intervalId) == IntervalUsageType.FollowUp;

            // Use different ways to identify unique items depending upon whether this is a fixed or a
            // non-fixed interval.
            HashSet<string> referenceIds = isFixedInterval ? new HashSet<string>(StringComparer.CurrentCultureIgnoreCase) : null;
            HashSet<ReferenceIdEncounterDate> referenceIdEncounterDates = isFixedInterval ? null : new HashSet<ReferenceIdEncounterDate> { };

            foreach (DataRow encounterRow in encounterTable.Rows)
            {
                if (!SubjectImportUtils.DoesRowHaveReferenceId(encounterRow, sheetName, actionPlan) ||
                    !DoesRowHaveEncounterDate(encounterRow, sheetName, actionPlan))
                {
                    continue;
                }
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, encounterRow);
                // An unparsable date records an error and comes back as DateTime.MaxValue. The row
                // still goes through the enrolment checks below.
                DateTime encounterDate = EncounterImporter.GetEncounterDate(encounterRow, sheetName, actionPlan);
                if (!ValidateEnrollmentStatusIfScreeningInterval(referenceId, sheetName, intervalId, isFollowUpInterval, actionPlan))
                {
                    continue;
                }
                if (!ValidateSubjectEnrolledIfFollowupInScreeningProject(referenceId, sheetName, isFollowUpInterval, actionPlan))
                {
                    continue;
                }
                if (!actionPlan.Cache.IsSubjectInProject(referenceId))
                {
                    if (!actionPlan.Cache.VerifyNewSubjectIsOnSubjectSheet(referenceId, sheetName, actionPlan))
                    {
                        continue;
                    }
                }
                else
                {
                    // The database duplicate check needs a real date, so it is skipped for the
                    // MaxValue sentinel.
                    if (!isFixedInterval && encounterDate != DateTime.MaxValue)
                    {
                        // For non-fixed intervals if the subject is already in the project, can't insert
                        // a new encounter with the subject and same date as an existing encounter.
                        if (!ValidateNoMoreThanOneEncounterWithSameDateInDatabase(referenceId, intervalId, encounterDate, sheetName, actionPlan))
                        {
                            continue;
                        }
                    }
                }
                // Rows with an unparsable date stop here, before the uniqueness sets. A bad row
                // therefore never blocks a later valid row for the same subject.
                if (encounterDate == DateTime.MaxValue)
                {
                    // if the encounter date is missing don't *change *any variable values for the subject.
                    continue;
                }
                if (isFixedInterval)
                {
                    // The set is updated only when the id is new, so the first row for a subject
                    // wins and later ones are errors.
                    if (!ValidateReferenceIdUniqueAndAddToSet(referenceIds, referenceId, sheetName, actionPlan))
                    {
                        continue;
                    }
                }
                else
                {
                    if (!ValidateReferenceIdEncounterDateUniqueAndAddToSet(referenceIdEncounterDates, referenceId, encounterDate, sheetName, actionPlan))
                    {
                        continue;
                    }
                }
                // Only rows that passed every check above get their variable values validated.
                SubjectImportUtils.ValidateVariableValues(encounterRow, referenceId, sheetName, _importMappings, actionPlan);
            }
        }

        /// <summary>
        ///   Validates that the refId hasn't been included in a row on the import sheet before, and adds the 
        ///   reference id to the set if it is new, otherwise adds a validation error to the action plan.
        /// </summary>
        /// <param name="referenceIds"> Referenceids already imported on a sheet. </param>
        /// <param name="referenceId"> Referenceid to add. </param>
        /// <param name="sheetName"> Sheetname that the referenceid is found on. </param>
        /// <param name="actionPlan"> Validation messages for the import. </param>
        /// <returns> <c>true</c> If the referenceid has not been imported on the sheet before. </returns>
        static bool ValidateReferenceIdUniqueAndAddToSet(HashSet<string> referenceIds, string referenceId,
                                                         string sheetName, ImportActionPlan actionPlan)
        {
            // The set uses a case-insensitive comparer, so ids differing only in case are
            // duplicates.
            if (referenceIds.Contains(referenceId))
            {
                // A subject can be mapped to only one encounter for a fixed interval.
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleRecordsForSubject", referenceId, sheetName));
                return false;
            }
            referenceIds.Add(referenceId);
            return true;
        }

        /// <summary>
        ///   Validates that the refId and encounter date combo hasn't been included in a row on the import sheet before,
        ///   and adds the combo to the set if it is new, otherwise adds a validation error to the action plan.
        /// </summary>
        /// <param name="referenceIdEncounterDates"> Referenceids and encounters already imported on a sheet. </param>
        /// <param name="referenceId"> Referenceid and encounters combo to add. </param>
        /// <param name="sheetName"> Sheetname that the referenceid is found on. </param>
        /// <param name="actionPlan"> Validation messages for the import. </param>
        /// <returns>
        ///   <c>true</c> If the referenceid has not been imported on the sheet before.
        /// </returns>
        static bool ValidateReferenceIdEncounterDateUniqueAndAddToSet(HashSet<ReferenceIdEncounterDate> referenceIdEncounterDates,
                                                                      string referenceId, DateTime encounterDate, 
                                                                      string sheetName, ImportActionPlan actionPlan)
        {
            // The key's equality ignores the case of the reference id, matching the fixed-interval
            // rule.
            var referenceIdEncounterDate = new ReferenceIdEncounterDate(referenceId, encounterDate);
            if (referenceIdEncounterDates.Contains(referenceIdEncounterDate))
            {
                // A subject can be mapped to only one encounter per encounter date for a non fixed interval.
                actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleNonFixedEncounters", 
                    referenceId, encounterDate.ToShortDateString(), sheetName));
                return false;
            }
            referenceIdEncounterDates.Add(referenceIdEncounterDate);
            return true;
        }

        /// <summary>
        /// Simple struct for holding a referenceId and encounter date for uniqueness checking.
        /// </summary>
        struct ReferenceIdEncounterDate : IEquatable<ReferenceIdEncounterDate>
        {
            /// <summary>
            /// Creates a new ReferenceIdEncounterDate instance.
            /// </summary>
            /// <param name="referenceId">Referenceid for an encounter.</param>
            /// <param name="encounterDate">Encounter date for the encounter.</param>
            public ReferenceIdEncounterDate(string referenceId, DateTime encounterDate)
            {
                _referenceId = referenceId;
                _encounterDate = encounterDate;
            }

            /// <summary>
            /// Indicates whether this instance is equal to the given object.
            /// </summary>
            /// <param name="obj">A ReferenceIdEncounterDate instance to test.</param>
            /// <returns>true if the the instances have the same value, otherwise false.</returns>
            public override bool Equals(object obj)
            {
                return Equals((ReferenceIdEncounterDate)obj);
            }

            /// <summary>
            /// Indicates whether the current instance is equal to another instance with the same value.
            /// </summary>
            /// <param name="other">Another ReferenceIdEncounterDate instance to test.</param>
            /// <returns>true if the the instances have the same value, otherwise false.</returns>
            public bool Equals(ReferenceIdEncounterDate other)
            {
                // Both this and GetHashCode upper-case the reference id, so "ab1" and "AB1" on the
                // same date count as one key and the second row is rejected as a duplicate. The
                // date is compared exactly, including any time part.
                return _referenceId.ToUpper() == other._referenceId.ToUpper() && _encounterDate == other._encounterDate;
            }

            /// <summary>
            /// Returns the hash code for this ReferenceIdEncounterDate instance.
            /// </summary>
            /// <returns>A 32-bit signed integer hash code.</returns>
            public override int GetHashCode()
            {
                // unchecked lets the multiply-add wrap instead of throwing on overflow. For
                // example, 37 * 17 = 629; add the hash of the upper-cased id, multiply that sum by
                // 37 and add the date's hash.
                unchecked
                {
                    int hashCode = 17;
                    hashCode = (37 * hashCode) + _referenceId.ToUpper().GetHashCode();
                    hashCode = (37 * hashCode) + _encounterDate.GetHashCode();
                    return hashCode;
                }
            }
            readonly string _referenceId;  // Subject's referenceid.
            readonly DateTime _encounterDate;  // The encounter's encounter date.
        }

        /// <summary>
        ///   Data to import.
        /// </summary>
        readonly DataSet _data;
        /// <summary>
        ///   Mapping info for import.
        /// </summary>
        readonly SubjectDataImportMappings _importMappings;
        /// <summary>
        ///   Options for importing data.
        /// </summary>
        readonly SubjectDataImportOptions _options;
        /// <summary>
        /// The project we are importing into.
        /// </summary>
        readonly int _projectId;
    }
}
