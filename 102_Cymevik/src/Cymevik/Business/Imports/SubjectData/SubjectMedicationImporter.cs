/*
 * Imports subject medications from the "SubjectMedication" table of an import data set. For each
 * row it resolves the trade name to a medication id, skips rows that match an existing record
 * unless duplicates are allowed, saves a new subject medication and, when the option is set, adds
 * the medication to the project's list. The ids of what it adds are kept so that RollbackImport
 * can undo them, and Reset at the start of Import clears them. Trade-name lookups are cached in a
 * dictionary that the caller can supply and share between importers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData
{
    using DataSet = System.Data.DataSet;
    public sealed class SubjectMedicationImporter
    {
        /// <summary>
        /// Medication ids for which AddMedication returned true during this import; RollbackImport
        /// removes only these from the project.
        /// </summary>
        private readonly IList<int> _medicationsAddedToProject = new List<Int32>();
        /// <summary>
        /// Ids of subject medications inserted during the current Import; RollbackImport deletes
        /// each of them.
        /// </summary>
        private readonly IList<int> _subjectMedicationsAdded = new List<int>();
        /// <summary>
        /// Case-insensitive under the current culture, so "Aspirin" and "ASPIRIN" share one entry.
        /// A null value records a trade name that was looked up and not found, so it is not queried
        /// again.
        /// </summary>
        private readonly IDictionary<string, int?> _tradeNameToMedicationId =
            new Dictionary<string, int?>(StringComparer.CurrentCultureIgnoreCase);
        private IDictionary<string, int> _administrationRoutes;
        private readonly string _changeReason;
        private readonly int _customerId;
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        private readonly int _projectId;
        private readonly int _userId;

        internal const string SheetName = "SubjectMedication";

        internal SubjectDataImportOptions Options
        {
            get { return _options; }
        }

        internal int ProjectId
        {
            get { return _projectId; }
        }

        public IList<int> SubjectMedicationsAdded
        {
            get { return _subjectMedicationsAdded; }
        }

        internal IDictionary<string, int?> TradeNameToMedicationId
        {
            get { return _tradeNameToMedicationId; }
        }

        private IDictionary<string, int> AdministrationRoutes
        {
            get
            {
                if (_administrationRoutes == null)
                {
                    // The resource list maps id to name, and this loop turns it into a
                    // case-insensitive name-to-id map. Two names that differ only in case would
                    // make Add throw ArgumentException.
                    IDictionary<int, string> resourceList = ApplicationContext.ResourceProvider.GetList<int>(
                        ResourceType.Default, "AdministrationRoute");
                    var routes = new Dictionary<string, int>(resourceList.Count,
                                                             StringComparer.CurrentCultureIgnoreCase);
                    foreach (KeyValuePair<int, string> pair in resourceList)
                    {
                        routes.Add(pair.Value, pair.Key);
                    }
                    _administrationRoutes = routes;
                }
                return _administrationRoutes;
            }
        }

        internal SubjectMedicationImporter(int userId, int customerId, int projectId, 
                                           SubjectDataImportMappings importMappings, DataSet data,
                                           string changeReason, SubjectDataImportOptions options)
        {
            _changeReason = changeReason;
            _customerId = customerId;
            _data = data;
            _importMappings = importMappings;
            _projectId = projectId;
            _options = options;
            _userId = userId;
        }

        internal SubjectMedicationImporter(int userId, int customerId, int projectId,
                                           SubjectDataImportMappings importMappings, DataSet data,
                                           SubjectDataImportOptions options, string changeReason, 
                                           IDictionary<string, int?> tradeNameToMedicationId)
            : this(userId, customerId, projectId, importMappings, data, changeReason, options)
        {
            // Replaces the default cache with the caller's dictionary, so lookups are shared, and
            // matching follows that dictionary's comparer.
            _tradeNameToMedicationId = tradeNameToMedicationId;
        }

        internal void RollbackImport()
        {
            // Mirrors Import: the project list is touched only when the option is on. It is
            // reloaded, each recorded id is removed, and the list is saved once.
            if (_options.AddMedicationsToProject)
            {
                MedicationDataSet.MedicationDataTable projectMedications =
                    ProjectMedicationManager.SelectListData(_projectId);
                foreach (int addedId in _medicationsAddedToProject)
                {
                    ProjectMedicationManager.RemoveMedication(projectMedications, addedId);
                }
                ProjectMedicationManager.UpdateData(projectMedications);
            }
            foreach (int subjectMedicationId in _subjectMedicationsAdded)
            {
                // Each deletion carries the import's change reason.
                SubjectMedicationManager.Delete(subjectMedicationId, _userId, _changeReason);
            }
        }

        internal void Reset()
        {
            _subjectMedicationsAdded.Clear();
            _medicationsAddedToProject.Clear();
        }

        internal void Import(ImportActionPlan actionPlan)
        {
            // Returns before Reset, so the lists from an earlier run stay available to
            // RollbackImport.
            if (!_importMappings.HaveSubjectMedicationSheet || !_importMappings.ProjectValue.IsMedicationInfoShown)
            {
                return;
            }
            Reset();
            // Loaded once, changed in memory row by row, and saved once after the loop.
            MedicationDataSet.MedicationDataTable projectMedications = _options.AddMedicationsToProject
                                                                  ? ProjectMedicationManager.SelectListData(ProjectId)
                                                                  : null;
            DataTable subjectMedicationData = _data.Tables[SheetName];

            foreach (DataRow dataRow in subjectMedicationData.Rows)
            {
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId,
                                                                           dataRow);
                // Expects rows that have already passed validation: a missing or unknown trade
                // name makes the lookup return null, and .Value then throws
                // InvalidOperationException. The call also appends the row to
                // actionPlan.SubjectMedicationsAdded each time it runs.
                int medicationId = ValidateTradeNameAndGetMedicationId(referenceId, dataRow, actionPlan).Value;
                int? insertSubMedRecord = InsertSubjectMedicationRecord(actionPlan, referenceId, medicationId, dataRow);
                // No value means the row matched an existing record and was skipped, so nothing is
                // recorded or added to the project.
                if (insertSubMedRecord.HasValue)
                {
                    _subjectMedicationsAdded.Add(insertSubMedRecord.Value);
                    if (_options.AddMedicationsToProject)
                    {
                        bool medicationAdded = ProjectMedicationManager.AddMedication(
                            projectMedications, _userId, ProjectId, medicationId, "", "", "");
                        if (medicationAdded)
                        {
                            _medicationsAddedToProject.Add(medicationId);
                            string tradeName = SubjectImportUtils.GetValueFromColumn(
                                SubjectImportSystemColumn.TradeName, dataRow);
                            // The plan gets the row's trade name, not the medication id.
                            actionPlan.MedicationsAddedToProject.Add(tradeName);
                        }
                    }
                }
            }
            if (_options.AddMedicationsToProject)
            {
                ProjectMedicationManager.UpdateData(projectMedications);
            }
        }

        internal void ValidateData(ImportActionPlan actionPlan)
        {
            var validator = new SubjectMedicationImportValidator(_data, _importMappings, this);
            // The validator receives this importer along with the data and the mappings.
            validator.ValidateData(actionPlan);
        }

        internal int? ConvertAdministrationRouteNameToId(string routeName)
        {
            // An empty name and an unknown name both give null, so callers cannot tell them apart.
            if (StringUtils.IsEmpty(routeName))
            {
                return null;
            }
            int id;
            return AdministrationRoutes.TryGetValue(routeName, out id) ? (int?) id : null;
        }

        internal int? ValidateTradeNameAndGetMedicationId(string referenceId, DataRow dataRow,
                                                          ImportActionPlan actionPlan)
        {
            // A false result means the trade name is missing and an error has been recorded, so
            // null is returned without a lookup.
            if (!SubjectMedicationImportValidator.SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.TradeName,
                                                                      dataRow, actionPlan))
            {
                return null;
            }
            string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);
            int? medicationId;
            // ContainsKey is used rather than a value check because a cached null is a valid entry
            // meaning "not found".
            if (_tradeNameToMedicationId.ContainsKey(tradeName))
            {
                medicationId = _tradeNameToMedicationId[tradeName];    
            }
            else
            {
                medicationId = MedicationManager.SelectMedicationIdFromTradeName(_customerId, tradeName);
                _tradeNameToMedicationId.Add(tradeName, medicationId);
            }
            if (!medicationId.HasValue)
            {
                // The error carries the trade name, the reference id and the sheet name, in that
                // order, for the message text.
                actionPlan.AddError(new ValidationMessage("SubjectImport.TradeNameNotFound",
                                                          new object[] { tradeName, referenceId, SheetName }));
            }
            // Appended even when the trade name was not found.
            actionPlan.SubjectMedicationsAdded.Add(new ReferenceIdMedication(referenceId, tradeName));
            return medicationId;
   
        }

        private int? InsertSubjectMedicationRecord(ImportActionPlan actionPlan, string referenceId, int medicationId, 
                                                   DataRow dataRow)
        {
            string routeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.AdministrationRoute,
                                                                     dataRow);
            int? administrationRouteId = ConvertAdministrationRouteNameToId(routeName);
            // The begin date is required here (.Value throws if it is absent), while the end date
            // may be null.
            DateTime beginDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.BeginDate, dataRow).Value;
            DateTime? endDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.EndDate, dataRow);
            string timesPerDayStr = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TimesPerDay,
                                                                          dataRow);
            // Int32.Parse and Double.Parse use the current culture, so "2.5" versus "2,5" depends
            // on it, and non-numeric or empty text throws FormatException.
            var timesPerDay = Int32.Parse(timesPerDayStr);
            string doseStr = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MedicationDose, dataRow);
            var dose = Double.Parse(doseStr);
            string noteStr = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SubjectMedicationNote,
                                                                   dataRow);
            // Looks up the subject through the action plan's cache by reference id.
            int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);
            // A row counts as a duplicate when subject, medication, dose, times per day, both
            // dates and route all match an existing record.
            if (!_options.IncludeDuplicateSubjectMedications &&
                DoesMatchingRecordExistInDatabase(subjectId, medicationId, dose, timesPerDay, beginDate, endDate,
                                                  administrationRouteId))
            {
                string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);
                // Duplicates are recorded on the plan by reference id and trade name.
                actionPlan.SubjectMedicationDuplicates.Add(new ReferenceIdMedication(referenceId, tradeName));
                return null;
            }
            var subjectMedication = new SubjectMedication(_userId, subjectId)
                                    {
                                        MedicationId = medicationId,
                                        BeginDate = beginDate,
                                        EndDate = endDate,
                                        MedicationDose = dose,
                                        TimesPerDay = timesPerDay,
                                        AdministrationRouteId = administrationRouteId,
                                        SubjectMedicationNote = noteStr,
                                        ChangeReason = _changeReason
                                    };
            SubjectMedicationManager.UpdateData(subjectMedication.DataSet);
            // Read after UpdateData has saved the data set, and returned so the caller can record
            // it for rollback.
            return subjectMedication.SubjectMedicationId;
        }

        internal static bool DoesMatchingRecordExistInDatabase(int subjectId, int medicationId, double medicationDose,
                                                               int timesPerDay, DateTime beginDate, DateTime? endDate,
                                                               int? administrationRouteId)
        {
            return SubjectMedicationManager.DoesMatchExist(subjectId, medicationId, beginDate, endDate, medicationDose, 
                                                           timesPerDay, administrationRouteId);
        }
    }
}
