/*
 * Adds a LastLoginDate datetime column to the Subject table, appending its definition to
 * Subject.csv.dt and an empty value to the data in Subject.csv.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    using ICSharpCode.SharpZipLib.Zip;

    public static class UpgradeTo3Point6Point07
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddLastLoginDateToSubjectTable(zipFile);
        }

        private static void AddLastLoginDateToSubjectTable(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Subject.csv.dt", "LastLoginDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "LastLoginDate", "");
        }
    }
}
