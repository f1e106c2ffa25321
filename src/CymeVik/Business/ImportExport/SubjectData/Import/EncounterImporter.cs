/*
 * Imports encounter rows from the tables of a DataSet into a project. Each table that is an
 * encounter sheet is read row by row. A row passes three checks (reference id, required values,
 * subject allowed) and is then matched to an existing encounter by interval, subject, date and
 * sequence, or becomes a new encounter. Mapped column values are added, custom-entity encounters
 * are linked to an intersected encounter and validated, and the encounter is saved only when
 * persisting and the action plan holds no errors. Ids of newly saved encounters are kept so
 * RollbackImport can delete them, and most row problems become ImportActionPlan errors instead of
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Encounters;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using static CymeVik.Business.ImportExport.SubjectData.Import.EncounterImportValidator;
using DataEntryEncounter = CymeVik.Business.Encounters.DataEntryEncounter;
using EncounterManager = CymeVik.Business.IntervalsNS.EncounterManager;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    using DataSet = System.Data.DataSet;
    /// <summary>
    /// Holds the settings for one import and the list of encounters it created. The list is state
    /// shared between Import, which fills it, Reset, which clears it, and RollbackImport, which
    /// reads it.
    /// </summary>
    public sealed class EncounterImporter
    {
        /// <summary>
        /// Filled only after Save succeeds for an encounter that had no match, so encounters that
        /// were modified or failed to save never appear here.
        /// </summary>
        public IList<ReferenceIdEncounterId> ReferenceIdEncounterIdsAdded { get; } =
            new List<ReferenceIdEncounterId>();
        /// <summary>
        /// Passed to encounter Save and to AddChangeReason for variables whose result says a change
        /// reason is required.
        /// </summary>
        private readonly string _changeReason;
        private readonly int _customerId;
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly int _projectId;
        /// <summary>
        /// Read for AllowSubjectsToExist during row checks and for TreatBlankAsDelete when deciding
        /// how blank cells are handled.
        /// </summary>
        private readonly SubjectDataImportOptions _options;
        private readonly int _userId;

        /// <summary>
        /// Stores every argument as given, with no checks. The testing constructor below takes
        /// customerId, projectId and userId in a different order and forwards them by position into
        /// this one.
        /// </summary>
        internal EncounterImporter(
            int userId,
            int customerId,
            int projectId,
            SubjectDataImportMappings importMappings,
            DataSet data,
            string changeReason,
            SubjectDataImportOptions options)
        {
            _changeReason = changeReason;
            _customerId = customerId;
            _data = data;
            _importMappings = importMappings;
            _projectId = projectId;
            _options = options;
            _userId = userId;
        }

        //Used in testing
        internal EncounterImporter(
            int customerId,
            int projectId,
            int userId,
            SubjectDataImportMappings importMappings,
            DataSet data,
            string changeReason) : this(
            userId,
            customerId,
            projectId,
            importMappings,
            data,
            changeReason,
            new SubjectDataImportOptions(
                addMedicationsToProject: false,
                includeDuplicateSubjectMedications: false,
                performDetailedValidation: false,
                sendWelcomeEmail: true,
                treatBlankAsDelete: false,
                allowSubjectsToExist: true))
        {
        }

        /// <summary>
        /// Call this if the import has errors but no encounter data failure.
        /// In this case, rolling back the import will not fail, and encounters
        /// added to the subjects existing before the import will be deleted
        /// </summary>
        internal void RollbackImport(ImportActionPlan actionPlan)
        {
            // Each recorded pair is resolved back to a subject through the plan's cache, so the
            // same action plan used for the import must be passed in.
            foreach (ReferenceIdEncounterId data in ReferenceIdEncounterIdsAdded)
            {
                var subject = actionPlan.Cache.GetSubjectFromReferenceId(data.ReferenceId);
                EncounterManager.Delete(
                    _customerId,
                    _userId,
                    subject,
                    _projectId,
                    data.EncounterId,
                    null,
                    false);
            }
        }

        /// <summary>
        /// Builds a validator over the same data, mappings and options, and hands it this importer
        /// together with the plan, so validation results land in the same plan that Import uses.
        /// </summary>
        internal void ValidateData(ImportActionPlan actionPlan)
        {
            // perform data-loss and data-warning validations and add validation messages
            var validator = new EncounterImportValidator(
               _data,
               _importMappings,
               _options);

            validator.ValidateData(
                this,
                actionPlan);
        }

        internal void Import(ImportActionPlan actionPlan)
        {
            // Clearing first keeps ids from an earlier Import call on this instance out of a later
            // rollback.
            Reset();

            foreach (DataTable table in _data.Tables)
            {
                var sheetName = table.TableName;

                // Tables whose names are not encounter sheets are skipped entirely, with no error.
                if (SubjectDataImportMappings.IsEncounterSheet(sheetName))
                {
                    // Passing true means encounters are saved when the plan has no errors.
                    LoadEncounterData(true, sheetName, actionPlan);
                }
            }
        }

        internal void Reset()
        {
            ReferenceIdEncounterIdsAdded.Clear();
        }

        /// <summary>
        /// Returns null both for a blank cell and for text that fails to parse; only the second
        /// case adds an InvalidFormat error naming the sheet, column, reference id and raw text.
        /// For example, "abc" gives null plus one error, while an empty cell gives null and nothing
        /// else.
        /// </summary>
        internal static DateTime? GetEncounterDate(
            DataRow subjectRow,
            string sheetName,
            ImportActionPlan actionPlan)
        {
            var encounterDateStr = SubjectImportUtils.GetValueFromColumn(
                SubjectImportSystemColumn.EncounterDate,
                subjectRow);

            if (string.IsNullOrEmpty(encounterDateStr))
                return null;

            try
            {
                // DateTime.Parse uses the current culture, so the accepted text format follows the
                // culture the import runs under.
                return DateTime.Parse(
                    encounterDateStr);
            }
            catch
            {
                var referenceId = SubjectImportUtils.GetValueFromColumn(
                    SubjectImportSystemColumn.ReferenceId,
                    subjectRow);

                actionPlan.AddError(
                    new ValidationMessage(
                        "SubjectImport.InvalidFormat",
                        sheetName,
                        SubjectImportSystemColumn.EncounterDate.FullName,
                        referenceId,
                        encounterDateStr));

                return null;
            }
        }

        /// <summary>
        /// Works like GetEncounterDate. "3" gives 3, "3.5" or "x" gives null plus an InvalidFormat
        /// error, and a blank cell gives null with no error. int.Parse also throws on values
        /// outside the int range, which are caught the same way.
        /// </summary>
        internal static int? GetEncounterSequence(
            DataRow subjectRow,
            string sheetName,
            ImportActionPlan actionPlan)
        {
            var encounterSequenceStr = SubjectImportUtils.GetValueFromColumn(
                SubjectImportSystemColumn.EncounterSequence,
                subjectRow);

            if (string.IsNullOrEmpty(encounterSequenceStr))
                return null;

            try
            {
                return int.Parse(
                    encounterSequenceStr);
            }
            catch
            {
                var referenceId = SubjectImportUtils.GetValueFromColumn(
                    SubjectImportSystemColumn.ReferenceId,
                    subjectRow);

                actionPlan.AddError(
                    new ValidationMessage(
                        "SubjectImport.InvalidFormat",
                        sheetName,
                        SubjectImportSystemColumn.EncounterSequence.FullName,
                        referenceId,
                        encounterSequenceStr));

                return null;
            }
        }

        /// <summary>
        /// Rows pass three filters in order: reference id present, required encounter values
        /// present, subject allowed in the project. Only rows passing all three reach
        /// InsertEncounterAndLoadVariableValues. persistData is forwarded unchanged and decides
        /// whether Save is called.
        /// </summary>
        internal void LoadEncounterData(
            bool persistData,
            string sheetName,
            ImportActionPlan actionPlan)
        {
            var dataTable = _data.Tables[sheetName];
            var intervalId = _importMappings.GetIntervalId(
                sheetName);

            // This shouldn't happen because the import's first
            // pass verifies that all the encounter sheet is mapped
            if (intervalId == int.MinValue)
            {
                // int.MinValue marks a sheet with no interval mapping; the whole sheet is skipped
                // here without adding an error.
                return;
            }

            // Read once before the loop because every row is checked against the same option.
            var allowSubjectsToExist
                = _options.AllowSubjectsToExist;

            foreach (DataRow subjectRow in dataTable.Rows)
            {
                if (!SubjectImportUtils.DoesRowHaveReferenceId(
                    subjectRow,
                    sheetName,
                    actionPlan))
                {
                    continue;
                }

                // Interval type and interval list depend only on the sheet, so each row gets the
                // same values.
                var intervalType = _importMappings.GetIntervalType(
                    intervalId);

                var intervals = _importMappings.Intervals;

                if (!HasRequiredEncounterRelatedValues(
                    subjectRow,
                    allowSubjectsToExist,
                    intervalType,
                    sheetName,
                    intervals,
                    actionPlan))
                {
                    continue;
                }

                var referenceId = SubjectImportUtils.GetValueFromColumn(
                    SubjectImportSystemColumn.ReferenceId,
                    subjectRow);

                // Depends on the plan's cache already knowing which subjects are in the project
                // and which reference ids appear on the subject sheet.
                if (!EnsureSubjectCanHaveEncounterData(
                    sheetName,
                    referenceId,
                    actionPlan))
                {
                    continue;
                }

                // The subject id comes from the cache, so subjects that only appear on the subject
                // sheet must have been added to the cache by the time this runs.
                var subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(
                    referenceId);

                InsertEncounterAndLoadVariableValues(
                    persistData,
                    intervalId,
                    subjectId,
                    sheetName,
                    intervalType,
                    subjectRow,
                    actionPlan);
            }
        }

        /// <summary>
        /// Returns false if encounter shouldn't be added/modified because the
        /// subject exists in a different project or isn't in CymeVik at all.
        /// Could have happened because AllowSubjectsToExist is true.
        /// </summary>
        private static bool EnsureSubjectCanHaveEncounterData(
            string sheetName,
            string referenceId,
            ImportActionPlan actionPlan)
        {
            // A subject qualifies when it already belongs to the project or is listed on the
            // subject sheet of this import. Otherwise a SubjectMustBeInProject error is added and
            // the row is skipped.
            var cache = actionPlan.Cache;

            if (cache.IsSubjectInProject(referenceId)
                || cache.ReferenceIdsOnSubjectSheet.Contains(referenceId))
            {
                return true;
            }

            actionPlan.AddError(
                new ValidationMessage(
                   "SubjectImport.SubjectMustBeInProject",
                   referenceId,
                   sheetName));

            return false;
        }

        private void InsertEncounterAndLoadVariableValues(
            bool persistData,
            int intervalId,
            int subjectId,
            string sheetName,
            IntervalType intervalType,
            DataRow subjectRow,
            ImportActionPlan actionPlan)
        {
            // Custom-entity sheets never read the date column, so their date is always null here.
            var encounterDate = intervalType == IntervalType.CustomEntity
                ? default(DateTime?)
                : GetEncounterDate(
                    subjectRow,
                    sheetName,
                    actionPlan);

            var encounterSequence = GetEncounterSequence(
                subjectRow,
                sheetName,
                actionPlan);

            var referenceId = SubjectImportUtils.GetValueFromColumn(
                SubjectImportSystemColumn.ReferenceId,
                subjectRow);

            var encounterService = ServiceLocator<IEncounterServices>.Instance;
            var variableImportStats = actionPlan.GetVariableImportStatistics(
                sheetName);

            // A null result means no encounter matched, and the row creates a new encounter
            // instead of modifying one.
            var encounterId = EncounterManager.FindMatchingEncounterId(
                intervalId,
                subjectId,
                encounterDate,
                encounterSequence);

            DataEntryEncounter dataEntryEncounter;

            if (encounterId == null)
            {
                // A new non-custom encounter needs a date. For example, sequence 2 with a blank
                // date and no match adds an error and the row is dropped before any values are
                // read.
                if (encounterDate == null && intervalType != IntervalType.CustomEntity)
                {
                    actionPlan.AddError(
                        new ValidationMessage(
                            "SubjectImport.SubjectImportNoMatchOnSequenceAndNoEncounterDate",
                            sheetName,
                            referenceId,
                            encounterSequence));

                    return;
                }

                // Only custom-entity rows can reach here with a null date, and they get
                // DateTime.MinValue so that EncounterDate.Value can be read.
                encounterDate ??= DateTime.MinValue;

                // In UI, there isn't typically a way to insert a 
                // new encounter using the data entry section.
                // Subjects are added to the project with encounters
                // and the encounter record is already there.
                dataEntryEncounter = new DataEntryEncounter
                {
                    ProjectId = _projectId,
                    SubjectId = subjectId,
                    IntervalId = intervalId,
                    EncounterDate = encounterDate.Value,
                    VariableValues = new List<DataEntryVariableValue>()
                };

                // New encounters get one unsigned status per interval variable group, which
                // existing encounters already have from the service.
                AddEncounterVariableGroups(
                    intervalId,
                    dataEntryEncounter);

                actionPlan.AddToEncountersAdded(
                    sheetName,
                    referenceId);

                // A new encounter counts once as Added in this sheet's statistics, separately from
                // the per-value counts updated later.
                variableImportStats.Added++;
            }
            else
            {
                //! Encounter will not have any values
                dataEntryEncounter = encounterService.GetEncounter(
                    viewerUserId: default,
                    customerId: _customerId,
                    projectId: _projectId,
                    subjectId: subjectId,
                    encounterId: encounterId.Value,
                    customEntityRevisionId: default,
                    callerIsSubject: false);

                // Set to Unknown on every matched encounter before values are added.
                dataEntryEncounter.EnrollmentStatus = EnrollmentStatus.Unknown;

                actionPlan.AddToEncountersModified(
                    sheetName,
                    referenceId);

                // If no encounter date then don't overwrite existing date
                if (encounterDate != null
                    && dataEntryEncounter.EncounterDate != encounterDate.Value)
                {
                    dataEntryEncounter.EncounterDate = encounterDate.Value;

                    // Updated is incremented only when a supplied date differs from the stored
                    // one. A blank date leaves the stored date and the count unchanged.
                    variableImportStats.Updated++;
                }
            }

            // Runs for both new and matched encounters, filling VariableValues that the
            // custom-entity step later searches for the open date.
            AddEncounterVariableValues(
                subjectRow,
                sheetName,
                dataEntryEncounter,
                actionPlan);

            // For custom-entity sheets the helper returns true when it recorded an error; the row
            // then stops here and is not saved.
            if (intervalType == IntervalType.CustomEntity
                && PopulateCreatedOnEncounterAndValidateCustomEntity(
                    intervalId,
                    subjectId,
                    sheetName,
                    subjectRow,
                    actionPlan,
                    referenceId,
                    dataEntryEncounter,
                    encounterDate,
                    encounterSequence))
            {
                return;
            }

            // The check uses the plan's total error count, so one error from any earlier row or
            // sheet stops Save for this row and every later one.
            if (persistData && actionPlan.Errors.Count == 0)
            {
                // TEST: EmptyValueMayDeleteVariableValueOrFail, others probably
                var errors = encounterService.Save(
                    lastUpdateUserId: _userId,
                    updateBySubject: false,
                    customerId: _customerId,
                    encounter: dataEntryEncounter,
                    allowIncomplete: true,
                    variableGroupIdToValidate: null,
                    changeReason: _changeReason,
                    isForDoubleDataEntry: false);

                // TEST: SomeRowsMayFailButOthersSucceed
                if (errors.Any())
                {
                    // Each save error becomes a validation message tied to this row's reference id
                    // and sheet. The early return keeps a failed encounter out of
                    // ReferenceIdEncounterIdsAdded.
                    foreach (var err in errors)
                    {
                        var validationMessage = err.ToSubjectImportValidationMessage(
                            referenceId,
                            sheetName);

                        actionPlan.AddError(
                            validationMessage);
                    }

                    return;
                }

                // It's added, not modified
                if (encounterId == null)
                {
                    // Reads EncounterId from the saved object, so it records the id assigned
                    // during Save for the new encounter.
                    ReferenceIdEncounterIdsAdded.Add(
                        new(referenceId, dataEntryEncounter.EncounterId));
                }
            }
        }

        /// <summary>
        /// Replaces any existing VariableGroupStatuses with one entry per variable group of the
        /// interval, each marked as an unsigned Interval group for the encounter's project and
        /// subject.
        /// </summary>
        private static void AddEncounterVariableGroups(
            int intervalId,
            DataEntryEncounter encounter)
        {
            var intervalVariableGroups
                = ServiceLocator<IIntervalServices>.Instance
                    .GetIntervalVariableGroups(
                        intervalId,
                        context: null);

            encounter.VariableGroupStatuses = new List<DataEntryVariableGroupStatus>();

            foreach (var intervalVariableGroup in intervalVariableGroups)
            {
                var variableGroupStatus = new DataEntryVariableGroupStatus
                {
                    VariableGroupId = intervalVariableGroup.VariableGroupId,
                    Category = VariableGroupCategory.Interval,
                    IsSigned = false,
                    ProjectId = encounter.ProjectId,
                    SubjectId = encounter.SubjectId
                };

                encounter.VariableGroupStatuses!.Add(variableGroupStatus);
            }
        }

        /// <summary>
        /// For each data export name mapped to the sheet, the cell is trimmed and checked, then
        /// added to the encounter. Each added value also records its dependent-variable group and
        /// whether a change reason is needed. After the loop, change reasons are written onto the
        /// values and completion status is recalculated.
        /// </summary>
        private void AddEncounterVariableValues(
            DataRow subjectRow,
            string sheetName,
            DataEntryEncounter encounter,
            ImportActionPlan actionPlan)
        {
            var useElectronicSignatures
                = _importMappings.ProjectValue.UseElectronicSignatures;

            var referenceId = SubjectImportUtils.GetValueFromColumn(
                SubjectImportSystemColumn.ReferenceId,
                subjectRow);

            var variableImportStatistics = actionPlan.GetVariableImportStatistics(
                sheetName);

            var signedVariableGroupIntervalVariableIds = new List<int>();
            var changedVariableGroupsWithDependentVariable = new HashSet<int>();
            var changedVariableIdsRequiringChangeReason = new List<int>();
            var changedVariableGroupsRequiringChangeReason = new HashSet<int>();

            // Go through all columns except first set of system columns,
            // and match up a variable to a value
            foreach (var dataExportName in _importMappings.GetDataExportNames(sheetName))
            {
                // A DBNull cell turns into an empty string here, so missing cells are handled the
                // same as blank ones.
                var value = subjectRow[dataExportName].ToString()!;

                value = value.Trim();

                if (string.IsNullOrEmpty(value)
                    && !_options.TreatBlankAsDelete)
                {
                    // A blank is skipped unless TreatBlankAsDelete is set; in that case it
                    // continues down the path and is passed on as an empty value.
                    continue;
                }

                var dataEntryVariableDefinition = _importMappings.GetVariable(dataExportName);

                if (dataEntryVariableDefinition == null)
                {
                    // An unmapped export name adds an error, but the loop carries on with the
                    // remaining columns.
                    actionPlan.AddError(
                        new ValidationMessage(
                            "SubjectImport.NoVariableForDataExportName",
                            dataExportName));

                    continue;
                }

                if (dataEntryVariableDefinition.IsSystemVariable)
                {
                    continue;
                }

                // A true result means the variable sits in a signed group and is left unchanged.
                // Ids of such variables are gathered in signedVariableGroupIntervalVariableIds
                // across this row's columns.
                if (SubjectImportUtils.CheckIfVariablePartOfSignedVariableGroup(
                    referenceId,
                    encounter,
                    dataEntryVariableDefinition,
                    value,
                    useElectronicSignatures,
                    _options.TreatBlankAsDelete,
                    signedVariableGroupIntervalVariableIds,
                    sheetName,
                    actionPlan))
                {
                    continue;
                }

                // When blanks mean delete this is false, so a value is not added when it equals
                // the default.
                var alwaysAddEvenIfDefault = !_options.TreatBlankAsDelete;

                var result = SubjectImportUtils.AddNewVariableValue(
                    encounter,
                    referenceId,
                    sheetName,
                    dataEntryVariableDefinition,
                    value,
                    alwaysAddEvenIfDefault,
                    actionPlan);

                if (result.DidValueChange
                    && _importMappings.IsDependentVariable(
                        encounter.IntervalId,
                        dataEntryVariableDefinition.VariableGroupId,
                        dataEntryVariableDefinition.VariableId))
                {
                    // Only groups where a value really changed and the variable is a dependent one
                    // in this interval are collected.
                    changedVariableGroupsWithDependentVariable.Add(
                        dataEntryVariableDefinition.VariableGroupId);
                }

                if (result.RequiresChangeReason)
                {
                    changedVariableIdsRequiringChangeReason.Add(
                        dataEntryVariableDefinition.VariableId);
                }

                // Every variable that gets this far adds its group, whether or not
                // RequiresChangeReason was set. The set then feeds the completion status
                // calculation below.
                changedVariableGroupsRequiringChangeReason.Add(
                    dataEntryVariableDefinition.VariableGroupId);

                SubjectImportUtils.UpdateStatisticFromResult(
                    variableImportStatistics,
                    result);
            }

            SubjectImportUtils.AddChangeReason(
                encounter.VariableValues!,
                changedVariableIdsRequiringChangeReason,
                _changeReason,
                _importMappings);

            if (SubjectImportUtils.CalculateVariableGroupDataCompletionStatus(
                encounter,
                changedVariableGroupsRequiringChangeReason,
                changedVariableGroupsWithDependentVariable,
                _importMappings))
            {
                // A true result puts the row into the plan's list of encounters whose subjects
                // have variable groups of unknown status.
                actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups(
                    sheetName,
                    referenceId);
            }
        }

        /// <summary>
        /// Returns true when the row must stop because an error was recorded, and false when saving
        /// may go ahead. It links the encounter to the intersected encounter named on the row,
        /// copies the open date value into OpenEffectiveDate, and runs the custom-entity adjustment
        /// and checks.
        /// </summary>
        private bool PopulateCreatedOnEncounterAndValidateCustomEntity(
            int intervalId,
            int subjectId,
            string sheetName,
            DataRow subjectRow,
            ImportActionPlan actionPlan,
            string referenceId,
            DataEntryEncounter encounter,
            DateTime? encounterDate,
            int? encounterSequence)
        {
            var intersectedName = SubjectImportUtils.GetValueFromColumn(
                SubjectImportSystemColumn.IntersectedEncounterName,
                subjectRow);

            // First requires a mapped interval with this name and throws when none matches,
            // instead of adding a validation message.
            var intersectedInterval = _importMappings.Intervals.First(i => i.IntervalName == intersectedName);

            // int.Parse is not guarded here, so a blank or non-numeric intersected sequence throws
            // out of the import.
            var intersectedSequence = int.Parse(
                SubjectImportUtils.GetValueFromColumn(
                    SubjectImportSystemColumn.IntersectedEncounterSequence,
                    subjectRow));

            // The date is passed as default, so the intersected encounter is matched on interval,
            // subject and sequence only.
            var intersectedId = EncounterManager.FindMatchingEncounterId(
                intersectedInterval.IntervalId,
                subjectId,
                default,
                intersectedSequence);

            if (intersectedId == null)
            {
                actionPlan.AddError(
                    new ValidationMessage(
                        "SubjectImport.IntersectedEncounterNotFound",
                        intersectedName,
                        sheetName,
                        referenceId));

                return true;
            }

            encounter.CreatedOnEncounterId = intersectedId;

            var currentInterval = _importMappings.Intervals.First(i => i.IntervalId == intervalId);

            // Takes the first interval variable setting flagged as the custom-entity open date.
            // OpenEffectiveDate is set only if this row supplied a value for that variable.
            var openDateVariableId = currentInterval.IntervalVariableSettings?.FirstOrDefault(v => v.CustomEntityOpenDate)?.VariableId;

            if (openDateVariableId != null)
            {
                var openDateValue = encounter.VariableValues?.FirstOrDefault(v => v.VariableId == openDateVariableId);

                if (openDateValue != null)
                    encounter.OpenEffectiveDate = openDateValue.Value;
            }

            // Fetches details for this interval and subject with no specific encounter id. They
            // are then used by the custom-entity adjustment below.
            var details = EncounterDAO.GetDetails(
                _projectId,
                intervalId,
                subjectId,
                encounterId: default,
                null);
            List<CymeVikError> errors = new List<CymeVikError>();

            // The using declaration disposes the context when the method returns, after the
            // adjustment call has used it.
            using var sqlContex = new SqlContext();

            // May change the encounter itself and reports problems by appending to errors, not by
            // throwing.
            EncounterServiceUtilsForCustomEntities.AdjustAndValidateCustomEntityInformation(
                encounter.IsInsert,
                encounter,
                sourceRevisionId: null,
                details,
                currentInterval.IntervalVariableSettings!,
                _importMappings.VariablesById,
                errors,
                sqlContex);

            if (errors.Any())
            {
                foreach (var err in errors)
                {
                    var validationMessage = err.ToSubjectImportValidationMessage(
                        referenceId,
                        sheetName);

                    actionPlan.AddError(
                        validationMessage);
                }

                // Any adjustment error converts to row-level messages and blocks the save in the
                // caller.
                return true;
            }

            return false;
        }

    }
}
