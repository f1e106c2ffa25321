/*
 * Applies three edits to SubjectReportTemplate data in a raw export zip, in a fixed order: it
 * replaces the %POUND% token with '#', drops the FooterHorizontalTextAlignmentId column, and then
 * adds a Script column.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point5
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
            // The column is taken out of both the .dt definitions and the .csv data, so the two
            // files keep matching column lists.
            RawUpgradeUtils.DeleteColumnDefintion(zipFile, "SubjectReportTemplate.csv.dt", "FooterHorizontalTextAlignmentId");
            RawUpgradeUtils.RemoveColumnOfData(zipFile, "SubjectReportTemplate.csv", "FooterHorizontalTextAlignmentId");
        }

        private static void AddScriptToSubjectReportTemplate(ZipFile zipFile)
        {
            // The size 2147483647 is int.MaxValue, passed as a string like the other .dt size
            // values.
            RawUpgradeUtils.AddColumnDefintion(zipFile, "SubjectReportTemplate.csv.dt", "Script", "2147483647", "varchar");
            // Existing rows get an empty string for Script, and the last argument is passed as
            // null.
            RawUpgradeUtils.AddColumnOfData(zipFile, "SubjectReportTemplate.csv", "Script", "", null);
        }
    }
}
