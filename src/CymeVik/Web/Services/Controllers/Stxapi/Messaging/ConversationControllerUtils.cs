/*
 * Helpers shared by the conversation controllers: turning a batch of message activity into
 * revision entries, and checking conversation membership. CreateRevisionModels emits one entry for
 * each message in the activity, each with its own documents, followed by one entry for each
 * message-user record. ValidateUserInConversation asks the conversation service and throws an API
 * error when the user is not a member, so callers run it before reading or writing conversation
 * data.
 */
using CymeVik.Business.Conversations;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using
    System.Net.Http;
using System.Net.Http.Headers;
using CymeVik.Business.Documents;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
    public static class ConversationControllerUtils
    {
        public static List<EntityRevisionModel> CreateRevisionModels(this ConversationMessageActivity activity)
        {
            var entities = new List<EntityRevisionModel>();
            foreach (var message in activity.Messages)
            {
                // Documents are matched to their message by ConversationMessageId; a message with
                // no documents gets an empty sequence.
                var documents = activity.MessageDocuments.Where(
                    d => d.ConversationMessageId == message.ConversationMessageId);

                // A message counts as an insert only when its create and last-update dates are
                // equal. For example, a message edited after creation has a later LastUpdateDate
                // and is reported as an update.
                var entity = new EntityRevisionModel()
                {
                    EntityType = Common.Core.Enums.EntityType.ConversationMessage,
                    Type = message.CreateDate == message.LastUpdateDate
                        ? Common.Core.Enums.ChangeAction.Insert
                        : Common.Core.Enums.ChangeAction.Update,
                    Entity = new ConversationMessageModel(message, documents)
                };

                entities.Add(entity);
            }

            foreach (var messageUser in activity.MessageUsers)
            {
                var entity = new EntityRevisionModel()
                {
                    EntityType = Common.Core.Enums.EntityType.ConversationMessageUser,
                    // deleted should always be the only one that propagates... if that ever changes
                    // this change type should be updated to insert
                    Type = Common.Core.Enums.ChangeAction.Update,
                    Entity = new ConversationMessageUserModel(messageUser)
                };

                entities.Add(entity);
            }

            return entities;
        }

        public static void ValidateUserInConversation(int userId, int conversationId, SqlContext context)
        {
            var userInConversation = ServiceLocator<IConversationServices>.Instance.IsUserInConversation(
                    userId,
                    conversationId,
                    context);

            if (!userInConversation)
            {
                // The key names both ids, for example "UserId: 7, ConversationId: 42", and the
                // error is reported against ConversationUser.
                var key =
                    $@"UserId: {userId}, ConversationId: {conversationId}";

                throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(key, "ConversationUser"));
            }
        }
    }
}
