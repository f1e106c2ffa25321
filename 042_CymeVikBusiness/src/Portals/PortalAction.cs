/*
 * Lists portal operations such as logins, registration, password and encounter updates. None is
 * declared first, so it is the zero default.
 */
namespace CymeVik.Business.Portals
{
    public enum PortalAction
    {
        None,
        AccountUpdate,
        ChangePassword,
        EncounterUpdate,
        ForgotPassword,
        ForgotUsername,
        Login,
        LoginSubject,
        Register,
        ScreenEncounter,
        SetPassword,
        UnlockAccount,
        UpdateSessionTime,
        VariableGroupUpdate,
        VerifyEmail
    }
}
