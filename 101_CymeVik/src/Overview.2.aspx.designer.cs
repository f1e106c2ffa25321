public partial class Subjects_Overview
{
    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarProjectDrop ToolbarProjectDrop;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton ToolbarImageButton1;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton DeleteButton;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop SearchType;

    protected global::System.Web.UI.WebControls.TextBox SearchParameter;

    protected global::System.Web.UI.WebControls.Button GoButton;

    protected global::Subjects_Controls_Summary SubjectSummary;

    protected global::System.Web.UI.UpdatePanel EntityDetailsUpdatePanel;

    protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton DashboardButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton QueryListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AccountSettingsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton TaskSearchButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AdverseEventListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton EncounterListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SubjectReportTemplatesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton ScreenSubjectButton;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Div1;

    protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton RandomizeSubjectButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.LinkButton EnrollSubjectButton;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::Subjects_Controls_Dashboard Dashboard;

    protected global::Subjects_Controls_AttributesView Attributes;

    protected global::Queries_Controls_List QueryList;

    protected global::SubjectMedications_Control_List MedicationList;

    protected global::Subjects_Controls_AccountSettingsView AccountSettings;

    protected global::Tasks_Controls_Search TaskSearch;

    protected global::AdverseEvents_Controls_List AdverseEventList;

    protected global::Encounters_Controls_List EncounterList;

    protected global::Reports_Controls_SubjectReports SubjectReportTemplates;

    protected global::System.Web.UI.UpdatePanel ChangeReasonUpdatePanel;

    protected global::System.Web.UI.WebControls.Panel ChangeReasonPanel;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReason;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReasonText;

    protected global::CymeVik.Web.App.Subjects.Controls.EnrollSubject EnrollSubject;

    protected global::Randomizations_Controls_RandomizeSubject RandomizeSubject;

    protected global::System.Web.UI.WebControls.Button DeleteMedicationButton;

    protected global::System.Web.UI.WebControls.Button DeleteMedicationCancelButton;

    protected global::System.Web.UI.WebControls.Button PerformRandomizeSubjectButton;

    protected global::System.Web.UI.WebControls.Button PerformEnrollmentButton;

    protected global::System.Web.UI.WebControls.Button PerformUnEnrollmentButton;

    protected global::System.Web.UI.WebControls.Button TurnOffDataCompletionStatusMessageButton;
}
