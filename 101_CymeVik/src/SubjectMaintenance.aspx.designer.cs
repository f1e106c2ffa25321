public partial class Projects_SubjectMaintenance
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea ChangeReasonText;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::Encounters_Controls_MaintenanceList EncounterList;
}
