/*
 * Adds three columns to Portal.csv and removes seven from PortalPage.csv. Each change is made to
 * the .dt definition and to the CSV data as a matched pair, so the definitions and the columns
 * stay lined up. The additions run before the removals, though the two steps work on different
 * files.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
  public static class UpgradeTo3Point5Point03
  {
    public static void Upgrade( ZipFile zipFile )
    {
      AddPortalFields( zipFile );
      RemovePortalPageFields( zipFile );
    }

    /// <summary>
    /// EnableSubjectPortal here is a Portal column, separate from the EnableSubjectPortals column
    /// that the 3.4.09 step put on Project. Every existing portal gets 0, and the two 255-character
    /// varchar columns start empty.
    /// </summary>
    private static void AddPortalFields( ZipFile zipFile )
    {
      RawUpgradeUtils.AddColumnDefinition( zipFile, "Portal.csv.dt", "EnableSubjectPortal", "1", "bit" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "Portal.csv", "EnableSubjectPortal", "0" );
      RawUpgradeUtils.AddColumnDefinition( zipFile, "Portal.csv.dt", "SubjectPortalPath", "255", "varchar" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "Portal.csv", "SubjectPortalPath", "" );
      RawUpgradeUtils.AddColumnDefinition( zipFile, "Portal.csv.dt", "BootstrapThemeUrl", "255", "varchar" );
      RawUpgradeUtils.AddColumnOfData( zipFile, "Portal.csv", "BootstrapThemeUrl", "" );
    }

    /// <summary>
    /// Each removal deletes the .dt row before the data column. Keep any new removal as the same
    /// pair, or the .dt would list a column the CSV no longer has.
    /// </summary>
    private static void RemovePortalPageFields( ZipFile zipFile )
    {
      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "BrowserTypeId" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "BrowserTypeId" );

      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "AuthenticationId" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "AuthenticationId" );

      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "ParentEffectiveAuthenticationId" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "ParentEffectiveAuthenticationId" );

      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "AllowUnverifiedUsers" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "AllowUnverifiedUsers" );

      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "HasDataEntryForm" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "HasDataEntryForm" );

      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "HasEncounterVariableGroups" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "HasEncounterVariableGroups" );

      RawUpgradeUtils.DeleteColumnDefinition( zipFile, "PortalPage.csv.dt", "HasSubjectVariableGroups" );
      RawUpgradeUtils.RemoveColumnOfData( zipFile, "PortalPage.csv", "HasSubjectVariableGroups" );
    }
  }
}
