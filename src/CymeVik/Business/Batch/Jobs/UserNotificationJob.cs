/*
 * Emails users about conversations and messages they have not yet been notified of, but only when
 * user notifications are switched on in the database settings. Process handles new conversations
 * first and then new messages. Both passes share one user cache and one set of already-notified
 * user ids, so a user gets at most one email per run and the conversation email takes precedence.
 * Each pass loads its rows and users in one context. It then sends each email and marks that
 * conversation's messages as notified in a separate context per row.
 */
using System.Collections.Generic;
using CymeVik.Business.Conversations;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Batch.Jobs
{
    public class UserNotificationJob : BatchJob
    {
        public UserNotificationJob(System.TimeSpan interval) : base(JobType.UserNotifications, interval)
        {
        }

        protected override ProcessingError Process()
        {
            if (!Config.ApplicationContext.CymeVikDbSettings.UserNotificationsEnabled)
            {
                return null;
            }

            var messageNotificationMinutes = Config.ApplicationContext.CymeVikDbSettings.NewMessageNotificationMinutes;

            // Shared by both passes, so a user handled in the conversation pass is skipped in the
            // message pass.
            var usersNotified = new HashSet<int>();

            // Maps user id to loaded user, so the message pass reuses users already fetched by the
            // conversation pass.
            var userCache = new Dictionary<int, Business.UserNS.IUser>();

            ProcessNewConversations(messageNotificationMinutes, userCache, usersNotified);

            // An abort between the passes skips the message pass entirely.
            if (Abort)
                return null;

            ProcessNewMessages(messageNotificationMinutes, userCache, usersNotified);

            return null;
        }

        internal void ProcessNewConversations(int messageNotificationMinutes,
            Dictionary<int, Business.UserNS.IUser> userCache, HashSet<int> usersNotified)
        {
            IList<ConversationNotificationData> dataList;
            using (var sqlContext = new SqlContext(false))
            {
                dataList = Data.Dao.Conversations.ConversationDAO
                    .GetForUserNotifications(messageNotificationMinutes, sqlContext);

                // Returning here skips loading users when there is nothing to send.
                if (dataList.Count == 0)
                    return;

                PopulateUsers(userCache, dataList, sqlContext);
            }

            if (Abort)
                return;

            NotifyForNewConversationOrMessage(userCache, usersNotified, dataList,
                (user, project, conversationId, sqlContext) =>
                    ServiceLocator<IEmailServices>.Instance.SendNewConversationNotificationEmail(user,
                        project, conversationId,
                        sqlContext));
        }

        internal void ProcessNewMessages(int messageNotificationMinutes,
            Dictionary<int, Business.UserNS.IUser> userCache, HashSet<int> usersNotified)
        {
            IList<ConversationNotificationData> dataList;

            using (var sqlContext = new SqlContext(false))
            {
                dataList = Data.Dao.Conversations.ConversationMessageDAO
                    .GetForUserNotifications(messageNotificationMinutes, sqlContext);

                if (dataList.Count == 0)
                    return;

                PopulateUsers(userCache, dataList, sqlContext);
            }

            if (Abort)
                return;

            NotifyForNewConversationOrMessage(userCache, usersNotified, dataList,
                (user, project, conversationId, sqlContext) =>
                    ServiceLocator<IEmailServices>.Instance.SendNewMessageNotificationEmail(user,
                        project, conversationId,
                        sqlContext));
        }

        private static void NotifyForNewConversationOrMessage(IDictionary<int, Business.UserNS.IUser> userCache, HashSet<int> usersNotified,
            IEnumerable<ConversationNotificationData> dataList, System.Func<Business.UserNS.IUser, Business.ProjectsNS.IProject, int, SqlContext, Email> sendEmailFunction)
        {
            var cacheSvc = ServiceLocator<ICacheServices>.Instance;

            foreach (var data in dataList)
            {
                // The user id is recorded before the checks below. A user with no cached record,
                // no email address or notifications turned off is therefore also skipped for later
                // rows and in the message pass.
                if (usersNotified.Contains(data.UserId))
                    continue;

                usersNotified.Add(data.UserId);

                if (!userCache.TryGetValue(data.UserId, out var user))
                    continue;
                if (string.IsNullOrEmpty(user?.EmailAddress) || !user.ReceiveEmailNotifications)
                    continue;

                var project = cacheSvc.GetProjectValue(data.ProjectId);

                // Each row gets its own context, which the send and the notified update share. An
                // exception from either is passed to that context's HandleException.
                using (var conversationSqlContext = new SqlContext(true))
                {
                    try
                    {
                        sendEmailFunction.Invoke(user, project, data.ConversationId, conversationSqlContext);
                        // Runs only after the send call returns, so a send that throws leaves the
                        // messages unmarked.
                        Data.Dao.Conversations.ConversationDAO
                            .SetAllMessagesAsNotified(data.ConversationId,
                                data.UserId, conversationSqlContext);
                    }
                    catch (System.Exception e)
                    {
                        conversationSqlContext.HandleException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Loads each user id once: ids already in the cache are skipped, and ids with no user are
        /// not cached, so NotifyForNewConversationOrMessage passes over them.
        /// </summary>
        private static void PopulateUsers(IDictionary<int, Business.UserNS.IUser> userCache, IEnumerable<ConversationNotificationData> dataList, SqlContext context)
        {
            var userSvc = ServiceLocator<IUserServices>.Instance;

            foreach (var data in dataList)
            {
                if (userCache.TryGetValue(data.UserId, out var user))
                    continue;

                user = userSvc.Get(data.UserId, false, context);

                if (user == null)
                    continue;

                // When a row carries an alias, it replaces the cached user's name, and both parts
                // are set even if only one is present. For example, an alias first name "A" with
                // an empty last name leaves LastName empty. Because the first user loaded stays
                // cached, the alias on the first row seen for that user is the one used.
                if (!string.IsNullOrEmpty(data.AliasFirstName) || !string.IsNullOrEmpty(data.AliasLastName))
                {
                    user.FirstName = data.AliasFirstName;
                    user.LastName = data.AliasLastName;
                }

                userCache.Add(user.UserId, user);
            }
        }
    }
}
