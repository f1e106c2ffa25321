/*
 * Lists email template kinds with explicit numbers that do not follow declaration order, and zero
 * meaning not set.
 */
namespace CymeVik.Business.Batch
{
    public enum EmailTemplateType
    {
        NotSet = 0,
        Welcome = 1,
        /// <summary>
        /// This is the highest value, 11, though it is listed second.
        /// </summary>
        DeviceAuthenticationCode = 11,
        EncounterDue = 2,
        ForgotPassword = 3,
        ForgotUsername = 4,
        NewConversation = 9,
        NewMessage = 8,
        VerifyEmail = 5,
        SchedulerNotRunning = 6,
        TangoBalanceAlert = 10,
        UnlockAccount = 7
    }
}
