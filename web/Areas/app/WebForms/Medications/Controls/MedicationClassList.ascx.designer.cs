public partial class Medications_Controls_MedicationClassList
{
	protected CymeVik.Web.UI.Controls.Buttons.NewButton OpenSelectMedicationClassesButton;
	protected MedicationClasses_Controls_List MedicationClassList;
	protected System.Web.UI.WebControls.LinkButton ContinueButton;
}
