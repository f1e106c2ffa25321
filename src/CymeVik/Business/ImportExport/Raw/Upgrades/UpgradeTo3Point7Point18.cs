/*
 * Extends the archive for the next layout. Encounter and EncounterVariableAuditLog each get three
 * new columns, added as .dt definitions plus data with an empty value in every existing row.
 * CustomEntityRevisionDeleted gets a GlobalId column. That table is the one
 * UpgradeTo3Point7Point17 writes, so that upgrade must already have run on the archive.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point7Point18
    {
        public static void Upgrade(ZipFile zipFile)
        {
            Encounter(zipFile);
            EncounterVariableAuditLog(zipFile);
            // The column is appended to the header-only table created by UpgradeTo3Point7Point17.
            CustomEntityRevisionDeleted(zipFile);
        }

        private static void Encounter(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Encounter.csv.dt", "CreatedOnEncounterGlobalId", "16", "uniqueidentifier");
            // Each of the new uniqueidentifier and datetime columns starts as an empty string in
            // every existing row.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "CreatedOnEncounterGlobalId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Encounter.csv.dt", "OpenEffectiveDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "OpenEffectiveDate", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Encounter.csv.dt", "CloseEffectiveDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Encounter.csv", "CloseEffectiveDate", "");
        }

        private static void EncounterVariableAuditLog(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "EncounterVariableAuditLog.csv.dt", "CustomEntityRevisionDeletedGlobalId", "16", "uniqueidentifier");
            // The two Guid columns and EffectiveDate are left empty for all existing audit rows.
            RawUpgradeUtils.AddColumnOfData(zipFile, "EncounterVariableAuditLog.csv", "CustomEntityRevisionDeletedGlobalId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "EncounterVariableAuditLog.csv.dt", "CreatedOnEncounterGlobalId", "16", "uniqueidentifier");
            RawUpgradeUtils.AddColumnOfData(zipFile, "EncounterVariableAuditLog.csv", "CreatedOnEncounterGlobalId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "EncounterVariableAuditLog.csv.dt", "EffectiveDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "EncounterVariableAuditLog.csv", "EffectiveDate", "");
        }

        private static void CustomEntityRevisionDeleted(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "CustomEntityRevisionDeleted.csv.dt", "GlobalId", "16", "uniqueidentifier");
            RawUpgradeUtils.AddColumnOfData(zipFile, "CustomEntityRevisionDeleted.csv", "GlobalId", "");
        }
    }
}
