/*
 * Reads an Excel workbook into a DataSet and drives three importers over it (subjects, encounters
 * and subject medications), which all share one mappings object built from that DataSet.
 * Validation runs the mapping checks first and goes on to the per-importer data checks only if
 * those pass, collecting every message in an ImportActionPlan. Import needs an error-free plan and
 * runs the importers in subject, encounter, medication order under one shared start time. Any
 * error or exception during import triggers a rollback in the reverse order. The list properties
 * read through to the importers' own collections.
 */
using NLog;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    using DataSet = System.Data.DataSet;
    public sealed class SubjectDataImportManager
    {
        /// <summary>
        /// True when the change reason is neither null nor empty; Validate checks it against the
        /// project's change-reason setting.
        /// </summary>
        private readonly bool _changeReasonSupplied;
        private readonly int _customerId;
        private readonly SubjectDataImportOptions _options;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly int _userId;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public SubjectDataImporter SubjectDataImporter { get; }
        public SubjectMedicationImporter SubjectMedicationImporter { get; }
        public EncounterImporter EncounterImporter { get; }
        public string FileName { get; set; }
        /// <summary>
        /// These getters forward to the importers, so they expose whatever the importers currently
        /// hold.
        /// </summary>
        public IList<ReferenceIdEncounterId> ReferenceIdEncounterIdsAdded { get { return EncounterImporter.ReferenceIdEncounterIdsAdded; } }
        public IList<int> SubjectMedicationsAdded { get { return SubjectMedicationImporter.SubjectMedicationsAdded; } }
        public List<int> SubjectsEnrolled { get { return SubjectDataImporter.SubjectsEnrolled; } }
        public IDictionary<string, int?> TradeNameToMedicationId { get { return SubjectMedicationImporter.TradeNameToMedicationId; } }

        public SubjectDataImportManager(int userId, int customerId, int projectId, string changeReason, SubjectDataImportOptions options, Stream excelStream)
        {
            // The trimmed DataSet instance is the one handed to the mappings and to all three
            // importers.
            var dataSet = ExcelDAO.GetData(excelStream);
            DataSetUtils.TrimColumnNames(dataSet);
            _userId = userId;
            _customerId = customerId;
            _changeReasonSupplied = !string.IsNullOrEmpty(changeReason);
            _options = options;
            _importMappings = new SubjectDataImportMappings(userId, customerId, projectId, options.AllowSubjectsToExist, dataSet);

            SubjectDataImporter = new SubjectDataImporter(userId, customerId, _importMappings, dataSet, changeReason, options);
            EncounterImporter = new EncounterImporter(userId, customerId, projectId, _importMappings, dataSet, changeReason, options);
            SubjectMedicationImporter = new SubjectMedicationImporter(userId, customerId, projectId, _importMappings, dataSet, changeReason, options);
        }

        /// <summary>
        /// For testing purposes only
        /// </summary>
        public SubjectDataImportManager(DataSet data, string changeReason, SubjectDataImportMappings mappings, SubjectDataImportOptions options, IDictionary<string, int?> tradeNameToMedicationId)
        {
            DataSetUtils.TrimColumnNames(data);
            _changeReasonSupplied = !string.IsNullOrEmpty(changeReason);
            _options = options;
            _importMappings = mappings;

            SubjectDataImporter = new SubjectDataImporter(1, 1, mappings, data, changeReason);
            EncounterImporter = new EncounterImporter(1, 1, 1, mappings, data, changeReason);
            SubjectMedicationImporter = new SubjectMedicationImporter(1, 1, 1, mappings, data, options, changeReason, tradeNameToMedicationId);
        }

        public void RollbackImport(ImportActionPlan actionPlan)
        {
            try
            {
                // Rollback runs in the reverse of Import's order. Any failure is rethrown wrapped,
                // with the original as the inner exception.
                SubjectMedicationImporter.RollbackImport();
                EncounterImporter.RollbackImport(actionPlan);
                SubjectDataImporter.RollbackImport(actionPlan);
            }
            catch (Exception ex)
            {
                throw new Exception("Exception encountered during subject data import rollback.", ex);
            }
        }

        public ImportActionPlan Validate()
        {
            // FileName must be set before this call to be recorded in the plan, along with the
            // login and role settings from the mappings and the detailed-validation flag.
            var actionPlan = new ImportActionPlan(_userId, _customerId, FileName, _importMappings.SubjectsCanLogin, _importMappings.ProjectRoles, _options.PerformDetailedValidation);
            Validate(actionPlan);
            return actionPlan;
        }

        public void Import(ImportActionPlan actionPlan)
        {
            // A plan carrying validation errors is rejected outright instead of being imported
            // partially.
            if (actionPlan.Errors.Count != 0)
            {
                throw new Exception("Cannot call import if any errors were found during validation");
            }

            //Make sure stats are at 0
            actionPlan.ClearStatistics();
            try
            {
                // Only the encounter and medication importers are reset before a run; the subject
                // importer is not.
                EncounterImporter.Reset();
                SubjectMedicationImporter.Reset();

                //Each import should use the same datetime
                actionPlan.ImportStartTime = ServiceLocator<ISystemServices>.Instance.GetDatabaseTime(null);

                SubjectDataImporter.Import(actionPlan);
                EncounterImporter.Import(actionPlan);
                SubjectMedicationImporter.Import(actionPlan);

                // Importers may report errors on the plan without throwing, and those errors still
                // undo the whole import.
                if (actionPlan.Errors.Count > 0)
                {
                    RollbackImport(actionPlan);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and turned into a plan error rather than rethrown, so
                // callers see the failure through actionPlan.Errors. If the rollback itself
                // throws, its wrapped exception escapes from here.
                Logger.Fatal(ex, "Error in Import");
                actionPlan.AddError(new ValidationMessage("SubjectImport.UnexpectedError", ex.Message));
                RollbackImport(actionPlan);
            }
        }

        public void Validate(ImportActionPlan actionPlan)
        {
            // Mapping errors end validation early, so the data checks run only against mappings
            // that passed.
            _importMappings.Validate(actionPlan);
            if (actionPlan.Errors.Count > 0)
            {
                return;
            }

            // A missing change reason adds an error but does not stop the data checks, so all
            // problems are reported together.
            if (_importMappings.ProjectValue.UseChangeReason && !_changeReasonSupplied)
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectRequiresChangeReason"));

            SubjectDataImporter.ValidateData(actionPlan);
            EncounterImporter.ValidateData(actionPlan);
            SubjectMedicationImporter.ValidateData(actionPlan);

            if (actionPlan.Errors.Count > 0)
            {
                // Any error empties the plan's cache, so nothing gathered during a failed
                // validation carries over.
                actionPlan.Cache.Clear();
            }
        }
    }
}
