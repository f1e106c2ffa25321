/*
 * Adds a HasEncountersCollection bit column to SubjectReportTemplate and fills existing rows with
 * 1, then swaps the 'tinyint' text in the template's .csv for 'bit'.
 */
using ICSharpCode.SharpZipLib.Zip;


namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point6Point7
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddHasEncountersCollectionAndTinyIntToBit(zipFile);
        }

        private static void AddHasEncountersCollectionAndTinyIntToBit(ZipFile zipFile)
        {            
            RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectReportTemplate.csv.dt", "HasEncountersCollection", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectReportTemplate.csv", "HasEncountersCollection", "1", null);

            // The swap runs on the .csv data, not on the .dt definitions, and it runs after the
            // new column has been added.
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "SubjectReportTemplate.csv", "tinyint", "bit");
        }
    }
}
