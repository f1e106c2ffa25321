public partial class Medications_Controls_List
{
	protected CymeVik.Web.UI.Controls.Buttons.IconButton ShowImportButton;
	protected CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;
	protected CymeVik.Web.UI.Controls.Standard.Label Label1;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
	protected CymeVik.Web.UI.App_Code.MedicationListView ListView;
	protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
	protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton2;
}
