/*
 * Adds the bit columns Enabled and Hidden to three hidden-variable tables, and
 * ForAnonymousDataEntry to ProjectSite. Each column is defined in the .dt file with size 1 and
 * filled with "0" in every existing row. The four steps touch separate files, so their order does
 * not matter. CustomEntityRevisionVariableGroupHiddenVariable is the table created by
 * UpgradeTo3Point7Point17, so that upgrade must have run first.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point7Point19
    {
        public static void Upgrade(ZipFile zipFile)
        {
            // The three hidden-variable tables receive the same pair of columns with the same
            // defaults.
            AddFieldsToRevisionHiddenVariablesTables(zipFile);
            AddFieldsToEncounterHiddenVariablesTables(zipFile);
            AddFieldsToProjectSubjectHiddenVariablesTables(zipFile);
            AddFieldsToProjectSiteTable(zipFile);
        }

        private static void AddFieldsToRevisionHiddenVariablesTables(ZipFile zipFile)
        {
            // Each definition is added before its data column so the two files stay in step.
            RawUpgradeUtils.AddColumnDefinition(zipFile, "CustomEntityRevisionVariableGroupHiddenVariable.csv.dt", "Enabled", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "CustomEntityRevisionVariableGroupHiddenVariable.csv", "Enabled", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "CustomEntityRevisionVariableGroupHiddenVariable.csv.dt", "Hidden", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "CustomEntityRevisionVariableGroupHiddenVariable.csv", "Hidden", "0");
        }

        private static void AddFieldsToEncounterHiddenVariablesTables(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "EncounterVariableGroupHiddenVariable.csv.dt", "Enabled", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "EncounterVariableGroupHiddenVariable.csv", "Enabled", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "EncounterVariableGroupHiddenVariable.csv.dt", "Hidden", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "EncounterVariableGroupHiddenVariable.csv", "Hidden", "0");
        }

        private static void AddFieldsToProjectSubjectHiddenVariablesTables(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefinition(zipFile, "ProjectSubjectVariableGroupHiddenVariable.csv.dt", "Enabled", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "ProjectSubjectVariableGroupHiddenVariable.csv", "Enabled", "0");

            RawUpgradeUtils.AddColumnDefinition(zipFile, "ProjectSubjectVariableGroupHiddenVariable.csv.dt", "Hidden", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "ProjectSubjectVariableGroupHiddenVariable.csv", "Hidden", "0");
        }

        private static void AddFieldsToProjectSiteTable(ZipFile zipFile)
        {
            // Existing project sites get ForAnonymousDataEntry set to "0".
            RawUpgradeUtils.AddColumnDefinition(zipFile, "ProjectSite.csv.dt", "ForAnonymousDataEntry", "1", "bit");
            RawUpgradeUtils.AddColumnOfData(zipFile, "ProjectSite.csv", "ForAnonymousDataEntry", "0");
        }
    }
}
