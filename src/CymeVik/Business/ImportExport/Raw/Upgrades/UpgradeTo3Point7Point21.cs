/*
 * Adds the AdePassMessage and AdeFailMessage columns to Project. Both are defined with size
 * 2147483647 as varchar and start as empty strings in every existing row.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point7Point21
    {
        public static void Upgrade(ZipFile zipFile)
        {
            Project(zipFile);
        }

        private static void Project(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "AdePassMessage ", "2147483647", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "AdePassMessage", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "Project.csv.dt", "AdeFailMessage ", "2147483647", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Project.csv", "AdeFailMessage", "");
        }
    }
}
