/*
 * Declares one query: whether a given license key is in use.
 */
namespace CymeVik.Business.Services
{
  public interface ILicenseServices
  {
    bool IsInUse(string licenseKey);
  }
}
