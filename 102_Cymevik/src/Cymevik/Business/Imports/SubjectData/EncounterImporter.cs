/*
 * Imports encounter rows from each encounter sheet of the DataSet into the project, one encounter
 * per row. ValidateData hands the same data, mappings and options to an EncounterImportValidator,
 * which may call back into LoadEncounterData with persistData false to gather statistics; Import
 * clears the added-encounter list and calls LoadEncounterData with persistData true for each
 * encounter sheet. For each usable row, the code finds or creates the subject's encounter on the
 * sheet's interval, writes the mapped variable values into it and, when persisting, saves it and
 * records new encounter ids. RollbackImport relies on that list to delete only the encounters this
 * importer created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData
{
    using DataSet = System.Data.DataSet;
    /// <summary>
    /// For importing encounter data.
    /// </summary>
    public sealed class EncounterImporter
    {
        /// <summary>
        /// Initializes an new instance of the EncounterImporter class.
        /// </summary>
        /// <param name="userId">User id doing the importing.</param>
        /// <param name="customerId">Customer performing the imports.</param>
        /// <param name="projectId">Project id to import data to.</param>
        /// <param name="importMappings">Configuration info for import.</param>
        /// <param name="data">Data to import.</param>
        /// <param name="changeReason">Reason for the data change.</param>
        /// <param name="options">Options for importing data.</param>
        internal EncounterImporter(int userId, int customerId, int projectId, SubjectDataImportMappings importMappings,
                                   DataSet data, string changeReason, SubjectDataImportOptions options)
        {

            _changeReason = changeReason;
            _customerId = customerId;
            _data = data;
            _importMappings = importMappings;
            _projectId = projectId;
            _options = options;
            _userId = userId;
        }

        /// <summary>
        /// Takes customerId, projectId and userId in a different order from the main constructor,
        /// so callers must match this order; it supplies options built from fixed flags.
        /// </summary>
        internal EncounterImporter(int customerId, int projectId, int userId,
                                   SubjectDataImportMappings importMappings, DataSet data, string changeReason)
            : this(userId, customerId, projectId, importMappings, data, changeReason, new SubjectDataImportOptions(false, true, false, false, false))
        {
        }

        public IList<ReferenceIdEncounterId> ReferenceIdEncounterIdsAdded
        {
            // Returns the internal list itself rather than a copy, so it reflects later Reset and
            // Import calls.
            get { return _referenceIdEncounterIdsAdded; }
        }

        /// <summary>
        /// Deletes each encounter recorded by a persisting Import; encounters that already existed
        /// and were only modified are not reverted here.
        /// </summary>
        internal void RollbackImport(ImportActionPlan actionPlan)
        {

            foreach (ReferenceIdEncounterId referenceIdEncounterId in _referenceIdEncounterIdsAdded)
            {
                // The subject is found again through the cache by reference id, so the cache must
                // still hold every subject in the added list.
                Subject subjectarg =
                    actionPlan.Cache.GetSubjectFromReferenceId(referenceIdEncounterId.ReferenceId);
                EncounterManager.Delete(_customerId, _userId, subjectarg, _projectId, referenceIdEncounterId.EncounterId, null,
                                        false);
            }
        }

        internal void ValidateData(ImportActionPlan actionPlan)
        {
            // Passes this importer so the validator can run LoadEncounterData without persisting
            // when it gathers detailed statistics.
            EncounterImportValidator validator = new EncounterImportValidator(_data, _importMappings,
                                                                              _projectId, _options);
            validator.ValidateData(this, actionPlan);
        }

        internal void Import(ImportActionPlan actionPlan)
        {

            // Clearing first keeps ids from an earlier Import out of the list, so a rollback
            // deletes only this run's encounters.
            Reset();
            foreach (DataTable dataTable in _data.Tables)
            {
                string sheetName = dataTable.TableName;
                if (!SubjectDataImportMappings.IsEncounterSheet(sheetName))
                {
                    continue;
                }

                // Load encounter data from this sheet for all true import (not statistics calculation).
                LoadEncounterData(true, sheetName, actionPlan);
            }
        }

        /// <summary>
        /// Returns the parsed date, or DateTime.MaxValue as a failure marker after adding an
        /// InvalidFormat error; callers test for MaxValue instead of a separate flag. Parsing uses
        /// DateTime.Parse with the current culture, so a text such as "abc" or an empty cell ends
        /// up in the catch block.
        /// </summary>
        internal static DateTime GetEncounterDate(DataRow subjectRow, string sheetName, ImportActionPlan actionPlan)
        {
            DateTime encounterDate = DateTime.MaxValue;
            string textValue = SubjectImportUtils.GetValueFromColumn(
                SubjectImportSystemColumn.EncounterDate, subjectRow);

            try
            {
                encounterDate = DateTime.Parse(textValue);
                return encounterDate;
            }
            catch
            {
                // Handle this at the end of the function.
            }

            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat", sheetName, SubjectImportSystemColumn.EncounterDate.FullName, referenceId, textValue));
            return encounterDate;
        }

        internal void Reset()
        {
            _referenceIdEncounterIdsAdded.Clear();
        }

        /// <summary>
        /// With persistData false the rows are only matched and loaded for statistics; with true
        /// each encounter is also saved.
        /// </summary>
        internal void LoadEncounterData(bool persistData, string sheetName, ImportActionPlan actionPlan)
        {
            DataTable encounterTable = _data.Tables[sheetName];
            int intervalId = _importMappings.GetIntervalId(sheetName);
            // Int32.MinValue marks a sheet without a mapped interval; such a sheet is skipped
            // without adding an error.
            if (intervalId == Int32.MinValue)
            {
                return;
            }
            foreach (DataRow subjectRow in encounterTable.Rows)
            {
                // Both checks add their own error to the action plan before the row is skipped.
                if (!SubjectImportUtils.DoesRowHaveReferenceId(subjectRow, sheetName, actionPlan) ||
                    !EncounterImportValidator.DoesRowHaveEncounterDate(subjectRow, sheetName, actionPlan))
                {
                    continue;
                }
                string referenceId =
                    SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                if (!EnsureSubjectCanHaveEncounterData(sheetName, referenceId, actionPlan))
                {
                    continue;
                }
                int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);
                InsertEncounterAndLoadVariableValues(persistData, intervalId, subjectId, sheetName, subjectRow,
                                                     actionPlan);
            }
        }

        /// <summary>
        /// A subject may get encounter data if it is already in the project or appears on the
        /// subject sheet of the same import; otherwise a SubjectMustBeInProject error is added.
        /// </summary>
        static bool EnsureSubjectCanHaveEncounterData(string sheetName, string referenceId, ImportActionPlan actionPlan)
        {
            SubjectDataImportCache cache = actionPlan.Cache;
            if (cache.IsSubjectInProject(referenceId) ||
                cache.ReferenceIdsOnSubjectSheet.Contains(referenceId))
            {
                return true;
            }
            actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectMustBeInProject", referenceId, sheetName));
            return false;
        }

        void InsertEncounterAndLoadVariableValues(bool persistData, int intervalId, int subjectId,
                                                  string sheetName, DataRow subjectRow, ImportActionPlan actionPlan)
        {
            // The date is parsed again here; MaxValue means the parse failed and its error was
            // already added, so no encounter is created or changed.
            DateTime encounterDate = GetEncounterDate(subjectRow, sheetName, actionPlan);
            if (encounterDate == DateTime.MaxValue)
            {
                // We'll never create an encounter with an invalid encounter date.
                return;
            }
            string referenceId =
                SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            bool isFixed = _importMappings.IsFixedInterval(intervalId);
            EncounterHolder encounterHolder;

            Encounter encounter;
            VariableImportStatistics variableImportStatistics = actionPlan.GetVariableImportStatistics(sheetName);
            // Fixed intervals match an existing encounter on interval and subject alone, while
            // non-fixed ones also need the same encounter date; for a non-fixed row whose date has
            // no stored encounter, the lookup returns null and a new encounter is added.
            bool matchByEncounterDate = !isFixed;  // Only use encounter date if the encounter is not fixed.
            int? encounterId = EncounterManager.FindMatchingEncounterId(intervalId, subjectId, encounterDate, matchByEncounterDate);
            if (encounterId == null)
            {
                // The holder's encounter data set is replaced with the new Encounter's data set so
                // that the date set here is the one persisted.
                encounterHolder = EncounterDataEntryManager.SelectDataForAdd(_customerId, _projectId, subjectId, intervalId, false);
                encounter = new Encounter(_userId, intervalId, _projectId, subjectId, false);
                encounter.EncounterDate = encounterDate;
                encounterHolder.EncounterDataSet = encounter.DataSet;

                actionPlan.AddToEncountersAdded(sheetName, referenceId);

                // Added counts new encounters, one per row, separately from per-variable
                // statistics.
                variableImportStatistics.Added += 1;
            }
            else
            {
                // The nullable id is cast to int because this branch runs only when a match was
                // found.
                encounterHolder = EncounterDataEntryManager.SelectDataForUpdate(_customerId, (int)encounterId,
                                                                                true, false);
                encounter = new Encounter(_userId, encounterHolder.EncounterDataSet, false);
                actionPlan.AddToEncountersModified(sheetName, referenceId);

                // A changed encounter date alone counts as one update; variable changes are
                // counted afterwards through UpdateStatisticFromResult.
                if (encounter.EncounterDate != encounterDate)
                {
                    encounter.EncounterDate = encounterDate;
                    // As far as stats are concerned, even though no variable was changed, we'll count this as an update.
                    variableImportStatistics.Updated += 1;
                }
            }
            // Values are written into the holder in both modes, but only the persist branch below
            // saves them.
            AddEncounterVariableValues(_userId, _projectId, subjectId, subjectRow, sheetName, encounterHolder,
                                       actionPlan);
            if (persistData)
            {
                Subject subject = actionPlan.Cache.GetSubjectFromReferenceId(referenceId);
                // Persists with the class's empty document and ignore lists and
                // EnrollmentStatus.Unknown.
                EncounterManager.PersistEncounter(encounterHolder, subject.Enrollment,
                                  null, _documentInfoList, EnrollmentStatus.Unknown, _variableGroupsToIgnore);

                // Only newly created encounters are recorded, so a rollback never deletes an
                // encounter that existed before the import.
                if (encounterId == null)
                {
                    // save out an association from subjectid to encounterid for added data only
                    int newEncounterId = (int)encounter.EncounterId;
                    _referenceIdEncounterIdsAdded.Add(new ReferenceIdEncounterId(referenceId, newEncounterId));
                }
            }
        }

        /// <summary>
        /// Loops over each data export name mapped for the sheet, passes each cell to the data
        /// entry adaptor and collects the variables that need a change reason and the variable
        /// groups whose dependencies changed. After the loop it applies the change reason once to
        /// all collected variables and recalculates variable group status, flagging the subject
        /// when that returns true.
        /// </summary>
        void AddEncounterVariableValues(int userId, int projectId, int subjectId, DataRow subjectRow, string sheetName,
                                        EncounterHolder encounterHolder, ImportActionPlan actionPlan)
        {
            VariableDataEntryDataSet dataEntryDataSet = encounterHolder.DataEntryDataSet;
            string referenceId =
                SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            VariableImportStatistics variableImportStatistics = actionPlan.GetVariableImportStatistics(sheetName);

            var variableIdsChangedThatRequireChangeReason = new List<int>();
            var variableGroupIdsChanged = new HashSet<int>();
            var variableIdsWithChanges = new List<int>();
            foreach (string dataExportName in _importMappings.GetDataExportNames(sheetName))
            {
                string variableValue = subjectRow[dataExportName].ToString();
                // A blank cell keeps the stored value unless TreatBlankAsDelete is set, in which
                // case the blank is passed on like any other value.
                if (StringUtils.IsEmpty(variableValue) && !_options.TreatBlankAsDelete)
                {
                    continue;
                }
                variableValue = variableValue.Trim();
                Variable variable = _importMappings.GetVariable(dataExportName);
                if (variable == null)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", dataExportName));
                    continue;
                }

                // System variables are skipped without an error.
                if (variable.IsSystemVariable)
                {
                    continue;
                }
                // A variable outside the Off category adds an error but has no continue, so its
                // value is still handed to the adaptor.
                if (variable.CategoryId != (int)VariableCategory.Off)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Interval", sheetName));
                }

                ValueUpdateResult result = 
                    SubjectImportDataEntryDataSetAdaptor.AddNewVariableValue(userId, projectId, dataEntryDataSet,
                        subjectId, referenceId, sheetName, variable, variableValue, actionPlan);
                   
                if (result.DidValueChange)
                {
                    variableIdsWithChanges.Add(variable.VariableId);
                    // Only changed variables that take part in a variable group dependency mark
                    // their group for the status recalculation below.
                    if (SubjectImportUtils.IsVariableUsedInVariableGroupDependency(dataEntryDataSet, variable))
                    {
                        variableGroupIdsChanged.Add(variable.VariableGroupId);
                    }
                }
                if (result.RequiresChangeReason) 
                {
                    variableIdsChangedThatRequireChangeReason.Add(variable.VariableId);
                }

                SubjectImportUtils.UpdateStatisticFromResult(variableImportStatistics, result);
            }
            // The import's single change reason is attached to every variable whose change
            // required one.
            SubjectImportDataEntryDataSetAdaptor.AddChangeReason(dataEntryDataSet, variableIdsChangedThatRequireChangeReason,
                                      _changeReason, _importMappings);
            var variableGroupsImported = _importMappings.GetVariableGroupsImported(VariableGroupCategory.Off);
            // A true result lists this subject and sheet among encounters whose subjects have
            // unknown variable groups.
            if (SubjectImportDataEntryDataSetAdaptor.CalculateVariableGroupDataEntryStatus(dataEntryDataSet, variableGroupsImported,
                                                             projectId, subjectId, encounterHolder.EncounterId,
                                                             variableGroupIdsChanged))
            {
                actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups(sheetName, referenceId);
            }
        }

        readonly string _changeReason;  // Reason for the data change.
        /// <summary>
        /// Never filled in this class, so PersistEncounter always receives an empty ignore list
        /// from here.
        /// </summary>
        readonly List<int> _variableGroupsToIgnore = new List<int>();
        /// <summary>
        /// Never filled in this class; passed to PersistEncounter as its document list.
        /// </summary>
        readonly List<BinaryDocumentInfo> _documentInfoList = new List<BinaryDocumentInfo>();
        readonly int _customerId;
        readonly DataSet _data;  // Data to import.
        /// <summary>
        /// Filled only by persisting inserts and cleared only by Reset; RollbackImport reads it.
        /// </summary>
        readonly IList<ReferenceIdEncounterId> _referenceIdEncounterIdsAdded = new List<ReferenceIdEncounterId>();  // List of reference ids and encounter ids added
        readonly SubjectDataImportMappings _importMappings;  // Configuration info for import.
        readonly int _projectId;  // Project id to import data to.
        readonly SubjectDataImportOptions _options;  // Options for importing data.
        readonly int _userId;
    }
}
