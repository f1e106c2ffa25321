/*
 * Holds the six switches that steer a subject data import. The validator in this namespace reads
 * them to decide which checks run and which rows fail. Each switch is set through the constructor
 * and can be changed later through its setter.
 */
namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public class SubjectDataImportOptions
    {
        public bool AddMedicationsToProject { get; set; }


        public bool AllowSubjectsToExist { get; set; }


        public bool IncludeDuplicateSubjectMedications { get; set; }


        public bool PerformDetailedValidation { get; set; }


        public bool SetEmailAsVerified { get; set; }


        public bool TreatBlankAsDelete { get; set; }


        /// <summary>
        /// Takes treatBlankAsDelete before setEmailAsVerified, the reverse of the property order,
        /// so positional callers must follow the parameter list and not the property list.
        /// </summary>
        public SubjectDataImportOptions(bool addMedicationsToProject, bool allowSubjectsToExist, bool includeDuplicateSubjectMedications, bool performDetailedValidation, bool treatBlankAsDelete, bool setEmailAsVerified)
        {
            this.AddMedicationsToProject = addMedicationsToProject;
            this.AllowSubjectsToExist = allowSubjectsToExist;
            this.IncludeDuplicateSubjectMedications = includeDuplicateSubjectMedications;
            this.PerformDetailedValidation = performDetailedValidation;
            this.TreatBlankAsDelete = treatBlankAsDelete;
            this.SetEmailAsVerified = setEmailAsVerified;
        }
    }
}
