/*
 * Coordinates conversation data access by passing calls through to DAO classes and, for multi-step
 * operations, wrapping them in a child SqlContext built from the caller's context. Reads that
 * return conversations attach their participant lists, filtered by whether the requesting user has
 * a subject id. Saving a conversation writes the conversation, then its users, then reloads the
 * users. Closing and leaving each store a message of type Closed or Left before changing state,
 * and leaving can chain into a system close through the shared private close routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Conversations;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.Dao.Conversations;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class ConversationServices : IConversationServices
    {
        public void DeleteMessage(int userId, int conversationMessageId, SqlContext context)
        {
            ConversationMessageDAO.SetDeleteStatus(userId, conversationMessageId);
        }

        /// <summary>
        /// Returns null when no conversation has this id, before any user lookup; otherwise the
        /// participant list is attached, with the hidden flag for the DAO set only when the caller
        /// maps to a subject id.
        /// </summary>
        public Conversation GetConversation(int callingUserId, int conversationId, SqlContext context)
        {
            // The conversation read, the subject lookup and the participant read all go through
            // one child context derived from the caller's.
            using (var subContext = new SqlContext(context))
            {
                var conversation = ConversationDAO.Get(conversationId, subContext);

                if (conversation == null)
                {
                    return null;
                }

                // A user counts as able to see hidden participants exactly when UsersDAO finds a
                // subject id for them; no other check is made here.
                var canViewHidden = UsersDAO.GetSubjectIdFromUserId(callingUserId, subContext).HasValue;
                conversation.Users = ConversationUserDAO.GetConversationList(conversationId, canViewHidden, subContext);
                return conversation;
            }
        }

        public IList<ConversationMessageUser> GetConversationMessageUsers(int conversationId, SqlContext context)
        {
            return ConversationMessageUserDAO.GetConversationList(conversationId, context);
        }

        public EntityModificationStatistics GetConversationModifiedStatisticsForUser(int userId, SqlContext context)
        {
            return ConversationDAO.GetModifiedStatisticsForUser(userId, context);
        }

        public IList<ConversationSummary> GetConversationSummaries(int userId, SqlContext context)
        {
            return ConversationDAO.GetSummaries(userId, context);
        }

        /// <summary>
        /// The list procedure takes no date, so with lastUpdateDateLaterThan the whole list is read,
        /// filtered by date and then paged with skip and take.
        /// </summary>
        public IList<ConversationMessage> GetMessages(int callingUserId, int conversationId, DateTime? lastUpdateDateLaterThan, bool includeCreatorDeletions, int? skip, int? take, SqlContext context)
        {
            // Without a date filter, paging is handed to the DAO, so only the requested page is
            // read.
            if (lastUpdateDateLaterThan == null)
                return ConversationMessageDAO.GetList(callingUserId, conversationId, includeCreatorDeletions, skip, take, context);

            // Example: with 10 messages, 4 of them newer than the date, skip 1 and take 2 give the
            // second and third of those 4. A null skip becomes 0 and a null take becomes
            // int.MaxValue, so both default to no paging. The comparison is strictly later, so a
            // message updated exactly at the given time is dropped.
            return ConversationMessageDAO.GetList(callingUserId, conversationId, includeCreatorDeletions, null, null, context)
                .Where(m => m.LastUpdateDate > lastUpdateDateLaterThan.Value).Skip(skip ?? 0).Take(take ?? int.MaxValue).ToList();
        }

        public EntityModificationStatistics GetMessageModifiedStatisticsForConversation(int userId, int conversationId, SqlContext context)
        {
            return ConversationMessageDAO.GetModifiedStatisticsForConversationList(userId, conversationId, context);
        }

        public ConversationMessageActivity GetNewMessageActivity(int userId, int conversationId, DateTime activityAfterDate, SqlContext context)
        {
            return ConversationDAO.GetNewActivity(userId, conversationId, activityAfterDate, context);
        }

        public int GetUnreadMessageCount(int userId, int conversationId, SqlContext context)
        {
            return ConversationDAO.GetUnreadMessageCount(userId, conversationId, context);
        }

        /// <summary>
        /// Pages conversations through the DAO, then loads all of the user's participant rows in
        /// one query and distributes them in memory instead of querying per conversation.
        /// </summary>
        public IList<Conversation> GetUserConversations(int userId, int? skip, int? take, SqlContext context)
        {
            IList<Conversation> conversations;
            IEnumerable<ConversationUser> conversationUsers;
            using (var subContext = new SqlContext(context))
            {
                conversations = ConversationDAO.GetUserList(userId, skip, take, subContext);

                var canViewHidden = UsersDAO.GetSubjectIdFromUserId(userId, subContext).HasValue;
                // The participant query is skipped when the page is empty, since there is nothing
                // to attach rows to.
                conversationUsers = conversations.Any()
                    ? ConversationUserDAO.GetUserList(userId, canViewHidden, subContext)
                    : Enumerable.Empty<ConversationUser>();
            }

            AddUsersToConversations(conversations, conversationUsers);
            return conversations;
        }

        public bool IsUserInConversation(int userId, int conversationId, SqlContext context)
        {
            return ConversationUserDAO.IsUserInConversation(userId, conversationId, context);
        }

        public void SetCloseStatus(int conversationId, int userId, bool close, SqlContext context)
        {
            SetCloseStatusInternal(conversationId, userId, close, false, context);
        }

        /// <summary>
        /// Shared by SetCloseStatus (closedBySystem false) and StopWatching (closedBySystem true);
        /// the flag picks the message text and is forwarded to the DAO. The message is saved before
        /// the status change, both in one child context created with the second argument true, and
        /// an exception from either call is passed to HandleException.
        /// </summary>
        private static void SetCloseStatusInternal(int conversationId, int userId, bool close, bool closedBySystem, SqlContext context)
        {
            var user = ServiceLocator<IUserServices>.Instance.Get(userId, false, context);

            // The user is fetched only for the username. If Get returns null, the null-conditional
            // yields null and string concatenation renders it as empty, so the text reads "User
            // closed the conversation".
            var messageText = closedBySystem ? "Conversation closed. Last user (" + user?.Username + ") stopped watching" : "User " + user?.Username + " closed the conversation";

            var message = new ConversationMessage
            {
                ConversationId = conversationId,
                UserId = userId,
                Type = ConversationMessageType.Closed,
                Text = messageText
            };

            using (var subContext = new SqlContext(context, true))
            {
                try
                {
                    ConversationMessageDAO.Save(message, subContext);
                    ConversationDAO.SetCloseStatus(conversationId, userId, close, closedBySystem, subContext);
                }
                catch (Exception ex)
                {
                    subContext.HandleException(ex);
                }
            }
        }

        public void SetReadStatus(int userId, int conversationId, DateTime latestMessageCreateDate, SqlContext context)
        {
            ConversationUserDAO.SetReadStatus(userId, conversationId, latestMessageCreateDate, context);
        }

        public void SaveConversation(int lastUpdateUserId, Conversation conversation, SqlContext context)
        {
            // The insert flag is taken before ConversationDAO.Save runs, so it reflects the state
            // the caller passed in.
            var isInsert = conversation.IsInsert();
            using (var subContext = new SqlContext(context, true))
            {
                try
                {
                    ConversationDAO.Save(conversation, subContext);

                    // On insert, each participant gets the ConversationId the conversation holds
                    // after Save, so the participant rows saved next refer to it.
                    if (isInsert)
                    {
                        AddConversationIdToUsers(conversation);
                    }

                    ConversationUserDAO.Save(conversation.Users, subContext);
                }
                catch (Exception ex)
                {
                    subContext.HandleException(ex);
                }

                // After the writes, the caller's Users list is replaced with the stored
                // participants as seen by lastUpdateUserId, using the same subject-id rule as the
                // read methods.
                var canViewHidden = UsersDAO.GetSubjectIdFromUserId(lastUpdateUserId, subContext).HasValue;
                conversation.Users = ConversationUserDAO.GetConversationList(conversation.ConversationId, canViewHidden, subContext);
            }
        }

        public void SaveMessage(ConversationMessage message, SqlContext context)
        {
            ConversationMessageDAO.Save(message, context);
        }

        /// <summary>
        /// Records a Left message whose text carries the numeric user id rather than a username,
        /// then stops the user's watch. When that DAO call returns true, the conversation is closed
        /// as a system close attributed to the same user.
        /// </summary>
        public void StopWatching(int userId, int conversationId, SqlContext context)
        {
            var message = new ConversationMessage
            {
                ConversationId = conversationId,
                UserId = userId,
                Type = ConversationMessageType.Left,
                Text = $"User {userId} left the conversation"
            };

            using (var subContext = new SqlContext(context, true))
            {
                try
                {
                    ConversationMessageDAO.Save(message, subContext);
                    if (ConversationUserDAO.StopWatching(userId, conversationId, subContext))
                    {
                        // The child context is passed as the parent here, so the close routine
                        // builds its own context nested inside this one.
                        SetCloseStatusInternal(conversationId, userId, true, true, subContext);
                    }
                }
                catch (Exception ex)
                {
                    subContext.HandleException(ex);
                }
            }
        }

        private static void AddConversationIdToUsers(Conversation conversation)
        {
            foreach (var user in conversation.Users)
            {
                user.ConversationId = conversation.ConversationId;
            }
        }

        /// <summary>
        /// Each conversation receives a new list of the participant rows with its ConversationId.
        /// Rows for other conversations are ignored, and a conversation with no match gets an empty
        /// list. Example: conversations 5 and 7 with rows for 5, 5 and 7 give conversation 5 two
        /// users and conversation 7 one. Every conversation rescans the whole row set.
        /// </summary>
        private static void AddUsersToConversations(IEnumerable<Conversation> conversations, IEnumerable<ConversationUser> conversationUsers)
        {
            foreach (var conversation in conversations)
            {
                conversation.Users = conversationUsers.Where(u => u.ConversationId == conversation.ConversationId).ToList();
            }
        }
    }
}
