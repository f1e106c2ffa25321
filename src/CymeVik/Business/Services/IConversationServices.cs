using System;
using System.Collections.Generic;
using CymeVik.Business.Conversations;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// Encompasses the public service methods for Conversations.
    /// 
    /// This does NOT allow creation of a conversation and adding a message to the
    /// conversation because a Query conversation message cannot be created that way.
    /// A Query conversation contains several <see cref="ConversationMessageQuery"/> entities
    /// which are created and saved elsewhere.  A discussion like conversation is simple
    /// and all messages are <see cref="ConversationMessageStandard"/>.  Yet saving such a conversation
    /// with a message via the saveConversation function would be awkward so I decided
    /// that will not be supported.  However, adding a message to an existing conversation is supported
    /// via the AddMessage function.
    /// 
    /// </summary>
    public interface IConversationServices
    {
        /// <summary>
        /// Removes one message; userId is checked against the message.
        /// </summary>
        void DeleteMessage(int userId, int conversationMessageId, SqlContext context = null);

        Conversation GetConversation(int callingUserId, int conversationId, SqlContext context);

        EntityModificationStatistics GetConversationModifiedStatisticsForUser(int userId, SqlContext context);

        /// <summary>
        /// Returns one summary for each conversation the user takes part in.
        /// </summary>
        IList<ConversationSummary> GetConversationSummaries(int userId, SqlContext context);

        /// <summary>
        /// Results are paged with skip and take; a null lastUpdateDateLaterThan returns messages
        /// regardless of their update time.
        /// </summary>
        IList<ConversationMessage> GetMessages
            (
             int callingUserId,
             int conversationId,
             DateTime? lastUpdateDateLaterThan,

             bool includeCreatorDeletions,

             int? skip,
             int? take,

             SqlContext context
            );

        EntityModificationStatistics GetMessageModifiedStatisticsForConversation
            (int userId, int conversationId, SqlContext context);

        /// <summary>
        /// Counts only activity after activityAfterDate.
        /// </summary>
        ConversationMessageActivity GetNewMessageActivity
            (
             int userId,
             int conversationId,
             DateTime activityAfterDate,
             SqlContext context
            );

        IList<ConversationMessageUser> GetConversationMessageUsers
            (
             int conversationId,
             SqlContext context
            );

        /// <summary>
        /// Unread is judged against the read point stored by SetReadStatus.
        /// </summary>
        int GetUnreadMessageCount(int userId, int conversationId, SqlContext context);

        /// <summary>
        /// Paged by skip and take; null values leave the list unpaged.
        /// </summary>
        IList<Conversation> GetUserConversations
            (
             int userId,
             int? skip,
             int? take,
             SqlContext context
            );

        bool IsUserInConversation(int userId, int conversationId, SqlContext context);

        /// <summary>
        /// Saves the conversation itself; messages go through SaveMessage.
        /// </summary>
        void SaveConversation(int lastUpdateUserId, Conversation conversation, SqlContext context);

        /// <summary>
        /// The close flag toggles in both directions: true closes the conversation, false reopens
        /// it.
        /// </summary>
        void SetCloseStatus(int conversationId, int userId, bool close, SqlContext context);

        /// <summary>
        /// Marks messages read up to latestMessageCreateDate; anything created later stays unread.
        /// </summary>
        void SetReadStatus
            (
             int userId,
             int conversationId,
             DateTime latestMessageCreateDate,
             SqlContext context
            );

        void SaveMessage(ConversationMessage message, SqlContext context);

        /// <summary>
        /// Removes the user's watch on the conversation, which may stop notifications for it.
        /// </summary>
        void StopWatching(int userId, int conversationId, SqlContext context);
    }
}
