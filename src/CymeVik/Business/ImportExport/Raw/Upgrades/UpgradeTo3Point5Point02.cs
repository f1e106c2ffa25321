/*
 * Adds a TreatmentGroupGlobalId uniqueidentifier column to ProjectSubjectAuditLog, declared in the
 * .dt and appended to the CSV with an empty value in every existing row.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point5Point02 {
    public static void Upgrade( ZipFile zipFile ) {
      AddTreatmentGroupGlobalIdProjectSubjectAuditLog( zipFile );
    }

    private static void AddTreatmentGroupGlobalIdProjectSubjectAuditLog( ZipFile zipFile ) {
      RawUpgradeUtils.AddColumnDefinition( zipFile, "ProjectSubjectAuditLog.csv.dt", "TreatmentGroupGlobalId", "16", "uniqueidentifier" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "ProjectSubjectAuditLog.csv", "TreatmentGroupGlobalId", "" );
    }
  }
}
