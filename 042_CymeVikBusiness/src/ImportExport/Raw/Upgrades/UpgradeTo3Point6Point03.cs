/*
 * Renames the user role data files and their .csv.dt definition files in pairs, so each CSV keeps
 * a definition file with the matching name. UpgradeTo3Point6Point05 refers to the new names, so
 * this rename has to have run before it.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    using ICSharpCode.SharpZipLib.Zip;

    public static class UpgradeTo3Point6Point03
    {
        public static void Upgrade(ZipFile zipFile)
        {
            UpdateUserRoleTableNames(zipFile);
        }

        private static void UpdateUserRoleTableNames(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeFileName(zipFile, "UserRoleProject.csv", "UserProjectRole.csv");
            RawUpgradeUtils.ChangeFileName(zipFile, "UserRoleProject.csv.dt", "UserProjectRole.csv.dt");

            RawUpgradeUtils.ChangeFileName(zipFile, "UserRoleProjectSite.csv", "UserProjectSiteRole.csv");
            RawUpgradeUtils.ChangeFileName(zipFile, "UserRoleProjectSite.csv.dt", "UserProjectSiteRole.csv.dt");
        }
    }
}
