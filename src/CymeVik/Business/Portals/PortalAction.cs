/*
 * Portal action kinds with implicit values; None, first at zero, is the default value.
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
