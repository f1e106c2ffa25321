namespace CymeVik.Business.Conversations
{
    /// <summary>
    /// One user to notify about new activity in a conversation (read by UserNotificationJob). The
    /// alias names, when set, replace the user's own names in the notification.
    /// </summary>
    public class ConversationNotificationData
    {
        public int ConversationId { get; set; }
        public int ProjectId { get; set; }
        public int UserId { get; set; }
        public string AliasFirstName { get; set; }
        public string AliasLastName { get; set; }
    }
}
