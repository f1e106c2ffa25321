/*
 * Email kinds with explicit numeric values that are not consecutive.
 */
namespace CymeVik.Web.Services.Models
{
    public enum EmailTypeModel
    {
        Welcome = 1,

        ForgotPassword = 3,

        ForgotUsername = 4,

        EmailAddressVerification = 5,

        UnlockAccount = 7,
    }
}
