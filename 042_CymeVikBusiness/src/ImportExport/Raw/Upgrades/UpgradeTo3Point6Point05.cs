/*
 * Adds a ProjectAuditLog table and appends an ExpirationDate datetime column to three user role
 * tables. Each change updates the data CSV together with its .csv.dt definition file.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    using ICSharpCode.SharpZipLib.Zip;

    public static class UpgradeTo3Point6Point05
    {
        public static void Upgrade(ZipFile zipFile)
        {
            AddProjectStatusTable(zipFile);
            AddExpirationDateToUserRoleTables(zipFile);
        }

        /// <summary>
        /// The table added is ProjectAuditLog, with a header-only CSV and a one-character
        /// ActionTaken column.
        /// </summary>
        private static void AddProjectStatusTable(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "ProjectAuditLog.csv", "UserGlobalId,ActionDate,ActionTaken,StatusId");
            RawUpgradeUtils.AddFile(zipFile, "ProjectAuditLog.csv.dt", @"ColumnName,ColumnSize,DataTypeName
UserGlobalId,16,uniqueidentifier
ActionDate,8,datetime
ActionTaken,1,char
StatusId,4,int");
        }
 
        /// <summary>
        /// Uses the file names introduced by UpgradeTo3Point6Point03. Each table gets the
        /// definition first and then an empty value for the new column in its data.
        /// </summary>
        private static void AddExpirationDateToUserRoleTables(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefintion(zipFile, "UserProjectRole.csv.dt", "ExpirationDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "UserProjectRole.csv", "ExpirationDate", "");

            RawUpgradeUtils.AddColumnDefintion(zipFile, "UserProjectSiteRole.csv.dt", "ExpirationDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "UserProjectSiteRole.csv", "ExpirationDate", "");

            RawUpgradeUtils.AddColumnDefintion(zipFile, "UserRoleAuditLog.csv.dt", "ExpirationDate", "8", "datetime");
            RawUpgradeUtils.AddColumnOfData(zipFile, "UserRoleAuditLog.csv", "ExpirationDate", "");
        }
    }
}
