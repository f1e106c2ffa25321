using CymeVik.Business.Data.Dao.Security;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Service class for license related functionality.
	/// </summary>
	public class LicenseServices : ILicenseServices
	{
		#region ILicenseServices Members

		public bool IsInUse(string licenseKey)
		{
			// Answers only whether the key is in use; no other license checks happen here.
			return LicenseDAO.IsInUse(licenseKey);
		}

		#endregion
	}
}
