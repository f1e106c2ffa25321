/*
 * Lists the placeholder tags an email template can carry, each with an explicit number, and zero
 * meaning not set.
 */
namespace CymeVik.Business.Batch
{
    public enum EmailTemplateTag
    {
        NotSet = 0,
        /// <summary>
        /// Names run alphabetically with numbers 1 to 17, so a new tag can keep its alphabetical
        /// place by taking 18 without changing stored values.
        /// </summary>
        DeviceAuthenticationCode = 1,
        EmailAddressVerificationUrl = 2,
        EmailAddress = 3,
        EntityUrl = 4,
        ExpectedDueDate = 5,
        FirstName = 6,
        IntervalName = 7,
        LastName = 8,
        LoginUrl = 9,
        PortalName = 10,
        ProjectName = 11,
        ReferenceId = 12,
        ResetPasswordUrl = 13,
        SystemAdministratorEmailAddress = 14,
        TangoAccountId = 15,
        UnlockAccountUrl = 16,
        Username = 17
    }
}
