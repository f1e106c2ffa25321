public partial class Projects_Controls_Import
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl SuccessMessageDiv;

    protected global::System.Web.UI.WebControls.Label SuccessMessageLabel;

    protected global::System.Web.UI.WebControls.FileUpload ImportFileUpload;

    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder2;

    protected global::System.Web.UI.WebControls.CheckBox MakeInstallationLevelCodesUnique;

    protected global::System.Web.UI.WebControls.CheckBox SkipUsersThatExist;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox NewProjectNameText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LicenseKeyText;

    protected global::CymeVik.Web.UI.Controls.Validators.LicenseKeyValidator LicenseKeyValidator;

    protected global::System.Web.UI.WebControls.CheckBox CreateSitesThatDoNotExistCheckBox;

    protected global::System.Web.UI.WebControls.CheckBox ImportUserRoleAssignmentsCheckBox;

    protected global::CymeVik.Web.UI.Controls.Buttons.Button ImportButton;

    protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
}
