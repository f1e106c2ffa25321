/*
 * Serves the documents attached to conversation messages: deleting one, listing a conversation's
 * documents and streaming one file's contents. The list and download actions first confirm,
 * through ConversationControllerUtils, that the current user belongs to the conversation. They use
 * the same SqlContext for that check and for the document queries. Delete hands the user id,
 * message id and document global id straight to the document service.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Web.Http;
using System;
using System.Linq;
using System.Collections.Generic;
using CymeVik.Common.Core.Errors;
using System.Net.Http;
using CymeVik.Data.Core;
using CymeVik.Common.Http;
using System.Net.Http.Headers;
using System.Net.Http.Formatting;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
    public class ConversationMessageDocumentsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("conversations/{conversationId:int}/messages/{conversationMessageId:int}/documents/{documentGlobalId:Guid}")]
        public void Delete(int conversationMessageId, Guid documentGlobalId)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            ServiceLocator<IDocumentServices>.Instance.DeleteMessageDocument(
                userId, 
                conversationMessageId, 
                documentGlobalId);
        }

        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("conversations/{conversationId:int}/documents")]
        public IEnumerable<ConversationMessageDocumentModel> GetConversationDocuments(int conversationId)
        {
            var userId = CymeVikPrincipal.Current.UserId;

            using (var context = new SqlContext())
            {
                ConversationControllerUtils.ValidateUserInConversation(
                    userId, 
                    conversationId, 
                    context);

                // Each business document from the service is wrapped in a
                // ConversationMessageDocumentModel, one model per document and in the service's
                // order.
                return ServiceLocator<IDocumentServices>
                    .Instance
                    .GetConversationDocuments(conversationId, context)
                    .Select(p => new ConversationMessageDocumentModel(p));
            }
        }

        [CymeVikAuthorize(UserPermission.Tasks)]
        [Route("conversations/{conversationId:int}/messages/{conversationMessageId:int}/documents/{documentGlobalId:Guid}")]
        public HttpResponseMessage GetContents(int conversationId, Guid documentGlobalId)
        {
            var service = ServiceLocator<IDocumentServices>.Instance;

            var userId = CymeVikPrincipal.Current.UserId;

            using (var context = new SqlContext())
            {
                ConversationControllerUtils.ValidateUserInConversation(
                    userId, 
                    conversationId, 
                    context);

                var document = service.GetDocumentWithStream(documentGlobalId, context);

                // A document is served only if it exists and its message belongs to this
                // conversation, which is checked by matching its ConversationMessageId against the
                // conversation's documents. For example, a real global id from another
                // conversation fails the Any test and gets the same not-found error as an unknown
                // id.
                if (document == null || !service
                        .GetConversationDocuments(conversationId, context)
                        .Any(d => d.ConversationMessageId == document.ConversationMessageId))
                {
                    throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError(
                        key: $@"Document Global Id: {documentGlobalId}"));
                }

                // HttpUtils handles caching against the incoming request. A document with no
                // LastUpdateDate uses DateTime.MinValue as its modification time, and the body is
                // built from the document's stream only through contentFunction.
                return HttpUtils.HandleCacheableResource(
                    request: this.Request,
                    lastModified: document.LastUpdateDate ?? DateTime.MinValue,
                    filename: document.FileName,
                    contentFunction: (response) => new StreamContent(document.Stream));
            }
        }
    }
}
