/*
 * Adds an empty SubjectReportTemplateAliasDefinition table as a header-only .csv plus its .dt,
 * with two uniqueidentifier columns, an int SystemVariableId and an 80-character VariableAlias.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point4Point06 {
    public static void Upgrade( ZipFile zipFile ) {
      SubjectReportTemplateAliasDefinition( zipFile );
    }

    /// <summary>
    /// The 3.4.08 step deletes both of these entries again, so an archive that passes through both
    /// upgrades ends up without them.
    /// </summary>
    private static void SubjectReportTemplateAliasDefinition( ZipFile zipFile ) {
      RawUpgradeUtils.AddFile( zipFile, "SubjectReportTemplateAliasDefinition.csv",
                               @"SubjectReportTemplateGlobalId,CurrentVariableGlobalId,SystemVariableId,VariableAlias" );
      RawUpgradeUtils.AddFile( zipFile, "SubjectReportTemplateAliasDefinition.csv.dt", @"ColumnName,ColumnSize,DataTypeName
SubjectReportTemplateGlobalId,16,uniqueidentifier
CurrentVariableGlobalId,16,uniqueidentifier
SystemVariableId,4,int
VariableAlias,80,varchar" );
    }
  }
}
