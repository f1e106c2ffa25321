namespace CymeVik.Business.Services
{
	/// <summary>
	/// Contract for checking whether a license key is in use.
	/// </summary>
	public interface ILicenseServices
	{
		/// <summary>
		/// Returns true when the given license key is already in use.
		/// </summary>
		bool IsInUse(string licenseKey);
	}
}
