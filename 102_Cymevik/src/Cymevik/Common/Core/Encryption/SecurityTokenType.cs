using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Encryption
{
	/// <summary>
	/// SecurityTokenType identifies the various actions / pages to which a user can be directed to via
	/// the use of a security token
	/// </summary>
	public enum SecurityTokenType
	{
		/// <summary>
		/// None (0) is the default value and is labelled "Not Set". A token of this type names no
		/// action.
		/// </summary>
		[Display(Name = "Not Set")]
		None = 0,
		[Display(Name = "Reset Password")]
		ResetPassword = 1,
		[Display(Name = "Set Email Verified Account Password")]
		SetVerifiedEmailAccountPassword = 2,
		[Display(Name = "Unlock Account")]
		UnlockAccount = 3,
		[Display(Name = "Verify Email Address")]
		VerifyEmailAddress = 4
	}
}
