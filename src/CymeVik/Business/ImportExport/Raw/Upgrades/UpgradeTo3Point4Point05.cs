/*
 * Reworks SubjectReportTemplate.csv and its .dt in three steps: each %POUND% token in the data
 * becomes a literal #, the FooterHorizontalTextAlignmentId column is dropped, and a Script column
 * is added.
 */
using ICSharpCode.SharpZipLib.Zip;
namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point4Point05 {
    public static void Upgrade( ZipFile zipFile ) {
      ChangePoundRepresentation( zipFile );

      //removed column, add script column
      RemoveTextAlignFromSubjectReportTemplate( zipFile );
      // Each helper edits the .dt and the CSV as a pair, so the column definitions and the data
      // columns stay matched.
      AddScriptToSubjectReportTemplate( zipFile );
    }

    private static void ChangePoundRepresentation( ZipFile zipFile ) {
      RawUpgradeUtils.ChangeAllInMemory( zipFile, "SubjectReportTemplate.csv", "%POUND%", "#" );
    }

    private static void RemoveTextAlignFromSubjectReportTemplate( ZipFile zipFile ) {
      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "SubjectReportTemplate.csv.dt", "FooterHorizontalTextAlignmentId" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "SubjectReportTemplate.csv", "FooterHorizontalTextAlignmentId" );
    }

    private static void AddScriptToSubjectReportTemplate( ZipFile zipFile ) {
      RawUpgradeUtils.AddColumnDefinition( zipFile, "SubjectReportTemplate.csv.dt", "Script", "2147483647", "varchar" );
      // Every existing row gets an empty Script value.
      RawUpgradeUtils.AddColumnOfData( zipFile, "SubjectReportTemplate.csv", "Script", "" );
    }
  }
}
