/*
 * Adds an EnableSubjectPortals bit column to Project.csv. Every row gets 1 when Portal.csv has at
 * least one line after its header, and 0 otherwise.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
  public static class UpgradeTo3Point4Point09
  {
    public static void Upgrade( ZipFile zipFile )
    {
      AddEnableSubjectPortalsToProject( zipFile );
    }

    private static void AddEnableSubjectPortalsToProject( ZipFile zipFile )
    {
      string hasPortal = HasPortal( zipFile, "Portal.csv" ) ? "1" : "0";

      RawUpgradeUtils.AddColumnDefinition( zipFile, "Project.csv.dt", "EnableSubjectPortals", "1", "bit" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "Project.csv", "EnableSubjectPortals", hasPortal );
    }

    /// <summary>
    /// Reads the header line and then tests for a second line. An empty or header-only file gives
    /// false, and a blank second line still counts as a row.
    /// </summary>
    private static bool HasPortal( ZipFile zipFile, string fileName )
    {
      using ( StreamReader portalReader = new StreamReader( ZipUtils.ExtractFile( zipFile, fileName ) ) ) {
        portalReader.ReadLine();
        return null != portalReader.ReadLine();
      }
    }
  }
}
