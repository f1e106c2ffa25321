using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.ImportExport.Validation;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
   /// <summary>
   /// Validates the encounter sheets of an import DataSet row by row, recording problems on the
   /// ImportActionPlan instead of throwing.
   /// </summary>
   public sealed class EncounterImportValidator
   {
	   private readonly DataSet _data;
	   private readonly SubjectDataImportMappings _importMappings;
	   private readonly SubjectDataImportOptions _options;
	   private readonly int _projectId;

      public EncounterImportValidator(DataSet data, SubjectDataImportMappings importMappings, int projectId, SubjectDataImportOptions options)
	   {
		   _data = data;
		   _importMappings = importMappings;
		   _options = options;
		   _projectId = projectId;
	   }

      /// <summary>
      /// Validation always runs over every encounter sheet; the detailed pass runs only when
      /// requested and when that first pass recorded no errors at all, including errors already on
      /// the plan.
      /// </summary>
      internal void ValidateData(EncounterImporter importer, ImportActionPlan actionPlan)
      {
         foreach (DataTable table in _data.Tables)
         {
            string sheetName = table.TableName;

            if (SubjectDataImportMappings.IsEncounterSheet(sheetName))
               ValidateOneSheetsData(sheetName, actionPlan);
         }

         // ---- Do additional detailed validation.
         if (_options.PerformDetailedValidation && actionPlan.Errors.Count == 0)
            CaptureDetailedStatistics(importer, actionPlan);
      }

      /// <summary>
      /// Returns false and records a MissingData error when the row cannot be placed on an
      /// interval. A missing date is accepted only when AllowSubjectsToExist is set and the
      /// interval is fixed or a sequence number is present.
      /// </summary>
      internal static bool DoesRowHaveEncounterDateOrSequenceNumber(DataRow subjectRow, bool allowSubjectsToExist,
	      bool isFixed, string sheetName, ImportActionPlan actionPlan)
      {
         // ----
         // Verify the encounter date is not null. It is required for encounter types other than screening,
         // first screening, and fixed intervals. 
         // ----

         if (IsEncounterDateNull(subjectRow))
         {
            // Without AllowSubjectsToExist the encounter date is mandatory whatever the interval
            // type.
            if (allowSubjectsToExist)
            {
               // ----
               // Screening, First-Screening and Fixed Intervals can have a null encounter date. 
               // If the encounter date is null, the encounter sequence number determines whether it is
               // a screening/firstscreening/fixed interval encounter or not. A null encounter sequence number
               // means it is screening/firstscreening/fixed interval encounter. A non-null encounter sequence
               // number means it is an encounter for a different interval type.
               // ----

               if (!isFixed)
               {
                  if (IsEncounterSequenceNull(subjectRow))
                  {
                     // ----
                     // Encounter date, and encounter sequence cannot all be null. 
                     // ----

                     string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                     string requiredColumns = SubjectImportSystemColumn.EncounterDate.FullName + " or " +
                                              SubjectImportSystemColumn.EncounterSequence.FullName;

                     actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, requiredColumns, referenceId));
                     return false;
                  }
               }
            }
            else
            {
               string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
               actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", sheetName, SubjectImportSystemColumn.EncounterDate.FullName, referenceId));
               return false;
            }
         }

         // Being true does not mean the date is present: with AllowSubjectsToExist a fixed
         // interval, or a row with a sequence number, passes with a null date.
         return true; /* true means that the subject row has an encounter date , or no encounter date and it's screening/fixed interval which allows */
      }

	   /// <summary>
	   /// The importer is run with false as its first argument to gather added and changed counts
	   /// per sheet.
	   /// </summary>
	   private void CaptureDetailedStatistics(EncounterImporter importer, ImportActionPlan actionPlan)
      {
         // ---- Load each encounter sheet again to capture statistics.

         foreach (DataTable table in _data.Tables)
         {
            string sheetName = table.TableName;

            if (SubjectDataImportMappings.IsEncounterSheet(sheetName))
               importer.LoadEncounterData(false, sheetName, actionPlan);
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
	   /// Raises an error only when the database already holds two or more encounters for this
	   /// interval on that date. A single existing match passes, and rows that repeat each other
	   /// within the sheet are caught by the in-sheet set check.
	   /// </summary>
	   private bool ValidateNoMoreThanOneEncounterWithSameDateInDatabase(string referenceId, int intervalId,
		   DateTime encounterDate, string sheetName, ImportActionPlan actionPlan)
	   {
		   // ---- Find the encounter with the same date. 
		   int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);
		   // If the reference id is not in the database the subject id is int.MinValue, and the
		   // query is still made with it.
		   List<EncounterDataSet.EncounterRow> encounters = EncounterManager.SelectListData(_projectId, subjectId, true); /* one sql call */

		   int count = encounters.Count(e => e.IntervalId == intervalId && e.EncounterDate == encounterDate);

		   // ---- If there are two or more encounters with that date, raise an error.
		   if (count > 1)
		   {
			   actionPlan.AddError(new ValidationMessage("SubjectImport.DuplicateNonFixedEncounter",
				   referenceId, encounterDate.ToShortDateString(), sheetName));
			   return false;
		   }

		   return true;
	   }

      private bool ValidateSubjectEnrolledIfFollowupInScreeningProject(string referenceId, string sheetName,
	      bool isFollowUpInterval, ImportActionPlan actionPlan)
      {
         // Only follow-up intervals in projects that screen subjects are restricted; everything
         // else passes.
         if (!isFollowUpInterval || !_importMappings.ProjectValue.AreSubjectsScreened)
            return true;

		 // ---- If a screening project, the subject must already be enrolled.
		 if (actionPlan.Cache.IsSubjectEnrolled(referenceId))
			 return true;

         actionPlan.AddError(new ValidationMessage("SubjectImport.FollowUpForNonEnrolled", referenceId, sheetName));
         return false;
      }

	   private bool ValidateEnrollmentStatusIfScreeningInterval(string referenceId, string sheetName,
		   int intervalId, bool isFollowUpInterval, ImportActionPlan actionPlan)
	   {
		   // Follow-up rows skip this check and are handled by
		   // ValidateSubjectEnrolledIfFollowupInScreeningProject.
		   if (isFollowUpInterval)
			   return true;

		   // ---- Get the enrollment status for this reference Id. 
		   EnrollmentStatus status = actionPlan.Cache.GetEnrollmentStatus(referenceId);

		   if (status == EnrollmentStatus.Deleted)
		   {
			   actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidSubjectStatus",
				   sheetName, referenceId, status.ToString()));
			   return false;
		   }

		   // ---- Subject is not yet in the project.
		   if (status == EnrollmentStatus.Unknown)
		   {
			   IntervalDataSet.IntervalRow importInterval = _importMappings.GetInterval(sheetName);

			   // A subject new to the project may only start on the first-screening interval among
			   // fixed intervals. Non-fixed intervals pass here.
			   if (importInterval.IsIntervalFixed && !importInterval.IsFirstScreeningInterval)
			   {
				   actionPlan.AddError(new ValidationMessage("SubjectImport.FirstScreeningIntervalMustBeFirst",
					   sheetName, referenceId));
				   return false;
			   }

			   return true;
		   }

		   // ---- Subject is in screening.
		   if (status == EnrollmentStatus.Screening)
		   {
			   IntervalDataSet.IntervalRow importInterval = _importMappings.GetInterval(sheetName);

			   // ---- Check if we're importing a non-first-screening-encounter. This is only allowed
			   //      if some other encounter in the project is a FirstScreeningintervalencounter for this subject.

			   if (importInterval.IsIntervalFixed && !importInterval.IsFirstScreeningInterval)
			   {
				   int subjectId = actionPlan.Cache.GetSubjectFromReferenceId(referenceId).SubjectId;

				   bool hasExistingFirstScreeningEncounter = EncounterManager.DoesSubjectHaveFirstScreeningEncounter(
					   _importMappings.ProjectValue.ProjectId, subjectId);

				   if (!hasExistingFirstScreeningEncounter)
				   {
					   actionPlan.AddError(new ValidationMessage("SubjectImport.FirstScreeningIntervalMustBeFirst",
						   sheetName, referenceId));
					   return false;
				   }
			   }
			   return true;
		   }

		   // ---- Any other status requires an existing encounter for this interval.
		   int subjectIdSlow = actionPlan.Cache.GetSubjectFromReferenceId(referenceId).SubjectId;
		   bool hasScreeningEncounter = EncounterManager.DoesSubjectHaveEncounterForInterval(_importMappings.ProjectValue.ProjectId,
			   subjectIdSlow, intervalId);

		   if (!hasScreeningEncounter)
		   {
			   actionPlan.AddError(new ValidationMessage("SubjectImport.BadEnrollmentStatusToCreateScreeningEncounter",
				   referenceId, sheetName, status.ToString()));
			   return false;
		   }

		   return true;
	   }

      /// <summary>
      /// Intervals whose sheet has no mapping come back as int.MinValue and are skipped silently.
      /// For each row, checks stop at the first failure, so a row reports at most one error from
      /// the structural checks before the variable checks.
      /// </summary>
      private void ValidateOneSheetsData(string sheetName, ImportActionPlan actionPlan)
      {
         DataTable table = _data.Tables[sheetName];
         int intervalId = _importMappings.GetIntervalId(sheetName);

         if (intervalId == int.MinValue)
            return;

         bool isFixedInterval = _importMappings.IsFixedInterval(intervalId);
         bool isFollowUpInterval = _importMappings.GetIntervalUsageType(intervalId) == IntervalUsageType.FollowUp;
         // Only one of the two sets exists per sheet. Fixed intervals are unique by reference id
         // alone, ignoring case; other intervals are unique by reference id plus sequence or date.
         HashSet<string> referenceIds = isFixedInterval ? new HashSet<string>(StringComparer.OrdinalIgnoreCase) : null;
         HashSet<ReferenceIdEncounterKey> referenceIdEncounterDates = isFixedInterval ? null : new HashSet<ReferenceIdEncounterKey>();

         foreach (DataRow row in table.Rows)
         {
            if (!SubjectImportUtils.DoesRowHaveReferenceId(row, sheetName, actionPlan))
               continue;

            // ---- Verify we have an encounter date or sequence number. 
            if(!DoesRowHaveEncounterDateOrSequenceNumber(row, _options.AllowSubjectsToExist, isFixedInterval, sheetName, actionPlan))
               continue;
           

            // Pull some values out to make the subsequent code more readable.
            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, row); /* fake - always getting referenceID that is not null*/
            DateTime? encounterDate = EncounterImporter.GetEncounterDate(row, sheetName, actionPlan); /* null maybe for allowsubjectstoexist*/
            int? encounterSequence = EncounterImporter.GetEncounterSequence(row, sheetName, actionPlan); /*null maybe for allowsubject to exist*/

            // This check must come before the follow-up and project-membership checks, because it
            // is what rejects deleted subjects and out-of-order screening encounters.
            if(!ValidateEnrollmentStatusIfScreeningInterval(referenceId, sheetName, intervalId, isFollowUpInterval, actionPlan))
               continue;

            // ---- Validate there are not any subjects who do not exist and are not in the project. 
            // And validates if follow up encounter in screening project (error if subject is not enrolled)
            if (!ValidateSubjectEnrolledIfFollowupInScreeningProject(referenceId, sheetName, isFollowUpInterval, actionPlan))
               continue;

            // A subject unknown to the project is accepted only when it also appears on the
            // subject sheet of this import.
            if (!actionPlan.Cache.IsSubjectInProject(referenceId)) /* screening encounter and subject does not exist : this entered once per one subject during screening*/
            {
               if (!actionPlan.Cache.VerifyNewSubjectIsOnSubjectSheet(referenceId, sheetName, actionPlan))
                  continue;
            }
            else /*else subject exist, its not screening or firstscreening */
            {
               // ---- Validate multiple encounters are not being added with the same encounter date.
               if (!isFixedInterval && !encounterSequence.HasValue && encounterDate.HasValue) 
               {
                  if (!ValidateNoMoreThanOneEncounterWithSameDateInDatabase(referenceId, intervalId, encounterDate.Value, sheetName, actionPlan))
                     continue;
               }
            }

			// encounter date is given but could not be read and we don't have specific errors to see but post validation will catch it 
            if(encounterDate == null && !IsEncounterDateNull(row))
               continue;

            // ---- Check there are no multiple records with the same subject and interval in the same worksheet.
            if (isFixedInterval)
            {
               if (!ValidateReferenceIdUniqueAndAddToSet(referenceIds, referenceId, sheetName, actionPlan))
                  continue;
            }
            else
            {
               if (!ValidateReferenceIdEncounterDateUniqueAndAddToSet(referenceIdEncounterDates, referenceId, encounterSequence,
                  encounterDate, sheetName, actionPlan))
               {
                  continue;
               }
            }

            // ---- Validate there are not any variable groups on this 
            // row that the current import user does not have the permission to administer.
            bool treatBlankAsNotNull = !_options.TreatBlankAsDelete;
            // When blanks do not mean delete, blank cells are treated as values for the permission
            // and value checks.
            SubjectImportUtils.ValidateVariableValues(row, referenceId, sheetName, treatBlankAsNotNull, _importMappings, actionPlan);
         }
      }

	   private static bool ValidateReferenceIdUniqueAndAddToSet(HashSet<string> referenceIds, string referenceId,
		   string sheetName, ImportActionPlan actionPlan)
	   {
		   // ---- For fixed interval types, there is only one row per subject allowed.
		   if (referenceIds.Contains(referenceId))
		   {
			   actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleRecordsForSubject", referenceId, sheetName));
			   return false;
		   }

		   referenceIds.Add(referenceId);

		   return true;
	   }

      /// <summary>
      /// Adds the key and returns true if it is new; a repeat records MultipleNonFixedEncounters
      /// and returns false.
      /// </summary>
      private static bool ValidateReferenceIdEncounterDateUniqueAndAddToSet(HashSet<ReferenceIdEncounterKey> referenceIdEncounterDates,
	      string referenceId, int? encounterSequence, DateTime? encounterDate, string sheetName, ImportActionPlan actionPlan)
      {
         ReferenceIdEncounterKey pair = new ReferenceIdEncounterKey(referenceId, encounterSequence, encounterDate);

         if (referenceIdEncounterDates.Contains(pair))
         {
            string encounterDateString = !encounterDate.HasValue ? "" : encounterDate.Value.ToShortDateString();
            actionPlan.AddError(new ValidationMessage("SubjectImport.MultipleNonFixedEncounters", referenceId, encounterSequence, encounterDateString, sheetName));
            return false;
         }

         referenceIdEncounterDates.Add(pair);
         return true;
      }

	   /// <summary>
	   /// Key for detecting repeated non-fixed encounters in one sheet. The reference id is
	   /// compared ignoring case. The date counts only when there is no sequence number. For
	   /// example, (A1, seq 2, 3 Jan) and (a1, seq 2, 5 Jan) are treated as equal.
	   /// </summary>
	   private struct ReferenceIdEncounterKey : IEquatable<ReferenceIdEncounterKey>
	   {
		   private readonly string _referenceId;
		   private readonly int? _sequence;
		   private readonly DateTime? _encounterDate;

		   public ReferenceIdEncounterKey(string referenceId, int? sequence, DateTime? encounterDate)
		   {
			   _referenceId = referenceId;
			   _sequence = sequence;
			   // When a sequence number is present the date is dropped, so rows with the same
			   // sequence number count as duplicates even if their dates differ.
			   _encounterDate = sequence == null ? encounterDate : null;
		   }

		   public override bool Equals(Object obj)
		   {
			   // The cast throws when obj is not a ReferenceIdEncounterKey.
			   return Equals((ReferenceIdEncounterKey)obj);
		   }

		   public override int GetHashCode()
		   {
			   int result = 17;

			   // Upper-casing here keeps the hash consistent with the case-insensitive Equals.
			   result = (37 * result) + _referenceId.ToUpper().GetHashCode();
			   result = (37 * result) + (_sequence ?? 0);
			   result = (37 * result) + (_encounterDate == null ? 0 : _encounterDate.GetHashCode());

			   return result;
		   }

		   public bool Equals(ReferenceIdEncounterKey other)
		   {
			   return _referenceId.ToUpper() == (other._referenceId.ToUpper()) &&
				   (_sequence == other._sequence) &&
					  (_encounterDate == other._encounterDate);
		   }
	   }
   }
}
