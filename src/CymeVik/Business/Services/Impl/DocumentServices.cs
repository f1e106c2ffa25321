using System;
using System.Collections.Generic;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Documents;
using CymeVik.Business.Documents;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
  /// <summary>
  /// Provides methods for working with documents.
  /// </summary>
  public class DocumentServices : IDocumentServices
  {
    /// <summary>
    /// Deletes the message document for the specified user ID, message ID, and document ID.
    /// </summary>
    /// <param name="updatingUserId">The updating user ID (must be verified by caller).</param>
    /// <param name="messageId">The message ID.</param>
    /// <param name="documentGlobalId">The document ID.</param>
    public void DeleteMessageDocument(int updatingUserId, int messageId, Guid documentGlobalId)
    {
      DocumentDAO.DeleteMessageDocument(updatingUserId, messageId, documentGlobalId);
    }

    /// <summary>
    /// Deletes the user photo for the specified user ID.
    /// </summary>
    /// <param name="userId">The user ID.</param>
    public void DeleteUserPhoto(int userId)
    {
      DocumentDAO.DeleteUserPhoto(userId);
    }

    /// <summary>
    /// Gets list of documents for a conversation.
    /// </summary>
    /// <param name="conversationId">The conversation identifier.</param>
    /// <param name="context">The optional context.</param>
    /// <returns>
    /// A list of Conversation Documents or an empty list if the conversation is
    /// not found or has no documents.
    /// </returns>
    public IList<DataEntryDocument> GetConversationDocuments(int conversationId, SqlContext context)
    {
      return DocumentDAO.GetConversationDocuments(conversationId, context);
    }

    /// <summary>
    /// Gets the document for the given identifier. Stream property will be null.
    /// </summary>
    /// <param name="documentGlobalId">The document global id.</param>
    /// <param name="context">The context.</param>
    public DataEntryDocument GetDocument(Guid documentGlobalId, SqlContext context)
    {
      return DocumentDAO.GetDocument(documentGlobalId, context);
    }

    /// <summary>
    /// Gets the document for the given identifier, <see cref="DocumentContentType.LargeStorage"/> included
    /// in the <see cref="DataEntryDocument.Stream"/>.  For documents that are not <see cref="DocumentContentType.LargeStorage"/>
    /// the <see cref="DataEntryDocument.Stream"/> will be null.
    /// </summary>
    /// <param name="documentId">The legacy document identifier.</param>
    /// <param name="context">The context.</param>
    public DataEntryDocument GetDocumentWithStream(int documentId, SqlContext context)
    {
      // The call runs in its own context wrapping the caller's, which is disposed as soon as the
      // DAO returns.
      using (SqlContext c = new SqlContext(context))
        return CymeVik.Business.Data.Dao.Documents.DocumentDAO.GetDocumentWithStream(documentId, c);
    }

    /// <summary>
    /// Gets the document for the given identifier, <see cref="DocumentContentType.LargeStorage"/> included
    /// in the <see cref="DataEntryDocument.Stream"/>. For documents that are not <see cref="DocumentContentType.LargeStorage"/>
    /// the <see cref="DataEntryDocument.Stream"/> will be null.
    /// </summary>
    /// <param name="documentGlobalId">The document identifier.</param>
    /// <param name="context">The context.</param>
    public DataEntryDocument GetDocumentWithStream(Guid documentGlobalId, SqlContext context)
    {
      return CymeVik.Business.Data.Dao.Documents.DocumentDAO.GetDocumentWithStream(documentGlobalId, context);
    }

    /// <summary>
    /// Gets the global ids of all non-remote documents on the given customer. non-remote documents are 
    /// content types which do not have a LargeContent component
    /// </summary>
    /// <param name="customerId">The customer identifier.</param>
    /// <param name="context">The context.</param>
    /// <returns>list of global ids</returns>
    public IList<Guid> GetNonRemoteGlobalIds(int customerId, SqlContext context)
    {
      return DocumentDAO.GetNonRemoteGlobalIds(customerId, context);
    }

    /// <summary>
    /// Gets the document and query associated with a queried variable.
    /// </summary>
    /// <param name="queryId">The identifier of the query</param>
    /// <param name="context">The context.</param>
    /// <returns>a <see cref="DataEntryDocument"/></returns>
    public DataEntryDocument GetQueryDocument(int queryId, SqlContext context)
    {
      return DocumentDAO.GetQueryDocument(queryId, context);
    }

    /// <summary>
    /// Gets the photo for the given user. A default photo will be returned if no photo
    /// exists for the user.
    /// </summary>
    /// <param name="userId">The user identifier.</param>
    /// <param name="context">The context.</param>
    public DataEntryDocument GetUserPhoto(int userId, SqlContext context)
    {
      return DocumentDAO.GetUserPhoto(userId, context);
    }

    /// <summary>
    /// Records that the Uploader component has received the document related to the given upload. This puts
    /// a record in the system which will allow an application to reference (save) the document at a later time.
    /// </summary>
    /// <param name="documentGlobalId">The document global identifier.</param>
    /// <param name="userId">The user identifier.</param>
    /// <param name="context">The context.</param>
    public void RecordDocumentUpload(Guid documentGlobalId, int userId, SqlContext context)
    {
      UploadedDocumentDAO.Add(documentGlobalId, userId, context);
    }

    /// <summary>
    /// Given a documentGlobalId and the user that uploaded the document, verify that the document
    /// was uploaded to the server. If it was not, an exception is thrown. If it was, the upload
    /// record is cleaned up, since the document verification is now not needed.
    /// </summary>
    /// <param name="documentGlobalId">The document global identifier.</param>
    /// <param name="userId">The user identifier.</param>
    /// <param name="delete">If true, the record is deleted. If false, you must call this method again, and set delete=true to delete the record.</param>
    /// <param name="throwIfNotExist">If true, when no record is found, meaning the the verification fails, this method will throw an exception. If false, no exception will be thrown and false is returned</param>
    /// <param name="context">The context.</param>
    /// <returns>
    /// true if the document was uploaded, false otherwise
    /// </returns>
    /// <exception cref="WebApiException">No uploaded document associated with User Id '{0}' and Document Id '{1}'".FormatString(userId, documentGlobalId)</exception>
    public bool VerifyAndDeleteUploadedDocumentRecord(Guid documentGlobalId, int userId, bool delete, bool throwIfNotExist, SqlContext context)
    {
      // When delete is false the record is only checked, so a later call with delete true is still
      // needed to remove it.
      bool found = UploadedDocumentDAO.VerifyAndDelete(documentGlobalId, userId, delete, context);
      // A missing record is an error only when the caller asks for one; otherwise false is
      // returned.
      if (!found && throwIfNotExist)
      {
        throw new WebApiException(ErrorDefinition.General.FileNotFound.ToError(
            string.Format("No uploaded document associated with User Id '{0}' and Document Id '{1}'", userId, documentGlobalId)));
      }
      return found;
    }

    /// <summary>
    /// Saves the given document.
    /// </summary>
    /// <remarks>This method now assumes the document was uploaded and recorded by the Uploader
    /// component exists in the database. It will get the file stream from the upload and save it in the
    /// destinatation as determined by the <see cref="DocumentContentType"/>.</remarks>
    /// <param name="updatingUserId">The user identifier (the user doing the save).</param>
    /// <param name="customerId">The customer identifier.</param>
    /// <param name="document">The document.</param>
    /// <param name="context">The context.</param>
    public void Save(int updatingUserId, int customerId, DataEntryDocument document, SqlContext context = null)
    {
      // The remote flag is resolved before the transaction opens, so the customer lookup happens
      // outside it.
      bool storeRemotely = StoreRemotely(customerId);
      // The context is opened with the second argument true, and any failure below goes to
      // HandleException rather than escaping directly.
      using (SqlContext c = new SqlContext(context, true))
      {
        try  //try-catch is to ensure remote documents are cleaned up in case of an exception/failure
        {
          // The upload record is verified and deleted first, so a document that was never recorded
          // by the Uploader throws before any file is read or saved.
          VerifyAndDeleteUploadedDocumentRecord(document.DocumentGlobalId, updatingUserId, true, true, c);

          //note this the commit (c.Commit) to the database will not close the stream, so it stays open and remains valid
          //and available to the calling method for its use.
          using (UploadedDocumentHandler handler = new UploadedDocumentHandler(document.DocumentGlobalId))
          {
            // Stream and file name are taken from the uploaded file, replacing whatever the caller
            // put on the document.
            document.Stream = handler.FileStream;
            document.FileName = handler.FileName;
            // The save happens inside the handler's using block, so the handler stays open while
            // the DAO reads the stream.
            DocumentDAO.SaveDocument(updatingUserId, customerId, document, storeRemotely, c);
          }
        }
        catch (Exception ex)
        {
          // HandleException is given every failure, including a missing upload record, so failed
          // saves are handled by the context that owns the transaction.
          c.HandleException(ex);
        }
      }
    }

    /// <summary>
    /// This is temporary method of saving documents that were from older uploaded products. Documents are
    /// no longer uploaded via this mechanism. If we eventually need this, we can re-evaluate saving.
    /// Does not verify that the document was actually uploaded first (as save() does).
    /// </summary>
    /// <param name="customerId">The customer identifier.</param>
    /// <param name="document">The document.</param>
    /// <param name="context">The context.</param>
    public void SaveLegacy(int customerId, DataEntryDocument document, SqlContext context = null)
    {
      bool storeRemotely = StoreRemotely(customerId);
      using (SqlContext c = new SqlContext(context, true))
      {
        try
        {
          // The updating user is passed as -1 because there is no uploading user to verify on this
          // path.
          DocumentDAO.SaveDocument(-1, customerId, document, storeRemotely, c);
        }
        catch (Exception ex)
        {
          c.HandleException(ex);
        }
      }

    }

    /// <summary>
    /// Is this customer enabled for storing documents, whose content types are files (<see cref="LargeContentType"/>), remotely.
    /// If false, documents whose content types are of file (<see cref="LargeContentType"/>) will be stored in the
    /// APP_DATA folder.
    /// </summary>
    /// <param name="customerId">The customer identifier.</param>
    /// <returns>
    ///   <c>true</c> if the documents should be stored remotely, otherwise <c>false</c>.
    /// </returns>
    public static bool StoreRemotely(int customerId)
    {
      // An unknown customer yields null here, and the null checks below then treat it as not
      // remote.
      var  customer = ServiceLocator<ICustomerServices>.Instance.GetCustomer(customerId);
      // Both conditions are needed: the customer must have "RemoteDocuments" in AbVersion and a
      // remote path must be set; if either is missing, files go to APP_DATA.
      return customer?.AbVersion?.Contains("RemoteDocuments") == true
          && !string.IsNullOrEmpty(ApplicationContext.CymeVikDbSettings.RemoteDocumentPath);
    }
  }
}
