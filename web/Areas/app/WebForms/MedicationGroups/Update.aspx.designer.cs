public partial class MedicationGroups_Update
{
	protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationsButton;
	protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
	protected MedicationGroups_Controls_Attributes Attributes;
	protected MedicationGroups_Controls_MedicationList MedicationList;
}
