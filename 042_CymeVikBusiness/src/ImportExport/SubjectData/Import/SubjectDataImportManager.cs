/*
 * Validates and then imports subject, encounter and medication rows from one DataSet, normally
 * read from an Excel stream. Shared import mappings and three importers all work on that same
 * data. Validation runs the mapping checks, then each importer's checks in subject, encounter,
 * medication order, and collects results in an ImportActionPlan. Import requires a plan with no
 * errors and imports in the same order. Any error or exception during import triggers a rollback
 * in reverse order: medications, encounters, then subjects. The lists of added records are read
 * straight from the importers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using NLog;
using CymeVik.BootStrap;
using CymeVik.Business.Activity;
using CymeVik.Business.Enrollment;
using CymeVik.Business.Users;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Domain;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    /// <summary>
    /// <para>This class handles all of the stages of the SubjectDataImport. Primarily it has
    /// the following methods:</para>
    /// <list type="">
    /// <item><description>RollbackImport</description></item>
    /// <item><description>Validate</description></item>
    /// <item><description>Import</description></item>
    /// </list>
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeRedundantParentheses")]
    public sealed class SubjectDataImportManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True for any non-empty reason, even one made only of spaces. Validation uses it only
        /// when the project demands a change reason.
        /// </summary>
        private readonly bool _changeReasonSupplied;
        private readonly int _customerId;
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        private readonly int _userId;

        private readonly SubjectDataImporter _subjectDataImporter;
        public SubjectDataImporter SubjectDataImporter { get { return _subjectDataImporter; } }

        private readonly SubjectMedicationImporter _subjectMedicationImporter;
        public SubjectMedicationImporter SubjectMedicationImporter { get { return _subjectMedicationImporter; } }

        private readonly EncounterImporter _encounterImporter;
        public EncounterImporter EncounterImporter { get { return _encounterImporter; } }

        public String FileName { get; set; }

        /// <summary>
        /// These pass-through properties return the importers' own collections, so they reflect
        /// whatever the last import or rollback left in them.
        /// </summary>
        public IList<ReferenceIdEncounterId> ReferenceIdEncounterIdsAdded
        {
            get { return _encounterImporter.ReferenceIdEncounterIdsAdded; }
        }

        public IList<int> SubjectMedicationsAdded
        {
            get { return _subjectMedicationImporter.SubjectMedicationsAdded; }
        }

        public List<int> SubjectsEnrolled
        {
            get { return _subjectDataImporter.SubjectsEnrolled; }
        }

        public IDictionary<string, int?> TradeNameToMedicationId
        {
            get { return _subjectMedicationImporter.TradeNameToMedicationId; }
        }

        public List<int> SubjectsWithUserData
        {
            get { return _subjectDataImporter.SubjectsWithUserData; }
        }

        public SubjectDataImportManager(int userId, int customerId, int projectId, string changeReason, SubjectDataImportOptions options, Stream excelStream)
        {
            // The DataSet is read once and shared by the mappings and all three importers, so
            // every stage sees the same tables and trimmed column names.
            _data = ExcelDAO.GetData(excelStream);
            _data.TrimColumnNames();
            _userId = userId;
            _customerId = customerId;
            _changeReasonSupplied = !String.IsNullOrEmpty(changeReason);
            _options = options;
            _importMappings = new SubjectDataImportMappings(userId, customerId, projectId, options.AllowSubjectsToExist, options.SetEmailAsVerified, _data);
            _subjectDataImporter = new SubjectDataImporter(userId, customerId, _importMappings, _data, changeReason, options);
            _encounterImporter = new EncounterImporter(userId, customerId, projectId, _importMappings, _data, changeReason, options);
            _subjectMedicationImporter = new SubjectMedicationImporter(userId, customerId, projectId, _importMappings, _data, changeReason, options);
        }

        /// <summary>
        /// Builds the manager from an already loaded DataSet and prepared mappings, giving the
        /// importers fixed ids of 1. Here _data stays null and _userId and _customerId stay 0, so
        /// Validate() creates plans with user and customer 0.
        /// </summary>
        public SubjectDataImportManager(DataSet data, string changeReason, SubjectDataImportMappings mappings, SubjectDataImportOptions options, IDictionary<string, int?> tradeNameToMedicationId)
        {
            data.TrimColumnNames();
            _changeReasonSupplied = !String.IsNullOrEmpty(changeReason);
            _options = options;

            _importMappings = mappings;
            _subjectDataImporter = new SubjectDataImporter(userId: 1, customerId: 1, mappings: mappings,
                data: data, changeReason: changeReason);

            _encounterImporter = new EncounterImporter(userId: 1, customerId: 1, projectId: 1,
                mappings: mappings, data: data, changeReason: changeReason);

            _subjectMedicationImporter = new SubjectMedicationImporter(userId: 1, customerId: 1, projectId: 1, 
                mappings: mappings,  data: data, options: options, changeReason: changeReason, 
                tradeNameToMedicationId: tradeNameToMedicationId);
        }

        /// <summary>
        /// Undoes the importers in reverse of their import order. If one rollback throws, the later
        /// ones are not attempted, and the failure is rethrown wrapped in a single exception.
        /// </summary>
        public void RollbackImport(ImportActionPlan actionPlan)
        {
            try
            {
                _subjectMedicationImporter.RollbackImport();
                _encounterImporter.RollbackImport(actionPlan);
                _subjectDataImporter.RollbackImport();
            }
            catch (Exception e)
            {
                throw new Exception("Exception encountered during subject data import rollback.", e);
            }
        }

        public ImportActionPlan Validate()
        {
            // Login permission and project roles come from the mappings, so a plan built before
            // the mappings are valid may carry incomplete values.
            var returnValue = new ImportActionPlan(userId: _userId, customerId: _customerId,
                fileName: FileName, subjectsCanLogin: _importMappings.SubjectsCanLogin, projectRoles: _importMappings.ProjectRoles, performDetailedValidation: _options.PerformDetailedValidation);
            Validate(returnValue);
            return returnValue;
        }

        public void Import(ImportActionPlan actionPlan)
        {
            // Import is allowed only after a validation run that left no errors in this plan.
            if (actionPlan.Errors.Count != 0)
                throw new Exception("Cannot call import if any errors were found during validation");

            // Statistics are cleared so that reusing a plan counts only this run.
            actionPlan.ClearStatistics();
            try
            {
                // Only the encounter and medication importers are reset before importing. Subjects
                // go first so that encounters and medications can refer to them.
                _encounterImporter.Reset();
                _subjectMedicationImporter.Reset();
                _subjectDataImporter.Import(actionPlan);
                _encounterImporter.Import(actionPlan);
                _subjectMedicationImporter.Import(actionPlan);

                // Errors added during import by any importer cause everything imported so far to
                // be rolled back, not just the failing stage.
                if (actionPlan.Errors.Count > 0)
                {
                    RollbackImport(actionPlan);
                }
            }
            catch (Exception e)
            {
                // The exception becomes a plan error, so callers see failures in the plan. An
                // exception thrown by the rollback itself still escapes this method.
                Logger.FatalException("Error in Import", e);
                actionPlan.AddError(new ValidationMessage("SubjectImport.UnexpectedError", new object[] { e.Message }));
                RollbackImport(actionPlan);
            }
        }
        
        public void Validate(ImportActionPlan actionPlan)
        {
            // Mapping errors end validation early, because the importers depend on valid mappings.
            _importMappings.Validate(actionPlan);

            if (actionPlan.Errors.Count > 0)
                return;

            // A missing change reason is recorded but does not stop the importers' own checks.
            // That way one pass reports every problem.
            if (_importMappings.ProjectValue.UseChangeReason && !_changeReasonSupplied)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectRequiresChangeReason", null));
            }

            _subjectDataImporter.ValidateData(actionPlan);         // must be done first for imports, no 'encounters' should exist without subjects
            _encounterImporter.ValidateData(actionPlan);       // must be done before the medications for reference id exists
            _subjectMedicationImporter.ValidateData(actionPlan);

            if (actionPlan.Errors.Count > 0)
            {
                // The plan's cache is emptied whenever validation finds errors, so no cached state
                // from a failed run carries into a later import.
                actionPlan.Cache.Clear();
            }
        }
    }
}
