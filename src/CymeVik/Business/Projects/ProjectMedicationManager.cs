using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Projects
{
	/// <summary>
	/// Manager to manipulate/retrieve Medication objects.
	/// </summary>
	public sealed class ProjectMedicationManager
	{
		/// <returns>
		/// Returns a MedicationDataTable
		/// </returns>
		public static MedicationDataSet.MedicationDataTable SelectListData(int projectId)
		{
			// Delegates straight to the data layer; no business rule is applied here.
			return ProjectMedicationDAO.SelectListData(projectId);
		}

		private ProjectMedicationManager()
		{}
	}
}
