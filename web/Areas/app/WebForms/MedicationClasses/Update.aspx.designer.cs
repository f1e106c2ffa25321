public partial class MedicationClasses_Update
{
	protected MedicationClasses_Controls_Attributes Attributes;
}
