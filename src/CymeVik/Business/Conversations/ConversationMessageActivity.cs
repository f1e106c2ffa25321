using System.Collections.Generic;
using CymeVik.Business.Documents;

namespace CymeVik.Business.Conversations
{
    /// <summary>
    /// What changed in a conversation since a given time: new or edited messages, the documents
    /// attached to them and changed per-user message states.
    /// </summary>
    public class ConversationMessageActivity
    {
        public IList<ConversationMessage> Messages { get; set; } = new List<ConversationMessage>();
        public IList<DataEntryDocument> MessageDocuments { get; set; } = new List<DataEntryDocument>();
        public IList<ConversationMessageUser> MessageUsers { get; set; } = new List<ConversationMessageUser>();
    }
}
