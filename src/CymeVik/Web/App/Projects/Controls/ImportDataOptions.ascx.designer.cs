namespace CymeVik.Web.App.Projects.Controls {
    
    
    public partial class ImportDataOptions {
        
        /// <summary>
        /// ImportFileUpload control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.FileUpload ImportFileUpload;
        
        /// <summary>
        /// IgnoreBlankValues control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IgnoreBlankValues;
        
        /// <summary>
        /// AllowSubjectsToExist control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox AllowSubjectsToExist;
        
        /// <summary>
        /// AddImportedMedicationsToProject control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox AddImportedMedicationsToProject;
        
        /// <summary>
        /// IncludeDuplicateSubjectMedications control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IncludeDuplicateSubjectMedications;
        
        /// <summary>
        /// PerformDetailedValidation control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox PerformDetailedValidation;
        
        /// <summary>
        /// ChangeReason control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;
        
        /// <summary>
        /// GenerateActionPlanButton control.
        /// </summary>
        protected global::CymeVik.Web.UI.Controls.Buttons.Button GenerateActionPlanButton;
    }
}
