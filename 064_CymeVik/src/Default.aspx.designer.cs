public partial class Medications_Default
{
	protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationsButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationClassesButton;
	protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
	protected Medications_Controls_List MedicationList;
	protected MedicationClasses_Controls_List MedicationClassList;
}
