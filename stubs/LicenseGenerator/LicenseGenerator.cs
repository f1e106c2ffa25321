// Stand-in for the licence-key issuing tool that the project's import and project pages call
// (CymeVik.Common.Core.License.LicenseGenerator); the tool is not in the first commit. A licence
// issuer is not rebuilt here: this stand-in always refuses, so it issues no key and GetLicenseKey
// returns null. A project saved with no key stays unlicensed, and CymeVikLicense rejects it as before.
namespace CymeVik.Common.Core.License
{
    /// <summary>Would issue a licence key with these terms; here it never does.</summary>
    public class LicenseGenerator
    {
        public LicenseGenerator(bool isClient, int nonSiteAccounts, int nonSiteVersions, bool hasEmailedAlerts, int numberSubjectsPerSiteAccount)
        {
        }

        /// <summary>Always null: no key is issued.</summary>
        public string GetLicenseKey()
        {
            return null;
        }
    }
}
