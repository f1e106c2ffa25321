/*
 * Adds a HasEncountersCollection bit column to SubjectReportTemplate and passes "1" as its value.
 * It then has ChangeAllInMemory replace tinyint with bit in that table's definition file.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point07
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddHasEncountersCollectionAndTinyIntToBit(zipFile);
        }

        private static void AddHasEncountersCollectionAndTinyIntToBit(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectReportTemplate.csv.dt", "HasEncountersCollection", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectReportTemplate.csv", "HasEncountersCollection", "1", null);
            // The new column is already declared as bit, so this replacement does not depend on
            // it.
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "SubjectReportTemplate.csv.dt", "tinyint", "bit");
        }
    }
}
