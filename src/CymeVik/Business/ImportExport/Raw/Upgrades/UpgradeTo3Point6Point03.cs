/*
 * Renames the UserRoleProject and UserRoleProjectSite tables to UserProjectRole and
 * UserProjectSiteRole, renaming each .csv together with its .dt entry.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
  public static class UpgradeTo3Point6Point03 {
    public static void Upgrade( ZipFile zipFile ) {
      UpdateUserRoleTableNames( zipFile );
    }

    /// <summary>
    /// Both entries of each table are renamed together, so every CSV keeps a matching .dt under its
    /// new name.
    /// </summary>
    private static void UpdateUserRoleTableNames( ZipFile zipFile )
    {
      RawUpgradeUtils.ChangeFileName( zipFile, "UserRoleProject.csv", "UserProjectRole.csv" );
      RawUpgradeUtils.ChangeFileName( zipFile, "UserRoleProject.csv.dt", "UserProjectRole.csv.dt" );
      RawUpgradeUtils.ChangeFileName( zipFile, "UserRoleProjectSite.csv", "UserProjectSiteRole.csv" );
      RawUpgradeUtils.ChangeFileName( zipFile, "UserRoleProjectSite.csv.dt", "UserProjectSiteRole.csv.dt" );
    }
  }
}
