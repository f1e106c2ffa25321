/*
 * Reworks SubjectReportTemplate in three steps. The %POUND% token becomes #, the
 * FooterHorizontalTextAlignmentId column is removed, and a varchar Script column is added.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point05
    {
        public static void Upgrade(ZipFile zipFile)
        {
            ChangePoundRepresentation(zipFile);
            RemoveTextAlignFromSubjectReportTemplate(zipFile);
            AddScriptToSubjectReportTemplate(zipFile);
        }

        private static void ChangePoundRepresentation(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "SubjectReportTemplate.csv", "%POUND%", "#");
        }

        private static void RemoveTextAlignFromSubjectReportTemplate(ZipFile zipFile)
        {
            // The .dt definition and the .csv data are changed as a pair so that the declared
            // columns keep matching the data columns.
            RawUpgradeUtils.DeleteColumnDefinition(zipFile, "SubjectReportTemplate.csv.dt", "FooterHorizontalTextAlignmentId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "SubjectReportTemplate.csv", "FooterHorizontalTextAlignmentId");
        }

        private static void AddScriptToSubjectReportTemplate(ZipFile zipFile)
        {
            RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectReportTemplate.csv.dt", "Script", "2147483647", "varchar");
            // An empty string is passed as the value for the new Script column.
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectReportTemplate.csv", "Script", "", null);
        }
    }
}
