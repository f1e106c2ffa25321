/*
 * Enumerates batch job kinds by explicit number, with zero meaning not set; no member takes the
 * value 5.
 */
namespace CymeVik.Business.Batch
{
    public enum JobType
    {
        NotSet = 0,
        Notifications = 1,
        Emailer = 2,
        SmtpMonitor = 3,
        ExternalServerUrlMonitor = 4,
        Clean = 6,
        LockInactiveAccounts = 7,
        UserNotifications = 8,
        ReconcileRewardCardOrders = 9,
        TangoBalanceAlertJob = 10,
        MoveDocumentsToRemoteJob = 11
    }
}
