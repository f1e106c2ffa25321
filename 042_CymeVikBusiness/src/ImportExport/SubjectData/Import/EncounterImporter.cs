/*
 * Imports encounter rows from every encounter sheet of a DataSet. Each row with a reference id and
 * an encounter date or sequence number is matched to an existing encounter for its subject and the
 * sheet's interval; if none matches, a new encounter is created. The row's mapped variable values
 * are then loaded into that encounter's data entry set. Problems are recorded on the
 * ImportActionPlan instead of being thrown, and an encounter is persisted only when persistData is
 * true and the plan holds no errors yet. Ids of newly persisted encounters are kept so
 * RollbackImport can delete them, and Import calls Reset first so that list covers only the latest
 * run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.VariablesNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Value;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public sealed class EncounterImporter
    {
        private readonly string _changeReason;
        private readonly int _customerId;
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly int _projectId;
        private readonly SubjectDataImportOptions _options;
        private readonly int _userId;
        /// <summary>
        /// This list and _documentInfoList are created once per importer and passed to every
        /// PersistEncounter call, so all rows and sheets share the same instances.
        /// </summary>
        private readonly List<int> _variableGroupsToIgnore = new List<int>();
        private readonly List<BinaryDocumentInfo> _documentInfoList = new List<BinaryDocumentInfo>();
        /// <summary>
        /// Holds only encounters created by this importer, not modified ones, so a rollback deletes
        /// new encounters and leaves pre-existing ones in place.
        /// </summary>
        private readonly IList<ReferenceIdEncounterId> _referenceIdEncounterIdsAdded = new List<ReferenceIdEncounterId>();
        public IList<ReferenceIdEncounterId> ReferenceIdEncounterIdsAdded
        {
            get { return _referenceIdEncounterIdsAdded; }
        }


        internal EncounterImporter(int userId, int customerId, int projectId, 
            SubjectDataImportMappings importMappings, DataSet data, string changeReason, 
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

        /// <summary>
        /// The parameter order differs from the main constructor (customerId and projectId come
        /// before userId), so callers must match this order; the fixed SubjectDataImportOptions
        /// flags are passed through unchanged.
        /// </summary>
        internal EncounterImporter(int customerId, int projectId, int userId, 
            SubjectDataImportMappings importMappings, DataSet data, string changeReason):
            this(userId, customerId, projectId, importMappings, data, changeReason, new SubjectDataImportOptions(false,true,false,false,false,true))
        {
        }

        internal void RollbackImport(ImportActionPlan actionPlan)
        {
            // The subject is looked up by reference id in the plan's cache, so this relies on the
            // same cache that was used during the import.
            foreach (ReferenceIdEncounterId id in _referenceIdEncounterIdsAdded)
            {
                Subject s = actionPlan.Cache.GetSubjectFromReferenceId(id.ReferenceId);
                EncounterManager.Delete(_customerId, _userId, s, _projectId, id.EncounterId, null, false);
            }
        }

        internal void ValidateData(ImportActionPlan actionPlan) {
            var validator = new EncounterImportValidator(_data, _importMappings, _projectId, _options);
            validator.ValidateData(this, actionPlan);
        }

        /// <summary>
        /// Every sheet that IsEncounterSheet accepts is loaded with persistData set to true; other
        /// sheets in the DataSet are ignored here.
        /// </summary>
        internal void Import(ImportActionPlan actionPlan)
        {
            Reset();
            foreach (DataTable table in _data.Tables)
            {
                string sheetName = table.TableName;
                if (SubjectDataImportMappings.IsEncounterSheet(sheetName))
                {
                    LoadEncounterData(true, sheetName, actionPlan);
                }
            }
        }

        internal void Reset()
        {
            _referenceIdEncounterIdsAdded.Clear();
        }

        /// <summary>
        /// An empty cell returns null with no error. An unparsable value adds an InvalidFormat
        /// error and also returns null, so callers can tell "missing" from "invalid" only through
        /// the plan's errors. DateTime.Parse uses the current culture.
        /// </summary>
        internal static DateTime? GetEncounterDate(DataRow subjectRow, string sheetName, ImportActionPlan actionPlan)
        {
            string date = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.EncounterDate, subjectRow);
            if (String.IsNullOrEmpty(date)) return null;

            try
            {
                DateTime dateValue = DateTime.Parse(date);
				return dateValue;
            }
            catch
            {
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat",
                                         sheetName, SubjectImportSystemColumn.EncounterDate.FullName,
                                         referenceId, date));
            }

            return null;
        }

        /// <summary>
        /// Same pattern as GetEncounterDate; a value too large for int, such as "99999999999", also
        /// lands in the catch and is reported as InvalidFormat.
        /// </summary>
        internal static int? GetEncounterSequence(DataRow subjectRow, string sheetName, ImportActionPlan actionPlan)
        {
            string sequence = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.EncounterSequence, subjectRow);
            if (String.IsNullOrEmpty(sequence)) return null;

            try
            {
                int seqValue = int.Parse(sequence);
                return seqValue;
            }
            catch
            {
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidFormat",
                                         sheetName, SubjectImportSystemColumn.EncounterSequence.FullName, referenceId, sequence));
            }

            return null;
        }

        /// <summary>
        /// Loads the data from the DataSet into all non-constant variables.
        /// </summary>
        /// <param name="persistData">True if the data should be persisted,
        /// false if only a preval should be checked</param>
        /// <param name="sheetName">The sheet to read the data from</param>
        /// <param name="actionPlan">The object that keeps track of the actions taken, 
        /// as well as any warnings/errors that occurred.</param>
        internal void LoadEncounterData(bool persistData, string sheetName, ImportActionPlan actionPlan)
        {
            DataTable table = _data.Tables[sheetName];

			int intervalId = _importMappings.GetIntervalId(sheetName);
			// Int32.MinValue means the sheet has no interval mapping, and the whole sheet is
			// skipped without adding any error.
			if (intervalId == Int32.MinValue)
			{
				return;
			}

            // Each check below receives the action plan and skips the row with continue when it
            // fails, so one bad row never stops the rest of the sheet.
            foreach (DataRow row in table.Rows)
            {
                if (!SubjectImportUtils.DoesRowHaveReferenceId(row, sheetName, actionPlan))
                    continue;

					var allowSubjectsToExist = _options.AllowSubjectsToExist;
					var fixedInterval = _importMappings.IsFixedInterval(intervalId);
                if (!EncounterImportValidator.DoesRowHaveEncounterDateOrSequenceNumber(row, 
						allowSubjectsToExist, fixedInterval, sheetName,  actionPlan))
                    continue;

                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, row);

                // The subject must already be in the project or appear on the subject sheet of
                // this same import.
                if (!EnsureSubjectCanHaveEncounterData(sheetName, referenceId, actionPlan))
                    continue;

                // The subject id comes from the import cache rather than the database, so subjects
                // added from the subject sheet in this run can resolve too.
                int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);

                InsertEncounterAndLoadVariableValues(persistData, intervalId,
                        subjectId, sheetName, row, actionPlan);
            }

        }

        private static bool EnsureSubjectCanHaveEncounterData(string sheetName, string referenceId, ImportActionPlan actionPlan)
        {
            SubjectDataImportCache cache = actionPlan.Cache;
            // Either condition is enough; only when both fail is a SubjectMustBeInProject error
            // added.
            if (cache.IsSubjectInProject(referenceId) || cache.ReferenceIdsOnSubjectSheet.Contains(referenceId))
                return true;

            actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectMustBeInProject",
                                     referenceId, sheetName));
            return false;
        }

        private void InsertEncounterAndLoadVariableValues(bool persistData, int intervalId,
            int subjectId, string sheetName, DataRow subjectRow, ImportActionPlan actionPlan)
        {
            DateTime? encounterDate = GetEncounterDate(subjectRow, sheetName, actionPlan);
            int? encounterSequence = GetEncounterSequence(subjectRow, sheetName, actionPlan);
            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);

            EncounterHolder ench;
            Encounter enc;
            VariableImportStatistics encStats = actionPlan.GetVariableImportStatistics(sheetName);

            // Date and sequence may each be null here; a failed parse has already added an error
            // but still reaches this lookup as null.
            int? matchingEncounterId = EncounterManager.FindMatchingEncounterId(intervalId,
                subjectId, encounterDate, encounterSequence);

            if (!matchingEncounterId.HasValue)
            {
                // A new encounter needs a date. A sequence number that matches nothing, with no
                // date given, cannot create an encounter, so the row ends with an error.
                if (!encounterDate.HasValue)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectImportNoMatchOnSequenceAndNoEncounterDate",
                                             sheetName, referenceId, encounterSequence));
                    return;
                }

                ench = EncounterDataEntryManager.SelectDataForAdd(_customerId, _projectId, subjectId, intervalId, false);
                enc = new Encounter(_userId, intervalId, _projectId, subjectId, false);
                enc.EncounterDate = encounterDate.Value;
                // The holder is pointed at the new Encounter's data set, so the date set on enc is
                // the one PersistEncounter later saves.
                ench.EncounterDataSet = enc.DataSet;
                actionPlan.AddToEncountersAdded(sheetName, referenceId);
                // Added is counted once per created encounter; variable-level changes are counted
                // separately through UpdateStatisticFromResult.
                encStats.Added++;
            }
            else
            {
                ench = EncounterDataEntryManager.SelectDataForUpdate(
                    null, _customerId, matchingEncounterId.Value, true, false);
                // For an existing encounter, Encounter wraps the holder's loaded data set, so
                // changing enc.EncounterDate writes into what gets persisted.
                enc = new Encounter(_userId, ench.EncounterDataSet, false);
                actionPlan.AddToEncountersModified(sheetName, referenceId);
                // Updated is counted only when a date is supplied and differs; for example, an
                // encounter dated 2 March and a row with 2 March leaves the count unchanged.
                if (encounterDate.HasValue && enc.EncounterDate != encounterDate.Value)
                {
                    enc.EncounterDate = encounterDate.Value;
                    encStats.Updated++;
                }
            }

            AddEncounterVariableValues(_userId, _projectId, subjectId,
                subjectRow, sheetName, ench, actionPlan);

            // Errors.Count covers the whole plan, so one error in any earlier row or sheet stops
            // persisting for this row and every later one. Values are still loaded into the data
            // set either way.
            if (persistData && actionPlan.Errors.Count == 0)
            {
                //Refetch subject to get the correct enrollment status
                Subject s = actionPlan.Cache.GetSubjectFromReferenceId(referenceId);

                EncounterManager.PersistEncounter(_userId, ench, s.Enrollment, _documentInfoList,
                    EnrollmentStatus.Unknown, _variableGroupsToIgnore);
                if (!matchingEncounterId.HasValue)
                {
                    // The new id is read only after PersistEncounter and is recorded only for
                    // encounters that had no match.
                    int newEncounterId = enc.EncounterId.Value;
                    _referenceIdEncounterIdsAdded.Add(new ReferenceIdEncounterId(referenceId, newEncounterId));
                }            
            }
        }

        private void AddEncounterVariableValues(int userId, int projectId, int subjectId,
                                                DataRow subjectRow, string sheetName,
                                                EncounterHolder encounterHolder, ImportActionPlan actionPlan)
        {
            bool useElectronicSignatures = _importMappings.ProjectValue.UseElectronicSignatures;

            VariableDataEntryDataSet dataEntryDataSet = encounterHolder.DataEntryDataSet;
            string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, subjectRow);
            var encStats = actionPlan.GetVariableImportStatistics(sheetName);

            IList<int> signedVariablesEntered = new List<int>();
            IList<int> variablesWithDataChanged = new List<int>();
            HashSet<int> variableGroupsToRecalculate = new HashSet<int>();
            IList<int> variablesWithDataChangedThatWereNotClinicalInputs = new List<int>();

            // Iterates the export names mapped for this sheet; each one is also read as a column
            // name of the row.
            foreach (string dataExportName in _importMappings.GetDataExportNames(sheetName))
            {

                string dataToAdd = subjectRow[dataExportName].ToString();
                // Blank cells are skipped unless TreatBlankAsDelete is on, in which case the blank
                // goes on to clear the value. A cell of only spaces is not empty, so it passes
                // this check and reaches the adaptor as an empty string after Trim.
                if (String.IsNullOrEmpty(dataToAdd) && !_options.TreatBlankAsDelete)
                    continue;

                dataToAdd = dataToAdd.Trim();
                Variable variable = _importMappings.GetVariable(dataExportName);
                if (variable == null)
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName",
                                             dataExportName));
                    continue;
                }


                // System variables are skipped without any error.
                if (variable.IsSystemVariable)
                    continue;


                // The error is recorded but the loop goes on, so the value is still applied to the
                // data set; the error then prevents persistence in the caller.
                if (variable.CategoryId != (int) VariableGroupCategory.Encounter)
                {
					actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory",
                                             dataExportName, "Encounter", sheetName));
                }

                // When the helper returns true, the variable belongs to a signed group it handled,
                // and the value is not applied.
                if (SubjectImportUtils.CheckIfVariablePartOfSignedVariableGroup(referenceId, dataEntryDataSet,
                                                                                variable, dataToAdd,
                                                                                useElectronicSignatures,
                                                                                _options.TreatBlankAsDelete, 
																				signedVariablesEntered, sheetName, actionPlan))
                {
                    continue;                    
                }

                // Stale data is allowed only when blanks are not treated as deletes.
                bool allowStaleData = !_options.TreatBlankAsDelete;
                ValueUpdateResult valueUpdateResult =
                    SubjectImportDataEntryDataSetAdaptor.AddNewVariableValue(
                        projectId, dataEntryDataSet, subjectId, referenceId,
                        sheetName, variable, dataToAdd, allowStaleData, 
						actionPlan);
                // Only variables whose value actually changed can mark their group for
                // recalculation. The HashSet keeps each group once even if several of its
                // variables changed.
                if (valueUpdateResult.DidValueChange)
                {
                    variablesWithDataChanged.Add(variable.VariableId);
                    if (SubjectImportUtils.IsVariableUsedInVariableGroupDependency(dataEntryDataSet, 
						variable))
                    {
                        variableGroupsToRecalculate.Add(variable.VariableGroupId);
                    }
                }

                // Variables that need a change reason are gathered so that, after the loop,
                // AddChangeReason attaches the single _changeReason to all of them at once.
                if (valueUpdateResult.RequiresChangeReason)
                    variablesWithDataChangedThatWereNotClinicalInputs.Add(variable.VariableId);

                SubjectImportUtils.UpdateStatisticFromResult(encStats, valueUpdateResult);
            }
            SubjectImportDataEntryDataSetAdaptor.AddChangeReason(dataEntryDataSet,variablesWithDataChangedThatWereNotClinicalInputs,
				_changeReason, _importMappings);

            // Status is recalculated over every encounter-category group in the import mappings. A
            // true result records this sheet and reference id on the plan as an encounter whose
            // subject has unknown variable groups.
            HashSet<int> variableGroups = _importMappings.GetVariableGroupsImported(VariableGroupCategory.Encounter);
            if (SubjectImportDataEntryDataSetAdaptor.CalculateVariableGroupDataEntryStatus(
                dataEntryDataSet, variableGroups, projectId, subjectId, 
				encounterHolder.EncounterId, variableGroupsToRecalculate))
            {
                actionPlan.AddToEncountersWithSubjectsWithUnknownVariableGroups(sheetName, referenceId);
            }
        }

    }
}
