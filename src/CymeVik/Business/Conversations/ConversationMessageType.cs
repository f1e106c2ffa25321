/*
 * Classifies conversation entries as a message, a leave or a close, with zero meaning unknown.
 */
namespace CymeVik.Business.Conversations
{
    public enum ConversationMessageType
    {
        Unknown = 0,
        Message = 1,
        Left = 2,
        Closed = 3
    }
}
