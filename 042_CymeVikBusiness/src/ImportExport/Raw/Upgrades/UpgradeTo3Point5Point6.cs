/*
 * Adds SubjectReportTemplateAliasDefinition.csv to a raw export zip with only its header row, plus
 * a .dt file that gives each of its four columns a size and a database type name.
 */
using ICSharpCode.SharpZipLib.Zip;


namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point5Point6
    {
        public static void Upgrade(ZipFile zipFile)
        {
            SubjectReportTemplateAliasDefinition(zipFile);
        }

        private static void SubjectReportTemplateAliasDefinition(ZipFile zipFile)
        {
            RawUpgradeUtils.AddFile(zipFile, "SubjectReportTemplateAliasDefinition.csv", "SubjectReportTemplateGlobalId,CurrentVariableGlobalId,SystemVariableId,VariableAlias");

            // The .dt rows follow the header's column order and are separated by CRLF, as in the
            // other upgrades that add files.
            RawUpgradeUtils.AddFile(zipFile, "SubjectReportTemplateAliasDefinition.csv.dt", 
                "ColumnName,ColumnSize,DataTypeName\r\nSubjectReportTemplateGlobalId,16,uniqueidentifier\r\nCurrentVariableGlobalId,16,uniqueidentifier\r\nSystemVariableId,4,int\r\nVariableAlias,80,varchar");
        }
    }
}
