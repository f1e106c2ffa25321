/*
 * Lists email types with explicit values that do not follow declaration order.
 */
namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public enum ApiEmailTypeModel
	{
		EmailAddressVerification = 5,
		ForgotPassword = 3,
		ForgotUsername = 4,
		UnlockAccount = 7,
		Welcome = 1
	}
}
