/*
 * Numbers security token purposes: password reset or setup, account unlock, email verification.
 */
namespace CymeVik.Common.Core.Encryption
{
    public enum SecurityTokenType
    {
        None = 0,
        ResetPassword = 1,
        SetVerifiedEmailAccountPassword = 2,
        UnlockAccount = 3,
        VerifyEmailAddress = 4,
    }
}
