/*
 * Portal page kinds with explicit values not in declaration order; NotSet is 0 and 1 through 14
 * are each taken.
 */
namespace CymeVik.Business.Portals
{
	public enum PortalPageType
	{
		NotSet = 0,
		ChangePassword = 8,
		Css = 10,
		Error = 3,
		Fragment = 11,
		JavaScript = 9,
		Login = 2,
		Normal = 1,
		EmailNotVerified = 6,
		ResendVerificationEmail = 12,
		ResetPassword = 7,
		SessionTimeout = 5,
        SetVerifiedEmailAccountPassword = 13,
		UnlockAccount = 14,
        VerifyEmail = 4
    }
}
