/*
 * Binds the subject import settings posted to the API and converts them into
 * SubjectDataImportOptions. The six booleans are passed positionally.
 */
using CymeVik.Business.ImportExport.SubjectData.Import;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class SubjectImportPostModel
    {
        #region Extension Methods

        public SubjectDataImportOptions ToBusinessObject()
        {
            // Arguments follow the constructor's parameter order, not the property order.
            // ChangeReason is not part of the options object.
            return new SubjectDataImportOptions(AddMedicationsToProject, AllowSubjectsToExist, IncludeDuplicateSubjectMedications,
                PerformDetailedValidation, TreatBlankAsDelete, SendWelcomeEmail);
        }

        #endregion

        #region Properties

        public bool AddMedicationsToProject { get; set; }
        public bool AllowSubjectsToExist { get; set; }
        public bool IncludeDuplicateSubjectMedications { get; set; }
        public bool PerformDetailedValidation { get; set; }
        public bool SendWelcomeEmail { get; set; }
        public string ChangeReason { get; set; }
        public bool TreatBlankAsDelete { get; set; }

        #endregion
    }
}
