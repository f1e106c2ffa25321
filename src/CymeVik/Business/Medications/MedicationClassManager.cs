/*
 * Static business layer over MedicationClassDAO for medication classes. Every method forwards its
 * arguments straight to the DAO, except SelectData, which also wraps the fetched table in a
 * MedicationsNS.MedicationClass.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Medications
{
	public static class MedicationClassManager
	{
		public static MedicationDataSet.MedicationClassDataTable SelectListData(int customerId)
		{
			return MedicationClassDAO.SelectListData(customerId);
		}

		/// <summary>
		/// Only the class id reaches the DAO; the user id goes to the wrapper object.
		/// </summary>
		public static MedicationsNS.MedicationClass SelectData(int userId, int medicationClassId)
		{
			MedicationDataSet.MedicationClassDataTable table = MedicationClassDAO.SelectData(medicationClassId);
			return new MedicationsNS.MedicationClass(userId, table);
		}

		public static void Delete(int medicationClassId)
		{
			MedicationClassDAO.Delete(medicationClassId);
		}

		public static void UpdateData(MedicationsNS.MedicationClass medicationClass)
		{
			MedicationClassDAO.UpdateData(medicationClass.DataTable);
		}

		public static bool DoesMedicationClassNameExist(int customerId, int medicationClassIdToIgnore, string medicationClassName)
		{
			return MedicationClassDAO.DoesMedicationClassNameExist(customerId, medicationClassIdToIgnore, medicationClassName);
		}
	}
}
