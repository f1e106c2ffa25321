/*
 * Changes the medication tables of a raw export zip. Each table gets empty Indication columns,
 * defined as varchar of size 250, and its dose and note columns are renamed. Upgrade handles the
 * main table first and then its audit log, which gets Old and New forms of each change.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
	public static class UpgradeTo3Point4
	{
		public static void Upgrade(ZipFile zipFile)
		{
			ChangeSubjectMedicationData(zipFile);
			ChangeSubjectMedicationAuditData(zipFile);
		}


		#region Private methods
		
		static void ChangeSubjectMedicationData(ZipFile zipFile)
		{
			RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectMedication.csv.dt", "Indication", "250", "varchar");
			RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectMedication.csv", "Indication", "");

			// These renames change only the CSV header row. Unlike the added column, no .dt file
			// is edited for them here.
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedication.csv", "MedicationDose", "Dose");
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedication.csv", "SubjectMedicationNote", "Note");
		}

		static void ChangeSubjectMedicationAuditData(ZipFile zipFile)
		{
			// The audit log records both sides of a change, so Indication is added twice, as
			// OldIndication and NewIndication, each with a definition and an empty value.
			RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectMedicationAuditLog.csv.dt", "OldIndication", "250", "varchar");
			RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectMedicationAuditLog.csv", "OldIndication", "");

			RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectMedicationAuditLog.csv.dt", "NewIndication", "250", "varchar");
			RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectMedicationAuditLog.csv", "NewIndication", "");

			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "OldMedicationDose", "OldDose");
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "NewMedicationDose", "NewDose");
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "OldSubjectMedicationNote", "OldNote");
			RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "NewSubjectMedicationNote", "NewNote");
		}
		
		#endregion

	}
}
