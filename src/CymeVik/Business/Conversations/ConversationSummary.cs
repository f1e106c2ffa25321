namespace CymeVik.Business.Conversations
{
    /// <summary>
    /// One conversation a user takes part in, as listed in the session notifications.
    /// </summary>
    public class ConversationSummary
    {
        public int ConversationId { get; set; }
        public int UnreadMessageCount { get; set; }
    }
}
