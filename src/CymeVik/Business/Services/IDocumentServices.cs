/*
 * Declares storing, fetching and deleting documents tied to conversations, messages, queries and
 * user photos, addressed by int id or by Guid global id. Recording and verifying an upload take
 * that Guid plus the user id. Most members take a SqlContext, which is required on reads and
 * optional on saves.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Documents;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    public interface IDocumentServices
    {
        void DeleteMessageDocument
            (
             int updatingUserId,
             int messageId,
             Guid documentGlobalId
            );

        void DeleteUserPhoto(int userId);

        IList<DataEntryDocument> GetConversationDocuments(int conversationId, SqlContext context);

        DataEntryDocument GetDocument(Guid documentGlobalId, SqlContext context);

        /// <summary>
        /// The two overloads select a document by int id or by Guid, whereas GetDocument accepts
        /// only a Guid.
        /// </summary>
        DataEntryDocument GetDocumentWithStream(int documentId, SqlContext context);

        DataEntryDocument GetDocumentWithStream(Guid documentGlobalId, SqlContext context);

        IList<Guid> GetNonRemoteGlobalIds(int customerId, SqlContext context);

        DataEntryDocument GetQueryDocument(int queryId, SqlContext context);

        DataEntryDocument GetUserPhoto(int userId, SqlContext context);

        void RecordDocumentUpload(Guid documentGlobalId, int userId, SqlContext context);

        /// <summary>
        /// delete and throwIfNotExist are adjacent bools, so swapping them at a call site still
        /// compiles.
        /// </summary>
        bool VerifyAndDeleteUploadedDocumentRecord
            (
             Guid documentGlobalId,
             int userId,
             bool delete,

             bool throwIfNotExist,

             SqlContext context
            );

        void Save
            (
             int updatingUserId,
             int customerId,
             DataEntryDocument document,
             SqlContext context = null
            );

        /// <summary>
        /// Unlike Save, takes no updating user id.
        /// </summary>
        void SaveLegacy(int customerId, DataEntryDocument document, SqlContext context = null);
    }
}
