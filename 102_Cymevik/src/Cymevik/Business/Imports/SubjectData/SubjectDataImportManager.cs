/*
 * Coordinates a subject data import from one spreadsheet through three importers (subjects,
 * encounters and subject medications), which share one DataSet and one SubjectDataImportMappings.
 * Validate builds an ImportActionPlan, checks the mappings first and stops there on errors, then
 * lets each importer add its messages to the plan. Import accepts only a plan with no errors and
 * runs subjects, then encounters, then medications. On an exception it records the error and rolls
 * back in reverse order. The second constructor takes already-loaded data, mappings and a
 * trade-name-to-medication map, and passes 1 for the user, customer and project ids.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using System.Data;
using System.Collections.Generic;
using System.IO;
using CymeVik.Data.Dao;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData
{
	using DataSet = System.Data.DataSet;
	public sealed class SubjectDataImportManager
    {
        private readonly bool _changeReasonSupplied;
        private readonly int _customerId;
        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectDataImportOptions _options;
        private readonly int _userId;

        /// <summary>
        /// All three importers read the same _importMappings and data; the properties below expose
        /// what they have recorded.
        /// </summary>
        private readonly SubjectDataImporter _subjectDataImporter;
        private readonly SubjectMedicationImporter _subjectMedicationImporter;
        private readonly EncounterImporter _encounterImporter;

        public SubjectDataImporter SubjectDataImporter { get { return _subjectDataImporter; } }
        public SubjectMedicationImporter SubjectMedicationImporter { get { return _subjectMedicationImporter; } }
        public EncounterImporter EncounterImporter { get { return _encounterImporter; } }
        public string FileName { get; set; }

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

        public SubjectDataImportManager(
            int userId,
            int customerId,
            int projectId,
            string changeReason,
            SubjectDataImportOptions options,
            Stream excelStream)
        {
            _data = ExcelDAO.GetData(excelStream);

            _userId = userId;
            _customerId = customerId;

            // Only whether a reason was given is kept here; the text itself is passed to each
            // importer.
            _changeReasonSupplied = !StringUtils.IsEmpty(changeReason);

            _options = options;

            // The mappings are built from the same DataSet that the importers read.
            _importMappings = new SubjectDataImportMappings(
                userId,
                customerId,
                projectId,
                options.AllowSubjectsToExist,
                _data);

            _subjectDataImporter = new SubjectDataImporter(
                userId,
                customerId,
                _importMappings,
                _data,
                changeReason,
                options);
            _encounterImporter = new EncounterImporter(
                userId,
                customerId,
                projectId,
                _importMappings,
                _data,
                changeReason,
                options);
            _subjectMedicationImporter = new SubjectMedicationImporter(
                userId,
                customerId,
                projectId,
                _importMappings,
                _data,
                changeReason,
                options);
        }

        public SubjectDataImportManager(
            DataSet data, 
            string changeReason,
            SubjectDataImportMappings mappings,
            SubjectDataImportOptions options,
            IDictionary<string, int?> tradeNameToMedicationId)
        {
            _changeReasonSupplied = !StringUtils.IsEmpty(changeReason);

            _options = options;

            _importMappings = mappings;

            // This constructor leaves _userId, _customerId and _data at their defaults, and
            // Validate() passes those ids into the plan.
            _subjectDataImporter = new SubjectDataImporter(1, 1, mappings, data, changeReason);
            _encounterImporter = new EncounterImporter(1, 1, 1, mappings, data, changeReason);
            // Only the medication importer receives tradeNameToMedicationId, whose values may be
            // null; options are passed before changeReason here.
            _subjectMedicationImporter = new SubjectMedicationImporter(1, 1, 1, mappings, data, options, changeReason, tradeNameToMedicationId);
        }

         /// <summary>
        /// The goal of this method is to create a reverse and delete method for a complete import 
        /// of subject data.
        /// </summary>
        public void RollbackImport(ImportActionPlan actionPlan)
        {
            try
            {
                // Undoes work in the reverse of Import's order. A failure is wrapped and rethrown,
                // so the remaining steps are skipped.
                _subjectMedicationImporter.RollbackImport();
                _encounterImporter.RollbackImport(actionPlan);
                _subjectDataImporter.RollbackImport();
            }
            catch (System.Exception ex)
            {
                throw new Exception("Exception encountered during subject data import rollback.", ex);
            }
        }

        public ImportActionPlan Validate()
        {
            ProjectValue projectValue = _importMappings.ProjectValue;
            // Login and role settings come from the project resolved by the mappings;
            // PerformDetailedValidation comes from the options.
            ImportActionPlan actionPlan = new ImportActionPlan(_userId,_customerId, FileName, 
                projectValue.AllowSubjectsToLogin,_importMappings.ProjectRoles,_options.PerformDetailedValidation);
            Validate(actionPlan);
            return actionPlan;
        }

        public void Import(ImportActionPlan actionPlan)
        {
            // Validate must have run on this plan and found nothing, otherwise Import throws
            // before changing anything.
            if (actionPlan.Errors.Count != 0)
            {
                throw new System.Exception("Cannot call import if any errors were found during validation");
            }

            actionPlan.ClearStatistics();

            try
            {
                // The encounter and medication importers are reset so that a repeated Import
                // starts from empty lists; the subject importer gets no Reset call here.
                _encounterImporter.Reset();
                _subjectMedicationImporter.Reset();

                _subjectDataImporter.Import(actionPlan);
                _encounterImporter.Import(actionPlan);
                _subjectMedicationImporter.Import(actionPlan);
            }
            catch (System.Exception ex)
            {
                // The error is logged and added to the plan before rollback. A rollback failure
                // does escape Import, unlike the import failure itself.
                LogFactory.GetErrorLogger().LogAndEmail(ex, ""); 
                actionPlan.AddError(new ValidationMessage(
                    "SubjectImport.UnexpectedError", ex.Message));
                RollbackImport(actionPlan);
            }
        }

        public void Validate(ImportActionPlan actionPlan)
        {
            // Mapping errors end validation early, since the importers work through these
            // mappings.
            _importMappings.Validate(actionPlan);
            if (actionPlan.Errors.Count > 0)
            {
                return;
            }

            // This is an error only when the project uses change reasons; validation goes on so
            // the importers can still report.
            if (_importMappings.ProjectValue.UseChangeReason && !this._changeReasonSupplied)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ProjectRequiresChangeReason", null));
            }

            // Each importer runs even if an earlier one added errors, so the plan collects all
            // messages in one pass.
            _subjectDataImporter.ValidateData(actionPlan);
            _encounterImporter.ValidateData(actionPlan);
            _subjectMedicationImporter.ValidateData(actionPlan);


            //Cache contains every subject's original data and revised data.
            //If there is not going to be an import, then clear the cache
            //to free up memory.
            if (actionPlan.Errors.Count > 0)
            {
                actionPlan.Cache.Clear();
            }
        }
    }
}
