/*
 * Static business entry points for medications. Most calls forward to MedicationDAO, while loading
 * and saving a full MedicationsNS.Medication go through MedicationFacade.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Medications
{
	public static class MedicationManager
	{
		/// <summary>
		/// Check to see if the medication trade name already exists
		/// </summary>
		/// <param name="customerId"></param>
		/// <param name="tradeName"></param>
		/// <param name="medicationIdToIgnore"> </param>
		public static bool DoesTradeNameExist(int customerId, int medicationIdToIgnore, string tradeName)
		{
			// Any non-null id counts as a match; the given medication id is passed as the one the
			// DAO should ignore.
			return MedicationDAO.SelectMedicationIdFromTradeName(customerId, medicationIdToIgnore, tradeName) != null;
		}

		public static int? SelectMedicationIdFromTradeName(int customerId, string tradeName)
		{
			// Shares the DAO lookup above but passes null as the id to ignore; a null result is
			// what DoesTradeNameExist treats as no match.
			return MedicationDAO.SelectMedicationIdFromTradeName(customerId, null, tradeName);
		}

		public static MedicationsNS.Medication SelectData(int userId, int medicationId)
		{
			return MedicationFacade.SelectData(userId, medicationId);
		}

		public static MedicationDataSet.MedicationDataTable SelectListData(int customerId, bool includeHasDataFlag)
		{
			return MedicationDAO.SelectListData(customerId, includeHasDataFlag);
		}

		public static string GetDataExportName(int medicationId)
		{
			return MedicationDAO.GetDataExportName(medicationId);
		}

		public static void Delete(int medicationId)
		{
			MedicationDAO.Delete(medicationId);
		}

		public static void UpdateData(MedicationsNS.Medication medication)
		{
			MedicationFacade.UpdateData(medication);
		}
	}
}
