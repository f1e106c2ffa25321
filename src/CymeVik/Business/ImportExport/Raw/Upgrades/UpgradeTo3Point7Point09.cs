/*
 * Upgrades the archive from schema 3.7.08 to 3.7.09 by adding eight columns to the Project table,
 * each with a definition line and a default value in every data row.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    /// <summary>
    /// Upgrade from schema 3.7.08 to schema 3.7.09.
    /// </summary>
    public static class UpgradeTo3Point7Point09
    {
        public static void Upgrade(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            AddFieldsToProject(zipFile);
        }

        /// <summary>
        /// Each column takes a definition call followed by a data call. UseRewards is a bit with
        /// default "0". The int and varchar columns start empty in existing rows. TangoTestApiKey
        /// and TangoTestPlatform are dropped again by the 3.7.10 step.
        /// </summary>
        private static void AddFieldsToProject(ICSharpCode.SharpZipLib.Zip.ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "UseRewards", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "UseRewards", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "RewardPointsPerDollar", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "RewardPointsPerDollar", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "TangoAlertEmailAddress", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "TangoAlertEmailAddress", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "TangoBalanceAlertThreshold", "4", "int");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "TangoBalanceAlertThreshold", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "TangoTestAccountId", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "TangoTestAccountId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "TangoTestApiKey", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "TangoTestApiKey", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "TangoTestGroupId", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "TangoTestGroupId", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "TangoTestPlatform", "80", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "TangoTestPlatform", "");
        }
    }
}
