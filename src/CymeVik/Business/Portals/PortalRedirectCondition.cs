/*
 * Redirect conditions numbered 0 to 7 explicitly; None is zero, the default value.
 */
namespace CymeVik.Business.Portals
{
	public enum PortalRedirectCondition
	{
		None = 0,
		AccountNotVerified = 1,
		Enrolled = 2,
		NotInProject = 3,
		ScreeningStatusFailed = 4,
		ScreeningStatusInScreening = 5,
		ScreeningStatusPassed = 6,
		ScreeningStatusUnknown = 7
	}
}
