public partial class Medications_Controls_SingleSelector
{
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
	protected CymeVik.Web.UI.App_Code.MedicationListView ListView;
}
