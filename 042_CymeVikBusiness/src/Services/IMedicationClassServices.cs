using CymeVik.Business.MedicationsNS;

namespace CymeVik.Business.Services
{
	/// <summary>
	/// Contract for saving a medication class.
	/// </summary>
	public interface IMedicationClassServices
	{
		/// <summary>
		/// This takes the MedicationsNS MedicationClass type.
		/// </summary>
		void Update(MedicationClass medicationClass);
	}
}
