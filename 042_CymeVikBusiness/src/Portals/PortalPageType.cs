namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Portal page kinds with explicit values from 0 to 14, declared out of numeric order. For
    /// example, Login = 2 comes before Normal = 1, and NotSet = 0 is the default.
    /// </summary>
    public enum PortalPageType
    {
        NotSet = 0,
        Login = 2,
        Normal = 1,
        Error = 3,
        VerifyEmail = 4,
        EmailNotVerified = 6,
        SessionTimeout = 5,
        ResetPassword = 7,
        ChangePassword = 8,
        JavaScript = 9,
        Css = 10,
        Fragment = 11,
        ResendVerificationEmail = 12,
        SetVerifiedEmailAccountPassword = 13,
        UnlockAccount = 14
    }
}
