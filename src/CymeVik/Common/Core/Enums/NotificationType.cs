namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// The kind of a notification sent to a subject, as stored in NotificationTypeId: the portal
    /// login message and its reminder.
    /// </summary>
    public enum NotificationType
    {
        PortalLogin = 1,
        PortalLoginReminder = 2
    }
}
