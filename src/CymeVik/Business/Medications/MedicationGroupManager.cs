using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Medications
{
	/// <summary>
	/// Medication Group Manager is a static class
	///to manipulate and persist medication group to the database.
	///It provides all the CRUD methods.
	///</summary>
	public static class MedicationGroupManager
	{
		/// <summary>
		/// Copy a medication group.
		/// </summary>
		public static void Copy(int userId, int customerId, int medicationGroupId)

		{
			// The whole copy is done by the DAO; nothing is loaded into the business layer.
			MedicationGroupDAO.Copy(userId, customerId, medicationGroupId);
		}

		public static MedicationGroupDataSet.MedicationGroupDataTable SelectListData(int projectId)
		{
			return MedicationGroupDAO.SelectListData(projectId);
		}

		/// <summary>
		/// Find a medication group based on an id.
		/// </summary>
		public static MedicationsNS.MedicationGroup SelectData(int userId, int medicationGroupId)
		{
			// The dataset holds the group row and its member rows; when no group has this id, the
			// returned group has no main row.
			MedicationGroupDataSet dataSet = MedicationGroupFacade.SelectMedicationGroupData(medicationGroupId);
			return new MedicationsNS.MedicationGroup(userId, dataSet);
		}

		public static string GetDataExportName(int medicationGroupId)
		{
			return MedicationGroupDAO.GetDataExportName(medicationGroupId);
		}

		/// <summary>
		/// Delete a medication group.
		/// </summary>
		public static void Delete(int medicationGroupId)
		{
			// Deletes straight through the DAO and skips any in-memory MedicationGroup, so the
			// member cascade in MedicationGroup.Delete does not run.
			MedicationGroupDAO.Delete(medicationGroupId);
		}

		/// <summary>
		/// Persist changes made to the medication group.
		/// </summary>
		public static void UpdateData(MedicationsNS.MedicationGroup medicationGroup)
		{
			// Saves the group's dataset as it is, including the row states that were set by Delete
			// and DeleteMedication.
			MedicationGroupFacade.UpdateData(medicationGroup);
		}
	}
}
