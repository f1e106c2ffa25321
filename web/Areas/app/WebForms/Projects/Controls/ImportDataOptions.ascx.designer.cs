public partial class Projects_Controls_ImportDataOptions
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.FileUpload ImportFileUpload;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IgnoreBlankValues;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox AllowSubjectsToExist;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox AddImportedMedicationsToProject;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IncludeDuplicateSubjectMedications;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox PerformDetailedValidation;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox SendWelcomeEmail;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;

    protected global::CymeVik.Web.UI.Controls.Buttons.Button GenerateActionPlanButton;
}
