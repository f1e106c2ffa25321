public partial class Projects_Overview
{
    protected global::CymeVik.Web.UI.Controls.Toolbar.BackButton BackButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton EditProjectButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton DataManagementButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton SubjectDataImportButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton EditExpressrionButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton PrintFormsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton CustomAttributesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton IdentifyingSubjectsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton RandomizationAttributesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton FeaturesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton VariableGroupsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton IntervalsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectReportButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton UsersButton;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::Projects_Controls_Attributes Attributes;

    protected global::Projects_Controls_CustomAttributes CustomAttributes;

    protected global::CymeVik.Web.App.Projects.Controls.IdentifyingSubjects IdentifyingSubjects;

    protected global::Randomizations_Controls_AttributesView RandomizationAttributes;

    protected global::Projects_Controls_FeaturesView Features;

    protected global::Projects_Controls_VariableGroupList VariableGroupList;

    protected global::Intervals_Controls_List IntervalList;

    protected global::Medications_Controls_List MedicationList;

    protected global::SubjectReports_Controls_List SubjectReportList;

    protected global::Users_Controls_ProjectList UserList;
}
