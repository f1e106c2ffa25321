/*
 * Lists, posts and deletes the messages of a conversation for the current user. Listing and
 * posting both check conversation membership first. Listing then builds an ETagResponseMessage
 * from the conversation's modification statistics, and it loads messages and documents only when
 * that response is expired; it shapes them into models after the context closes. Posting validates
 * the body and builds the business message. It then saves the message and each attached document
 * id inside one transactional context, using SaveDocument for each document.
 */
using CymeVik.Business.Conversations;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Threading.Tasks;
using
    System.Web.Http;
using System;
using CymeVik.Business.Documents;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Errors;
using
    System.Net.Http;
using System.Net.Http.Headers;
using CymeVik.Common.Http;
using System.Linq;
using Newtonsoft.Json;


namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
    public class ConversationMessagesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("conversations/{conversationId:int}/messages/{conversationMessageId:int}")]
        public void Delete(int conversationMessageId)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            ServiceLocator<IConversationServices>.Instance.DeleteMessage(userId, conversationMessageId);
        }

        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("conversations/{conversationId:int}/messages")]
        public ETagResponseMessage<IEnumerable<ConversationMessageModel>> GetList(
            int conversationId,
            bool includeCreatorDeletions = true,
            int? skip = null,
            int? take = null)
        {
            var userId = CymeVikPrincipal.Current.UserId;
            IList<ConversationMessage> messages;
            IList<DataEntryDocument> documents;

            ETagResponseMessage<IEnumerable<ConversationMessageModel>> response;

            using (var context = new SqlContext())
            {
                ConversationControllerUtils.ValidateUserInConversation(
                    userId,
                    conversationId,
                    context);

                // Statistics are fetched for this user in conversationId.
                var stats = ServiceLocator<IConversationServices>.Instance.GetMessageModifiedStatisticsForConversation(
                    userId,
                    conversationId,
                    context);

                // The response is built from the newest update date and the count in the
                // statistics. When it reports that it is not expired, it is returned at once with
                // no data, and neither messages nor documents are queried.
                response = new ETagResponseMessage<IEnumerable<ConversationMessageModel>>(
                    request: this.Request,
                    maxLastUpdate: stats.MaxLastUpdateDate,
                    count: stats.Count);

                if (!response.Expired)
                {
                    return response;
                }

                // includeImmediateMessages is passed as null, while includeCreatorDeletions, skip
                // and take are passed on exactly as they came in the query.
                messages = ServiceLocator<IConversationServices>.Instance.GetMessages(
                    userId,
                    conversationId,
                    includeImmediateMessages: null,
                    includeCreatorDeletions: includeCreatorDeletions,
                    skip: skip,
                    take: take,
                    context: context);

                documents = ServiceLocator<IDocumentServices>.Instance.GetConversationDocuments(conversationId, context);
            }

            // Models are built after the using block from lists that are already loaded.
            // ConversationMessageModel.Create pairs each message with the conversation's
            // documents.
            var models = ConversationMessageModel.Create(messages, documents);
            response.SetData(models);

            return response;
        }

        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("conversations/{conversationId:int}/messages")]
        public async Task<ConversationMessageModel> Post(int conversationId, ConversationMessagePostModel model)
        {
            // Validation runs before anything else, so an empty message is rejected before the
            // business object is built or any context is opened.
            ValidateModel(model);
            int userId = CymeVikPrincipal.Current.UserId;
            int customerId = CymeVikPrincipal.Current.Session.CustomerId;
            var documents = new List<DataEntryDocument>();

            // The business message is built and awaited before the transactional context is
            // opened.
            var message = await model.ToBusinessObject(CymeVikPrincipal.Current.UserId, conversationId);

            using (var context = new SqlContext(ensureTransaction: true))
            {
                ConversationControllerUtils.ValidateUserInConversation(
                    userId,
                    conversationId,
                    context);

                try
                {
                    // message.ConversationMessageId is read after SaveMessage, so the message has
                    // to be saved before its documents for them to link to it.
                    ServiceLocator<IConversationServices>.Instance.SaveMessage(message, context);

                    // A null DocumentIds counts as no documents. Each id is saved linked to the
                    // new message and collected for the response model.
                    foreach (var documentId in (model.DocumentIds ?? Enumerable.Empty<Guid>()))
                    {
                        var document = SaveDocument(
                               customerId: customerId,
                               conversationMessageId: message.ConversationMessageId,
                               documentGlobalId: documentId,
                               sqlContext: context);

                        documents.Add(document);
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the membership check's context work or from the saves is
                    // handed to the context's HandleException.
                    context.HandleException(e);
                }
            }


            return new ConversationMessageModel(message, documents);
        }

        private static void ValidateModel(ConversationMessagePostModel model)
        {
            // A message needs text or at least one document id. For example, Text "" with
            // DocumentIds null throws MessageWithNoContent, while Text "" with one id passes.
            if (string.IsNullOrEmpty(model.Text) && !(model.DocumentIds?.Any() ?? false))
            {
                throw new WebApiException(ErrorDefinition.Conversation.MessageWithNoContent.ToError());
            }
        }

        /// <summary>
        /// Builds a DataEntryDocument from the global id, links it to the message and saves it with
        /// the current principal's user id inside the caller's context. It then returns that same
        /// instance, so the caller sees whatever the save set on it.
        /// </summary>
        internal static DataEntryDocument SaveDocument(
           int customerId,
           int conversationMessageId,
           Guid documentGlobalId,
           SqlContext sqlContext)
        {
            var document = new DataEntryDocument(documentGlobalId)
            {
                ConversationMessageId = conversationMessageId
            };

            var service = ServiceLocator<IDocumentServices>.Instance;
            var userId = CymeVikPrincipal.Current.UserId;
            service.Save(
                userId: userId,
                customerId: customerId,
                document: document,
                context: sqlContext);

            return document;
        }
    }
}
