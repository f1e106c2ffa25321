/*
 * Holds one public constant string for batch code, and callers compile its value into their own
 * code.
 */
namespace CymeVik.Business.Batch
{
    public static class BatchConfig
    {
        public const string SmtpTestEmailAddress = "no-reply@mail.example";
    }
}
