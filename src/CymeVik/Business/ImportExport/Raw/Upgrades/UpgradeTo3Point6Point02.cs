/*
 * Renames the Users column CustomerId to PrimaryCustomerId. In the CSV only the header row is
 * changed, so cell values are not searched, while the .dt text goes through ChangeAllInMemory.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
  public static class UpgradeTo3Point6Point02
  {
    public static void Upgrade( ZipFile zipFile ) {
      ChangeCustomerIdToPrimaryCustomerId( zipFile );
    }

    private static void ChangeCustomerIdToPrimaryCustomerId( ZipFile zipFile ) {
      RawUpgradeUtils.ChangeHeaderRowValueInMemory( zipFile, "Users.csv", "CustomerId", "PrimaryCustomerId" );
      RawUpgradeUtils.ChangeAllInMemory( zipFile, "Users.csv.dt", "CustomerId", "PrimaryCustomerId" );
    }
  }
}
