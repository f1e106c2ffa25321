using CymeVik.Business.Data.Dao.Security;

namespace CymeVik.Business.Services.Impl
{
    /// <summary>
    /// License service that passes license key checks straight to LicenseDAO.
    /// </summary>
    public class LicenseServices : ILicenseServices
    {
        /// <summary>
        /// Indicates whether a license key is in use or not.
        /// </summary>
        public bool IsInUse(string licenseKey)
        {
            return LicenseDAO.IsInUse(licenseKey);
        }
    }
}
