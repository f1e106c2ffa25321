/*
 * Tracks an email's send state, with zero meaning not set and separate values for pending, pending
 * with error, sent and error.
 */
namespace CymeVik.Business.Batch
{
    public enum EmailStatus
    {
        NotSet = 0,
        Pending = 1,
        PendingWithError = 2,
        Sent = 3,
        Error = 4
    }
}
