/*
 * Carries the six switches that control a subject data import. The validator reads the
 * detailed-validation, blank-as-delete and allow-existing switches, and every switch stays
 * settable after construction.
 */
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public class SubjectDataImportOptions
    {
        /// <summary>
        /// The constructor takes treatBlankAsDelete before sendWelcomeEmail, but the properties
        /// list them the other way round, so positional bool arguments must follow this signature.
        /// </summary>
        public SubjectDataImportOptions(bool addMedicationsToProject, bool allowSubjectsToExist,
            bool includeDuplicateSubjectMedications, bool performDetailedValidation, bool treatBlankAsDelete, bool sendWelcomeEmail)
        {
            AddMedicationsToProject = addMedicationsToProject;
            AllowSubjectsToExist = allowSubjectsToExist;
            IncludeDuplicateSubjectMedications = includeDuplicateSubjectMedications;
            PerformDetailedValidation = performDetailedValidation;
            TreatBlankAsDelete = treatBlankAsDelete;
            SendWelcomeEmail = sendWelcomeEmail;
        }

        public bool AddMedicationsToProject { get; set; }
        public bool AllowSubjectsToExist { get; set; }
        public bool IncludeDuplicateSubjectMedications { get; set; }
        /// <summary>
        /// When true, the validator skips recording per-row add/modify entries and instead asks the
        /// importer for statistics, but only if no errors were found.
        /// </summary>
        public bool PerformDetailedValidation { get; set; }
        public bool SendWelcomeEmail { get; set; }
        /// <summary>
        /// When true, a blank cell is read as a request to clear a value, so blank required values
        /// become errors even for subjects that already exist.
        /// </summary>
        public bool TreatBlankAsDelete { get; set; }

    }
}
