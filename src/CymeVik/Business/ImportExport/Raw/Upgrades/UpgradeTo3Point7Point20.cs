/*
 * Adds two Project columns. AllowRewardRedemption takes the existing row's UseRewards value
 * through its callback, with "0" as the default. ThemeCss is added as an empty string.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point7Point20
    {
        public static void Upgrade(ZipFile zipFile)
        {
            Project(zipFile);
        }

        private static void Project(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "AllowRewardRedemption", "1", "bit");
            // The callback reads UseRewards from the same row, so that column must already exist
            // in Project.csv.
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "AllowRewardRedemption", "0", (index, reader) => reader["UseRewards"]);

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "ThemeCss ", "2147483647", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "ThemeCss", "");
        }
    }
}
