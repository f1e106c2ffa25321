/*
 * Passes project medication reads, deletes and saves to ProjectMedicationDAO. AddMedication and
 * RemoveMedication change only an in-memory medication table. Those changes reach storage when the
 * table is later passed to UpdateData.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ProjectsNS
	{
	public static class ProjectMedicationManager
		{
		public static void Delete(int projectId, int medicationId)
			{
			ProjectMedicationDAO.Delete(projectId, medicationId);
			}

		public static MedicationDataSet.MedicationDataTable SelectListData(int projectId)
			{
			return ProjectMedicationDAO.SelectListData(projectId);
			}

		public static void UpdateData(MedicationDataSet.MedicationDataTable dataTable)
			{
			ProjectMedicationDAO.UpdateData(dataTable);
			}

		/// <summary>
		/// A row is added only when the medication id is not already in the table. The method
		/// returns true for a new row. For a duplicate id it returns false and leaves the existing
		/// row's names and unit as they were.
		/// </summary>
		public static bool AddMedication(MedicationDataSet.MedicationDataTable tableToAddTo, int userId,
			int projectId, int medicationId, string tradeName, string genericName, string unitOfMeasure)
			{
			var medication = tableToAddTo.FindByMedicationId(medicationId);
			if (medication == null)
				{
				medication = tableToAddTo.NewMedicationRow();
				medication.LastUpdateUserId = userId;
				medication.ProjectId = projectId;
				medication.MedicationId = medicationId;
				medication.TradeName = tradeName;
				medication.GenericName = genericName;
				medication.UnitOfMeasure = unitOfMeasure;
				tableToAddTo.AddMedicationRow(medication);
				return true;
				}
			return false;
			}

		public static void RemoveMedication(MedicationDataSet.MedicationDataTable tableToRemoveFrom, int medicationId)
			{
			var drTableToDelete = tableToRemoveFrom.FindByMedicationId(medicationId);
			if (drTableToDelete != null)
				{
				// For a row that was loaded, DataRow.Delete marks it as deleted so a later save
				// can remove it. A row that was only added is dropped from the table. An unknown
				// id does nothing.
				drTableToDelete.Delete();
				}
			}
		}
	}
