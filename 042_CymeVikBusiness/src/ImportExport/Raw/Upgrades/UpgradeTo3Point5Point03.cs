/*
 * Upgrades a zipped raw export in place. It adds three columns to the Portal table and removes
 * seven columns from the PortalPage table. Each change is a pair of RawUpgradeUtils calls. One
 * call edits the column definitions in the ".csv.dt" entry, and the other edits the rows in the
 * matching ".csv" entry, so the schema and the data move together. Upgrade runs the additions
 * before the removals, but the two steps touch different tables.
 */
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point5Point03
    {
        public static void Upgrade(ZipFile zipFile)
        {
            // Add the new Portal fields
            AddPortalFields(zipFile);

            //Remove the fields from PortalPage
            RemovePortalPageFields(zipFile);
        }

        private static void AddPortalFields(ZipFile zipFile)
        {
            // EnableSubjectPortal is declared as a "bit" column with the size argument "1". Its
            // data fill value is "0", so existing portals get the flag switched off.
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Portal.csv.dt", "EnableSubjectPortal", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Portal.csv", "EnableSubjectPortal", "0");
            
             // SubjectPortalPath and BootstrapThemeUrl are both varchar columns of size 255. They
             // are filled with an empty string rather than a null.
             RawUpgradeUtils.AddColumnDefintion(zipFile, "Portal.csv.dt", "SubjectPortalPath", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Portal.csv", "SubjectPortalPath", "");
            
            RawUpgradeUtils.AddColumnDefintion(zipFile, "Portal.csv.dt", "BootstrapThemeUrl", "255", "varchar");
            RawUpgradeUtils.AddColumnOfData(zipFile, "Portal.csv", "BootstrapThemeUrl", "");
        }

        private static void RemovePortalPageFields(ZipFile zipFile)
        {
            // Each removal deletes the column from the definitions in PortalPage.csv.dt first,
            // then strips the same named column from the rows in PortalPage.csv.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "BrowserTypeId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "BrowserTypeId");
            
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "AuthenticationId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "AuthenticationId");
            
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "ParentEffectiveAuthenticationId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "ParentEffectiveAuthenticationId");
            
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "AllowUnverifiedUsers");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "AllowUnverifiedUsers");
            
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "HasDataEntryForm");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "HasDataEntryForm");
            
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "HasEncounterVariableGroups");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "HasEncounterVariableGroups");
            
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "PortalPage.csv.dt", "HasSubjectVariableGroups");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "PortalPage.csv", "HasSubjectVariableGroups");
        }
    }
}
