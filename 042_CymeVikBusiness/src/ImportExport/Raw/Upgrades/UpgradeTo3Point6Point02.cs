/*
 * Renames the CustomerId column of Users.csv to PrimaryCustomerId in both the data header and the
 * column definitions, which must change together to stay matched.
 */
namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    using ICSharpCode.SharpZipLib.Zip;

    public static class UpgradeTo3Point6Point02
    {
        public static void Upgrade(ZipFile zipFile)
        {
            ChangeCustomerIdToPrimaryCustomerId(zipFile);
        }

        private static void ChangeCustomerIdToPrimaryCustomerId(ZipFile zipFile)
        {
            RawUpgradeUtils.ChangeHeaderRowValueInMemory(zipFile, "Users.csv", "CustomerId", "PrimaryCustomerId");
            RawUpgradeUtils.ChangeAllInMemory(zipFile, "Users.csv.dt", "CustomerId", "PrimaryCustomerId");
        }
    }
}
