/*
 * Declares a yes/no callback over an entity, a search type, a medication group and an optional
 * interval, plus the enums it takes; MedicationEntityGroup uses -1 for None.
 */
namespace CymeVik.Web.UI.App_Code.Controls.Events
{
	using System.Web.UI;

	public delegate bool VariableFinderBoolDelegate(int entityId, VariableFinderSearchType searchType, MedicationEntityGroup entityGroup, int? intervalId);
	public enum VariableFinderSearchType
	{
		Medication = 1,
		MedicationGroup = 2,
		Variable = 3,
	}

	public enum MedicationEntityGroup
	{
		None = -1,
		Dosage = 1,
		Exposure = 2,
	}
}
