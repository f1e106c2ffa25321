/*
 * Gives each reason an explicit value from 0 to 17. Blank lines group the values:
 * device-authentication passes, portal and account denials, admin subject-login failures, device
 * failures, and credential or network failures.
 */
namespace CymeVik.Business.Security
{
    /// <summary>
    /// The reason why access was granted or denied to a login attempt.
    /// </summary>
    public enum LoginResultReason
    {
        None = 0,

        DeviceAuthenticationNotRequired = 1,
        DeviceAuthenticationFound = 2,
        DeviceAuthenticationCodeProvided = 3,

        AccessToPortalNotAllowed = 4,
        AccountLocked = 5,

        AdminSubjectLoginSentInvalidProject = 6,
        AdminSubjectLoginSentInvalidReferenceId = 7,
        AdminSubjectLoginNotAuthorized = 8,
        AdminSubjectLoginSubjectNotAuthorized = 9,

        DeviceNotAuthenticated = 10,
        DeviceAuthenticationCodeInvalid = 11,

        EmailAddressNotVerified = 12,
        InvalidUsername = 13,
        InvalidPassword = 14,
        PasswordExpired = 15,
        PasswordRulesNotMet = 16,
        UnauthorizedIpAddress = 17,
    }
}
