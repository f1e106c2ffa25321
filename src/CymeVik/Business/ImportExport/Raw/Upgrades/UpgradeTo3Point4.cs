/*
 * Upgrades a raw export archive to the 3.4 layout by reshaping the subject medication table and
 * its audit log through RawUpgradeUtils. Both get empty varchar(250) indication columns: one in
 * the table, and an Old and New pair in the log. Their dose and note columns are renamed in the
 * .csv header row.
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

        private static void ChangeSubjectMedicationData(ZipFile zipFile)
        {
            // Indication is added with an empty default, so existing medication rows carry no
            // indication. The header renames change only the column names, not the values.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "SubjectMedication.csv.dt", "Indication", "250", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectMedication.csv", "Indication", "");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedication.csv", "MedicationDose", "Dose");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedication.csv", "SubjectMedicationNote", "Note");
        }

        private static void ChangeSubjectMedicationAuditData(ZipFile zipFile)
        {
            // The audit log mirrors the table: every added or renamed column appears as an Old and
            // New pair.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "SubjectMedicationAuditLog.csv.dt", "OldIndication", "250", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectMedicationAuditLog.csv", "OldIndication", "");
            RawUpgradeUtils.AddColumnDefinition(zipFile, "SubjectMedicationAuditLog.csv.dt", "NewIndication", "250", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectMedicationAuditLog.csv", "NewIndication", "");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "OldMedicationDose", "OldDose");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "NewMedicationDose", "NewDose");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "OldSubjectMedicationNote", "OldNote");
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "SubjectMedicationAuditLog.csv", "NewSubjectMedicationNote", "NewNote");
        }
    }
}
