/*
 * Adds a LastLoginDate datetime column, with its definition in Subject.csv.dt, to Subject.csv,
 * filling it with empty values.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
    public static class UpgradeTo3Point6Point07 {
        public static void Upgrade(ZipFile zipFile) {
            AddLastLoginDateToSubjectTable(zipFile);
        }

        private static void AddLastLoginDateToSubjectTable(ZipFile zipFile) {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "Subject.csv.dt", "LastLoginDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Subject.csv", "LastLoginDate", "");
        }
    }
}
