/*
 * Declares a single constant email address in the batch namespace.
 */
namespace CymeVik.Business.Batch
{
    public static class BatchConfig
    {
        public const string SmtpTestEmailAddress = "no-reply@mailer.example";
    }
}
