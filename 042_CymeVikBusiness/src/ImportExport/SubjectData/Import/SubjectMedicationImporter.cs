/*
 * Imports the SubjectMedication sheet. Each row's trade name is resolved to a medication id, and a
 * subject medication record is written for the subject found by reference id. Optionally, the
 * medication is also added to the project's medication list. The instance keeps the ids of records
 * and project medications it created, so RollbackImport can undo them. Import calls Reset first,
 * so rollback covers only the latest run. Trade-name lookups are cached per instance, and errors,
 * duplicates and additions are reported through the ImportActionPlan.
 */
using System;
using System.Collections.Generic;
using System.Data;

using CymeVik.Business.ProjectsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Data.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public sealed class SubjectMedicationImporter
    {
        #region Constructors

        internal SubjectMedicationImporter(int userId, int customerId, int projectId, SubjectDataImportMappings importMappings,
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
        /// Takes a caller-supplied trade-name cache in place of the default case-insensitive one.
        /// Earlier lookups are then reused and new ones are added to the caller's dictionary, whose
        /// own comparer decides whether differently cased names match. The options and changeReason
        /// parameters come in the opposite order from the other constructor.
        /// </summary>
        internal SubjectMedicationImporter(int userId, int customerId, int projectId, SubjectDataImportMappings importMappings,
            DataSet data, SubjectDataImportOptions options, string changeReason,
            IDictionary<string, int?> tradeNameToMedicationId) : this(userId, customerId, projectId, importMappings, data, 
            changeReason, options)
        {
            _tradeNameToMedicationId = tradeNameToMedicationId;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Undoes the latest Import. The project medication table is loaded once, each tracked
        /// medication is removed, and the table is saved with a single UpdateData. Then each
        /// created subject medication is deleted under the same user and change reason. Project
        /// removal runs only when AddMedicationsToProject is set, the same condition under which
        /// Import adds to the project.
        /// </summary>
        internal void RollbackImport()
        {
            if (_options.AddMedicationsToProject)
            {
                MedicationDataSet.MedicationDataTable dt = ProjectMedicationManager.SelectListData(_projectId);

                foreach (int medicationId in _medicationsAddedToProject)
                {
                    ProjectMedicationManager.RemoveMedication(dt, medicationId);
                }

                ProjectMedicationManager.UpdateData(dt);
            }

            foreach (int subjectMedicationId in _subjectMedicationsAdded)
            {
                SubjectMedicationManager.Delete(subjectMedicationId, _userId, _changeReason);
            }
        }

        /// <summary>
        /// Clears the tracking lists so a later RollbackImport does not touch records from an
        /// earlier run.
        /// </summary>
        internal void Reset()
        {
            _subjectMedicationsAdded.Clear();
            _medicationsAddedToProject.Clear();
        }

        /// <summary>
        /// Does nothing unless the mappings include a medication sheet and the project shows
        /// medication info. Rows are handled in sheet order, and a row rejected as a duplicate is
        /// skipped before any project change. With AddMedicationsToProject, the project table is
        /// loaded once, edited in memory per row and saved once after the loop.
        /// </summary>
        internal void Import(ImportActionPlan actionPlan)
        {
            if (!_importMappings.HaveSubjectMedicationSheet || !_importMappings.ProjectValue.IsMedicationInfoShown)
            {
                return;
            }

            Reset();
            MedicationDataSet.MedicationDataTable medicationsInProject = 
                _options.AddMedicationsToProject ? ProjectMedicationManager.SelectListData(_projectId) : null;

            DataTable subjectMedicationData = _data.Tables[SheetName];

            //first add all of the subject medications
            foreach (DataRow row in subjectMedicationData.Rows)
            {
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, row);
                int medicationId = ValidateTradeNameAndGetMedicationId(referenceId, row, actionPlan).Value;

                int? subjectMedicationId = InsertSubjectMedicationRecord(actionPlan, referenceId, medicationId, row);
                if (!subjectMedicationId.HasValue)
                {
                    continue;
                }

                _subjectMedicationsAdded.Add(subjectMedicationId.Value);

                //now add the medication to the project for each of these
                //in case the user wants to
                if (_options.AddMedicationsToProject)
                {
                    // Only medications for which AddMedication returns true are tracked for
                    // rollback and listed in the plan.
                    bool added = ProjectMedicationManager.AddMedication(medicationsInProject, _userId, _projectId, medicationId, "", "", "");
               
                    if (added)
                    {
                        _medicationsAddedToProject.Add(medicationId);
                        string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, row);
                        actionPlan.MedicationsAddedToProject.Add(tradeName);
                    }
                }
            }  

            if (_options.AddMedicationsToProject)
            {
                ProjectMedicationManager.UpdateData(medicationsInProject);
            }
        }

        internal void ValidateData(ImportActionPlan actionPlan)
        {
            SubjectMedicationImportValidator validator = 
                new SubjectMedicationImportValidator(_data, _importMappings, this);
            validator.ValidateData(actionPlan);
        }

        /// <summary>
        /// Blank names and names not in the route list give null. Matching ignores case, so 'X' and
        /// 'x' map to the same id.
        /// </summary>
        internal int? ConvertAdministrationRouteNameToId(string routeName)
        {
            if (StringUtils.IsEmpty(routeName))
            {
                return null;
            }

            int result;
            return AdministrationRoutes.TryGetValue(routeName, out result) ? (int?)result : null;
        }

        /// <summary>
        /// Returns null without a lookup when the required trade-name field is missing. Each lookup
        /// is cached, misses included, so an unknown name is queried once and later served as null
        /// from the cache. An unresolved name adds TradeNameNotFound, yet the reference id and
        /// trade name are still added to the plan's SubjectMedicationsAdded.
        /// </summary>
        internal int? ValidateTradeNameAndGetMedicationId(string referenceId, DataRow dataRow, ImportActionPlan actionPlan)
        {
            if (!SubjectMedicationImportValidator.SetErrorIfRequiredFieldMissing(
                    SubjectImportSystemColumn.TradeName, dataRow, actionPlan))
            {                
                return null;
            }

            string originalMedicationTradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);

            int? medicationId;
            if (_tradeNameToMedicationId.ContainsKey(originalMedicationTradeName))
            {
                medicationId = _tradeNameToMedicationId[originalMedicationTradeName];
            }
            else
            {
                medicationId = MedicationManager.SelectMedicationIdFromTradeName(_customerId, originalMedicationTradeName);
                _tradeNameToMedicationId.Add(originalMedicationTradeName, medicationId);
            }

            if (!medicationId.HasValue)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.TradeNameNotFound",
                    originalMedicationTradeName, referenceId, SheetName));
            }

            //Add this so that the medications can be created if needed
            actionPlan.SubjectMedicationsAdded.Add(new ReferenceIdMedication(referenceId, originalMedicationTradeName));

            return medicationId;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Ids of project medications added by the current Import, read by RollbackImport.
        /// </summary>
        private readonly IList<int> _medicationsAddedToProject = new List<int>();
        /// <summary>
        /// Ids of subject medication records created by the current Import, also exposed through
        /// SubjectMedicationsAdded.
        /// </summary>
        private readonly IList<int> _subjectMedicationsAdded = new List<int>();
        /// <summary>
        /// Maps trade name to medication id, with null for names not found; differently cased
        /// spellings share one entry.
        /// </summary>
        private readonly IDictionary<string, int?> _tradeNameToMedicationId = new Dictionary<string, int?>( StringComparer.OrdinalIgnoreCase );
        
        #endregion

        #region Internal Properties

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
	
        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the row's system columns and writes one record. When duplicates are excluded and
        /// an equal record already exists for the subject, it lists the duplicate in the plan
        /// instead and returns null. Dates, times per day and dose are parsed with current-culture
        /// rules, and an empty end date stays null. The new id is read from the object after
        /// UpdateData saves its data set.
        /// </summary>
        private int? InsertSubjectMedicationRecord(ImportActionPlan actionPlan, string referenceId, int medicationId, DataRow dataRow)
        {
            string administrationRouteName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.AdministrationRoute, dataRow);
            int? administrationRouteId = ConvertAdministrationRouteNameToId(administrationRouteName);
            DateTime beginDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.BeginDate, dataRow).Value;
            DateTime? endDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.EndDate, dataRow);
            string timesPerDayString = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TimesPerDay, dataRow);
            int timesPerDay = int.Parse(timesPerDayString);
            string doseString = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MedicationDose, dataRow);
            double doseValue = double.Parse(doseString);
            string indication = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.Indication, dataRow);
            string medicationNote = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.SubjectMedicationNote, dataRow);

            // The subject id comes from the plan's cache, so the reference id must map to a
            // subject it already knows.
            int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);

            if (!_options.IncludeDuplicateSubjectMedications && 
                DoesMatchingRecordExistInDatabase(subjectId, medicationId, doseValue, timesPerDay, 
                beginDate, endDate, administrationRouteId))
            {
                string medicationTradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);
                actionPlan.SubjectMedicationDuplicates.Add(new ReferenceIdMedication(referenceId, medicationTradeName));
                return null;
            }

            SubjectMedication subjectMedication = new SubjectMedication(_userId, subjectId);

            subjectMedication.MedicationId = medicationId;
            subjectMedication.BeginDate = beginDate;
            subjectMedication.EndDate = endDate;
            subjectMedication.Dose = doseValue;
            subjectMedication.TimesPerDay = timesPerDay;
            subjectMedication.AdministrationRouteId = administrationRouteId;
            subjectMedication.Indication = indication;
            subjectMedication.Note = medicationNote;
            subjectMedication.ChangeReason = _changeReason;

            SubjectMedicationManager.UpdateData(subjectMedication.DataSet);

            return subjectMedication.SubjectMedicationId;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Built once, on first use, from the AdministrationRoute resource list by flipping each
        /// id-to-name pair into a case-insensitive name-to-id map. Names must be unique ignoring
        /// case, because Add throws on a repeated key.
        /// </summary>
        private IDictionary<string, int> AdministrationRoutes
        {
            get
            {
                if (_administrationRoutes == null)
                {
                    IDictionary<int, string> routes = ResourceContext.ResourceProvider.GetList<int>(ResourceType.CymeVik, "AdministrationRoute");
                    IDictionary<string, int> lookupRoutes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                    foreach (var kvp in routes)
                    {
                        lookupRoutes.Add(kvp.Value, kvp.Key);
                    }
                    _administrationRoutes = lookupRoutes;
                }
                return _administrationRoutes;
            }
        }

        #endregion

        #region Private Fields

        private readonly string _changeReason;
        private readonly int _customerId;
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        private readonly int _projectId;
        private readonly int _userId;

        /// <summary>
        /// Null until AdministrationRoutes first fills it.
        /// </summary>
        private IDictionary<string, int> _administrationRoutes;

        #endregion

        #region Constants

        /// <summary>
        /// Name of the DataSet table holding the medication rows, also used in error messages.
        /// </summary>
        internal const string SheetName = "SubjectMedication";

        #endregion

        #region Static Methods

        /// <summary>
        /// Passes the fields to SubjectMedicationManager.DoesMatchExist in that method's order,
        /// where both dates come before dose and times per day.
        /// </summary>
        internal static bool DoesMatchingRecordExistInDatabase(int subjectId, int medicationId, double dose, int timesPerDay, DateTime beginDate, DateTime? endDate, int? administrationRouteId)
        {
            return SubjectMedicationManager.DoesMatchExist(subjectId, medicationId, beginDate, endDate, dose, timesPerDay, administrationRouteId);
        }

        #endregion
    }
}
