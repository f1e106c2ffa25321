/*
 * Adds a HasEncountersCollection bit column to SubjectReportTemplate, set to 1 in every existing
 * row, then turns each tinyint in the template's .dt into bit.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades {
  public static class UpgradeTo3Point4Point07 {
    public static void Upgrade( ZipFile zipFile ) {
      AddHasEncountersCollectionAndTinyIntToBit( zipFile );
    }

    private static void AddHasEncountersCollectionAndTinyIntToBit( ZipFile zipFile ) {
      RawUpgradeUtils.AddColumnDefinition( zipFile, "SubjectReportTemplate.csv.dt", "HasEncountersCollection", "1", "bit" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "SubjectReportTemplate.csv", "HasEncountersCollection", "1" );
      // The new column is already declared as bit, so this replacement leaves it alone and touches
      // only the older tinyint entries.
      RawUpgradeUtils.ChangeAllInMemory( zipFile, "SubjectReportTemplate.csv.dt", "tinyint", "bit" );
    }
  }
}
