/*
 * Holds five yes/no choices for one subject data import. The importer reads TreatBlankAsDelete to
 * decide two things: whether blank cells still reach the variable step, and whether a blank site
 * code counts as an error.
 */
namespace CymeVik.Business.Imports.SubjectData {
	public class SubjectDataImportOptions {
		public bool AddMedicationsToProject { get; set; }
		public bool AllowSubjectsToExist { get; set; }
		public bool IncludeDuplicateSubjectMedications { get; set; }
		public bool PerformDetailedValidation { get; set; }
		public bool TreatBlankAsDelete { get; set; }


		/// <summary>
		/// Sets every flag from the matching argument.
		/// </summary>
		public SubjectDataImportOptions(bool addMedicationsToProject, bool allowSubjectsToExist, bool includeDuplicateSubjectMedications,
		                                bool performDetailedValidation, bool treatBlankAsDelete) {
			AddMedicationsToProject = addMedicationsToProject;
			AllowSubjectsToExist = allowSubjectsToExist;
			IncludeDuplicateSubjectMedications = includeDuplicateSubjectMedications;
			PerformDetailedValidation = performDetailedValidation;
			TreatBlankAsDelete = treatBlankAsDelete;
		}
	}
}
