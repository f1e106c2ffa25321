public partial class MedicationGroups_Controls_MedicationList
{
	protected CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;
	protected CymeVik.Web.UI.App_Code.MedicationGroupMedicationListView ListView;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Multiplier;
	protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
}
