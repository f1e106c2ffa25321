/*
 * Adds an empty SubjectReportTemplateAliasDefinition table to an export archive. The .csv gets
 * only its four-column header. The .csv.dt declares those columns as two uniqueidentifiers of size
 * 16, an int of size 4 and a varchar of size 80.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class UpgradeTo3Point4Point06
    {
        public static void Upgrade(ZipFile zipFile)
        {
            SubjectReportTemplateAliasDefinition(zipFile);
        }

        private static void SubjectReportTemplateAliasDefinition(ZipFile zipFile)
        {
            const string ALIAS_DEFINITION_HEADER = @"SubjectReportTemplateGlobalId,CurrentVariableGlobalId,SystemVariableId,VariableAlias";
            const string ALIAS_DEFINITION_DT = @"ColumnName,ColumnSize,DataTypeName
SubjectReportTemplateGlobalId,16,uniqueidentifier
CurrentVariableGlobalId,16,uniqueidentifier
SystemVariableId,4,int
VariableAlias,80,varchar";

            RawUpgradeUtils.AddFile(zipFile, "SubjectReportTemplateAliasDefinition.csv", ALIAS_DEFINITION_HEADER);
            RawUpgradeUtils.AddFile(zipFile, "SubjectReportTemplateAliasDefinition.csv.dt", ALIAS_DEFINITION_DT);
        }
    }
}
