/*
 * Numbers batch log kinds: subject notification or user notification emailer.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum BatchLogType
    {
        NotSet = 0,
        SubjectNotification = 1,
        UserNotificationEmailer = 2,
    }
}
