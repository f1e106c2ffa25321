public partial class MedicationGroups_Controls_List
{
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
	protected CymeVik.Web.UI.App_Code.MedicationGroupListView ListView;
	protected CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;
	protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
}
