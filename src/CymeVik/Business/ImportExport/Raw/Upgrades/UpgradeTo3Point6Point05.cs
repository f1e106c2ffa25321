/*
 * Adds a new, empty ProjectAuditLog table with its column definitions. It also adds an
 * ExpirationDate datetime column, left empty, to three user-role tables and their .dt definitions.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
    public static class UpgradeTo3Point6Point05 {
        public static void Upgrade(ZipFile zipFile) {
            AddProjectStatusTable(zipFile);
            AddExpirationDateToUserRoleTables(zipFile);
        }

        private static void AddProjectStatusTable(ZipFile zipFile) {
            // The file holds only a header line, so the table starts with no rows.
            RawUpgradeUtils.AddFile(zipFile, "ProjectAuditLog.csv", "UserGlobalId,ActionDate,ActionTaken,StatusId");
            // The .dt file has the same layout that AddColumnDefinition writes to: column name,
            // size and data type name.
            RawUpgradeUtils.AddFile(zipFile, "ProjectAuditLog.csv.dt",
                "ColumnName,ColumnSize,DataTypeName\r\n" +
                "UserGlobalId,16,uniqueidentifier\r\n" +
                "ActionDate,8,datetime\r\n" +
                "ActionTaken,1,char\r\n" +
                "StatusId,4,int"
            );
        }

        private static void AddExpirationDateToUserRoleTables(ZipFile zipFile) {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "UserProjectRole.csv.dt", "ExpirationDate", "8", "datetime");
            // Existing role rows get an empty expiration date.
            RawUpgradeUtils.AddColumnOfData(zipFile, "UserProjectRole.csv", "ExpirationDate", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "UserProjectSiteRole.csv.dt", "ExpirationDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "UserProjectSiteRole.csv", "ExpirationDate", "");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "UserRoleAuditLog.csv.dt", "ExpirationDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "UserRoleAuditLog.csv", "ExpirationDate", "");
        }
    }
}
