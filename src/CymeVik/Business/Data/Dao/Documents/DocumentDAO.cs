/*
 * Reads, writes and deletes document records through stored procedures. A document's contents live
 * in one of two places: in the database, written in fixed-size chunks, or in a file on disk that a
 * RemoteDocumentDAO record points to. SaveDocument is the entry point for writes. It requires an
 * open transaction, gives the document a global id when it needs one, and then picks delete,
 * insert or update; insert and update write the record without contents first and then load the
 * contents. GetDocumentWithStream reads the same split in reverse: a remote record means the
 * contents are opened from its file, and otherwise the Contents column is streamed into a
 * temporary file.
 */
namespace CymeVik.Business.Data.Dao.Documents
{
    using CymeVik.Business.Config;
    using CymeVik.Business.Documents;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Data.Core;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using static CymeVik.Common.Core.Loggers;

    public static class DocumentDAO
    {
        private const int BufferLength = 8040;

        #region Public methods

        /// <summary>
        /// Opens its own SqlContext instead of taking the caller's, so this delete does not join an
        /// outer context. Any exception goes to HandleException and is not rethrown here.
        /// </summary>
        public static void DeleteMessageDocument(int updatingUserId, int messageId, Guid documentGlobalId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForConversationMessageDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ConversationMessageId", messageId, false));
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId, false));

            using (var sqlContext = new SqlContext(true))
            {
                try
                {
                    sqlContext.InitializeCommand(command);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Uses the same procedure as the private Delete, keyed by UserId rather than DocumentId.
        /// The user id also fills LastUpdateUserId, so the user is recorded as the one who updated
        /// the row.
        /// </summary>
        public static void DeleteUserPhoto(int userId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId, false));

            using (var sqlContext = new SqlContext())
            {
                try
                {
                    sqlContext.InitializeCommand(command);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Passes no IncludeContents parameter, unlike GetDocumentWithStreamFromDatabase. Returns
        /// null when the procedure yields no row, and context may be null.
        /// </summary>
        public static DataEntryDocument? GetDocument(Guid documentGlobalId, SqlContext? context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));

            return ExecuteCommandAndPopulateDataEntryDocument(command, context);
        }

        /// <summary>
        /// Resolves the numeric id to its global id and delegates on the same context. An id with
        /// no row gives null rather than throwing.
        /// </summary>
        public static DataEntryDocument? GetDocumentWithStream(int documentId, SqlContext context)
        {
            var globalId = GetDocumentGlobalIdFromId(documentId, context);
            if (globalId != null)
            {
                return GetDocumentWithStream(globalId!.Value, context);
            }
            return null;
        }

        /// <summary>
        /// Whether a RemoteDocument record exists for the global id decides where the contents are
        /// read from: the file named in that record or the database.
        /// </summary>
        public static DataEntryDocument? GetDocumentWithStream(Guid documentGlobalId, SqlContext context)
        {
            var remoteDocument = RemoteDocumentDAO.Get(documentGlobalId, context);
            if (remoteDocument == null)
                return GetDocumentWithStreamFromDatabase(documentGlobalId, context);
            else
                return GetDocumentWithStreamRemote(remoteDocument!, context);
        }

        /// <summary>
        /// Returns an empty list when the customer has no matching rows; only the GlobalId column
        /// is read.
        /// </summary>
        public static IList<Guid> GetNonRemoteGlobalIds(int customerId, SqlContext context)
        {
            List<Guid> IndexerMetadataDataValues = new List<Guid>();

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentGlobalIdsByCustomerNotRemoteSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        IndexerMetadataDataValues.Add(SqlUtil.ReadGuidValue(reader, "GlobalId"));
                    }
                }
            }

            return IndexerMetadataDataValues;
        }

        /// <summary>
        /// Maps every returned row onto a new DataEntryDocument through SqlReader.SetProperties, in
        /// the order the procedure returns them.
        /// </summary>
        public static IList<DataEntryDocument> GetConversationDocuments(int conversationId, SqlContext context)
        {
            List<DataEntryDocument> documents = new List<DataEntryDocument>();

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentByConversationIdSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ConversationId", conversationId, false));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlReader<DataEntryDocument> reader = new SqlReader<DataEntryDocument>(command))
                {
                    while (reader.Read())
                    {
                        var d = new DataEntryDocument();
                        reader.SetProperties(d);
                        documents.Add(d);
                    }
                }
            }

            return documents;
        }

        /// <summary>
        /// Same select procedure as GetDocument, keyed by QueryId; only the first row is used.
        /// </summary>
        public static DataEntryDocument? GetQueryDocument(int queryId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", queryId, false));

            return ExecuteCommandAndPopulateDataEntryDocument(command, context);
        }

        /// <summary>
        /// Same select procedure, keyed by UserId; only the first row is used.
        /// </summary>
        public static DataEntryDocument? GetUserPhoto(int userId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

            return ExecuteCommandAndPopulateDataEntryDocument(command, context);
        }

        /// <summary>
        /// The checks run in a fixed order: IsDelete wins over IsInsert, and IsInsert wins over
        /// Modified. A document with none of the three flags set is left untouched. For example, a
        /// document with IsInsert and Modified both true and IsDelete false gets a new global id if
        /// its id is Guid.Empty, then only AddDocument runs.
        /// </summary>
        public static void SaveDocument(int updatingUserId, int customerId, DataEntryDocument document, bool remote, SqlContext context)
        {
            // All the writes below, including the chunked content load and the remote record
            // insert, depend on running in the caller's transaction.
            if (context.Transaction == null) throw new Exception("Must call SaveDocument within a transaction");

            if ((document.IsDelete == false) && (document.IsInsert || document.Modified))
            {
                // Only documents that will be written get a global id, because the content load
                // and the remote record are keyed by it.
                if (document.DocumentGlobalId == default)
                {
                    document.DocumentGlobalId = Guid.NewGuid();
                }
            }

            if (document.IsDelete)
            {
                // A null DocumentId is passed as 0.
                Delete(updatingUserId, document.DocumentId.GetValueOrDefault(), context);
                return;
            }

            if (document.IsInsert)
            {
                AddDocument(customerId, document, remote, context);
                return;
            }

            if (document.Modified)
            {
                UpdateDocument(updatingUserId, customerId, document, remote, context);
                return;
            }
        }

        /// <summary>
        /// The RemoteDocument is built from the document's parent keys, and its FilePath is set by
        /// InitializeFilePath before the file is written. File.Create overwrites any existing file
        /// at that path. The record is inserted only after the copy finishes, so an exception while
        /// writing leaves no record.
        /// </summary>
        internal static void LoadDocumentContentsToRemote(int customerId, DataEntryDocument document, SqlContext context)
        {
            var remoteDocument = QueryDocumentParentKeysAndCreateRemoteDocument(customerId, document, context);
            remoteDocument.InitializeFilePath();

            using (var file = File.Create(remoteDocument.FilePath!))
            {
                // Rewinds first, so bytes already read from the stream are not left out of the
                // file.
                document.Stream!.Seek(default, SeekOrigin.Begin);
                document.Stream!.CopyTo(file);
            }

            RemoteDocumentDAO.Insert(remoteDocument, context);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Inserting the record first is required. It fills document.DocumentId, which
        /// QueryDocumentParentKeysAndCreateRemoteDocument sends as a parameter, and it stores the
        /// row that the chunked load addresses by global id.
        /// </summary>
        private static void AddDocument(int customerId, DataEntryDocument document, bool remote, SqlContext context)
        {
            InsertRecordExceptForContents(document, context);
            if (remote)
            {
                LoadDocumentContentsToRemote(customerId, document, context);
            }
            else
            {
                LoadDocumentContentsIntoDatabase(document, context);
            }
        }

        /// <summary>
        /// Runs on the caller's context directly, with no wrapper or exception handling, so
        /// failures reach SaveDocument's caller and its transaction.
        /// </summary>
        private static void Delete(int updatingUserId, int documentId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId, false));

            context.InitializeCommand(command);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Relies on a document row existing for the remote record's global id. The returned
        /// document holds an open read stream on the file.
        /// </summary>
        private static DataEntryDocument GetDocumentWithStreamRemote(RemoteDocument remoteDocument, SqlContext context)
        {
            var document = GetDocument(remoteDocument.DocumentGlobalId, context)!;
            document.Stream = File.OpenRead(remoteDocument.FilePath!);
            return document;
        }

        /// <summary>
        /// ExecuteScalar yields null when no row matches, which becomes a null Guid?.
        /// </summary>
        private static Guid? GetDocumentGlobalIdFromId(int documentId, SqlContext context)
        {

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentGlobalIdFromIdSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId, false));

            context.InitializeCommand(command);
            return (Guid?)command.ExecuteScalar();
        }

        /// <summary>
        /// Copies the Contents column chunk by chunk into a temporary file stream rather than
        /// loading it into one array. It returns null when no row matches.
        /// </summary>
        private static DataEntryDocument? GetDocumentWithStreamFromDatabase(Guid documentGlobalId, SqlContext context)
        {
            var temporaryDirectory = ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory;

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeContents", true, false));

            byte[] buffer = new byte[BufferLength];
            long bytesIndex = 0;

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                // With SequentialAccess, columns must be read in increasing ordinal order. This
                // relies on FileName and LastUpdateDate being read before Contents, as they are
                // below.
                using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    int ordinalFileName = reader.GetOrdinal("FileName");
                    int ordinalLastUpdateDate = reader.GetOrdinal("LastUpdateDate");
                    int ordinalBytes = reader.GetOrdinal("Contents");

                    if (reader.Read())
                    {
                        DataEntryDocument document = new DataEntryDocument(documentGlobalId);
                        document.FileName = reader.GetString(ordinalFileName);
                        document.LastUpdateDate = reader.GetDateTime(ordinalLastUpdateDate);

                        document.Stream = FileUtils.GetTemporaryFileStream(temporaryDirectory);
                        // The writer is not disposed, because disposing a BinaryWriter also closes
                        // document.Stream, which is returned open.
                        BinaryWriter writer = new BinaryWriter(document.Stream);

                        var bytesRead = reader.GetBytes(ordinalBytes, bytesIndex, buffer, 0, BufferLength);

                        // A full chunk means more data may follow; a short read is the last chunk.
                        // For 20000 bytes, reads at offsets 0 and 8040 each return 8040 bytes, and
                        // the read at 16080 returns 3920, which ends the loop. For exactly 16080
                        // bytes, the third read returns 0 and the final write adds nothing.
                        while (bytesRead == BufferLength)
                        {
                            writer.Write(buffer);
                            writer.Flush();
                            bytesIndex += BufferLength;
                            bytesRead = reader.GetBytes(ordinalBytes, bytesIndex, buffer, 0, BufferLength);
                        }

                        writer.Write(buffer, 0, (int)bytesRead);
                        writer.Flush();

                        // Rewound so the caller reads the contents from the start.
                        document.Stream!.Position = 0;
                        return document;
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// Shared by the metadata lookups. Only the first row is mapped, and the result is null
        /// when there is none.
        /// </summary>
        private static DataEntryDocument? ExecuteCommandAndPopulateDataEntryDocument(SqlCommand command, SqlContext? context)
        {
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlReader<DataEntryDocument> reader = new SqlReader<DataEntryDocument>(command))
                {
                    if (reader.Read())
                    {
                        var document = new DataEntryDocument();
                        reader.SetProperties(document);
                        return document;
                    }
                    return null;
                }
            }
        }

        private static SqlCommand GetAddDocumentCommand(DataEntryDocument document, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryInsert");

            // DocumentId and LastUpdateDate are output parameters; InsertRecordExceptForContents
            // reads them back after execution.
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", 0, true));
            command.Parameters.Add(SqlUtil.CreateNullableGuidParam("DocumentGlobalId", document.DocumentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("FileDefinitionId", document.FileDefinitionId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ConversationMessageId", document.ConversationMessageId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", document.EncounterId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectSubjectProjectId", document.ProjectSubjectProjectId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectSubjectSubjectId", document.ProjectSubjectSubjectId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("QueryId", document.QueryId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectSubjectId", document.SubjectSubjectId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("UserId", document.UserId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", document.VariableId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FileName", 80, document.FileName, false));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));

            context.InitializeCommand(command);
            return command;
        }

        private static SqlCommand GetLoadDocumentContentsCommand(Guid documentGlobalId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentLoadContents");

            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("Offset", 0, false));
            command.Parameters.Add(SqlUtil.CreateVarBinaryParam("Data", BufferLength));

            context.InitializeCommand(command);
            return command;
        }

        private static void InsertRecordExceptForContents(DataEntryDocument document, SqlContext context)
        {
            SqlCommand addDocumentCommand = GetAddDocumentCommand(document, context);
            addDocumentCommand.ExecuteNonQuery();

            // Copies the database-generated id and timestamp back onto the caller's document
            // object.
            document.DocumentId = SqlUtil.GetIntFromOutputParameter(addDocumentCommand, "DocumentId");
            document.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(addDocumentCommand, "LastUpdateDate");
        }

        private static void LoadDocumentContentsIntoDatabase(DataEntryDocument document, SqlContext context)
        {
            SqlCommand command = GetLoadDocumentContentsCommand(document.DocumentGlobalId, context);

            SqlParameter paramData = command.Parameters["@Data"];
            SqlParameter paramOffset = command.Parameters["@Offset"];

            int offset = 0;

            var stream = document.Stream!;

            stream.Position = 0;

            // Disposing the BinaryReader also closes document.Stream, so the stream cannot be read
            // again after this method returns.
            using (var reader = new BinaryReader(stream))
            {
                var buffer = reader.ReadBytes(BufferLength);

                while (buffer.Length != 0)
                {
                    paramData.Value = buffer;

                    command.ExecuteNonQuery();

                    offset += BufferLength;
                    paramOffset.Value = offset;

                    buffer = reader.ReadBytes(BufferLength);
                }
            }
        }

        internal static RemoteDocument QueryDocumentParentKeysAndCreateRemoteDocument(int customerId, DataEntryDocument document, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentParentKeysSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", document.DocumentId!.GetValueOrDefault(), false));

            // The byte count is 0 when there is no stream or it cannot be read.
            var length = (document.Stream?.CanRead == true) ? document.Stream.Length : default;

            // Customer, global id and size are set before the query, and SetProperties then lays
            // the returned parent-key columns over them. With no row, only these three values are
            // filled.
            var remoteDocument = new RemoteDocument
            {
                CustomerId = customerId,
                DocumentGlobalId = document.DocumentGlobalId,
                Bytes = length!,
            };
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (SqlReader<RemoteDocument> reader = new SqlReader<RemoteDocument>(command))
                {
                    if (reader.Read())
                    {
                        reader.SetProperties(remoteDocument);
                    }
                }
            }

            return remoteDocument;
        }

        /// <summary>
        /// Same two steps as AddDocument, but it updates the existing row. The contents are always
        /// rewritten for a modified document.
        /// </summary>
        private static void UpdateDocument(int updatingUserId, int customerId, DataEntryDocument document, bool remote, SqlContext context)
        {
            UpdateRecordExceptForContents(updatingUserId, document, context);
            if (remote)
            {
                LoadDocumentContentsToRemote(customerId, document, context);
            }
            else
            {
                LoadDocumentContentsIntoDatabase(document, context);
            }
        }

        private static void UpdateRecordExceptForContents(int updatingUserId, DataEntryDocument document, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryUpdate");

            // A null DocumentId is sent as 0.
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", document.DocumentId!.GetValueOrDefault(), false));
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", document.DocumentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FileName", 80, document.FileName, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId, false));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));

            context.InitializeCommand(command);
            command.ExecuteNonQuery();

            // LastUpdateDate is an output parameter; its new value is copied back onto the
            // document.
            document.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }

        #endregion
    }
}
