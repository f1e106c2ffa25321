/*
 * Reads and writes data-entry documents through stored procedures called with SqlUtil-built
 * commands on a SqlContext. Most lookups call DocumentForDataEntrySelect with a different filter
 * parameter and map the first row with SqlReader. GetDocumentWithContents instead copies the
 * binary Contents column into a temporary file stream in BufferLength chunks. SaveDocument
 * requires an open transaction and chooses delete, insert or update from the document's flags.
 * Inserts and updates write the metadata first, so the DocumentId is known. They then send the
 * stream to DocumentLoadContents chunk by chunk with a rising offset, and all of it shares the
 * caller's transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Documents
{
    public static class DocumentDAO
    {
        #region Constants
        /// <summary>
        /// The chunk size is used for reading Contents, for reading the upload stream, and as the
        /// size of the varbinary Data parameter.
        /// </summary>
        private const int BufferLength = 8040;
        #endregion Constants

        #region Public Static Methods

        #region DeleteSubjectPhoto
        /// <summary>
        /// Deletes by SubjectId rather than DocumentId, in its own SqlContext, and sends the change
        /// reason as up to 3000 varchars. Failures go to the context's HandleException.
        /// </summary>
        public static void DeleteSubjectPhoto(int updatingUserId, int subjectId, string changeReason)
        {
            using (var context = new SqlContext(true, null))
            {
                SqlCommand command;

                command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryDelete");
                command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId));
                command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));

                context.IntializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception exception)
                {
                    context.HandleException(exception);
                }
            }
        }
        #endregion DeleteSubjectPhoto

        #region GetDocumentWithContents
        /// <summary>
        /// Returns null when the procedure yields no row. Otherwise it returns the document with
        /// Stream positioned at 0 and holding all of Contents.
        /// </summary>
        public static DataEntryDocument GetDocumentWithContents(SqlContext context, int documentId, string directory)
        {
            SqlCommand command;
            byte[] buffer = new byte[BufferLength];
            long offset = 0;
            DataEntryDocument document;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId));

            using (var sqlc = new SqlContext(context))
            {
                sqlc.IntializeCommand(command);
                // SequentialAccess streams columns in ordinal order, so the result set must place
                // FileName and LastUpdateDate before Contents for the reads below to work.
                using (var reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    var fileNameOrdinal = reader.GetOrdinal("FileName");
                    var lastUpdateDateOrdinal = reader.GetOrdinal("LastUpdateDate");
                    var contentsOrdinal = reader.GetOrdinal("Contents");

                    if (reader.Read())
                    {
                        document = new DataEntryDocument();
                        document.DocumentId = documentId;
                        document.FileName = reader.GetString(fileNameOrdinal);
                        document.LastUpdateDate = reader.GetDateTime(lastUpdateDateOrdinal);
                        document.Stream = FileUtils.GetTemporaryFileStream(directory);
                        var writer = new BinaryWriter(document.Stream);
                        //reader is a SqlDataReader
                        long bytesRead = reader.GetBytes(contentsOrdinal, offset, buffer, 0, BufferLength);
                        // GetBytes returns the bytes actually copied, and a full chunk means more
                        // may follow. For 20000 bytes, two full reads are written and then 3920
                        // comes back; the loop exits and the last write stores 3920 bytes. For
                        // exactly 16080 bytes, the third read returns 0 and the last write is
                        // empty.
                        while (bytesRead == BufferLength)
                        {
                            writer.Write(buffer);
                            writer.Flush();
                            offset += BufferLength;

                            bytesRead = reader.GetBytes(contentsOrdinal, offset, buffer, 0, BufferLength);
                        }
                        //Write the last segment
                        writer.Write(buffer, 0, (int)bytesRead);
                        // The writer is left undisposed because disposing a BinaryWriter would
                        // also close document.Stream.
                        writer.Flush();
                        // The stream is rewound so callers read the file from its start.
                        document.Stream.Position = 0;

                        return document;
                    }
                }
            }

            return null;
        }
        #endregion GetDocumentWithContents

        #region GetEncounterVariableDocument
        /// <summary>
        /// Filters by encounter and variable, and yields null when nothing matches.
        /// </summary>
        public static DataEntryDocument GetEncounterVariableDocument(int encounterId, int variableId,
            SqlContext context)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));

            return ExecuteCommandAndPopulateDataEntryDocument(context, command);
        }

        #endregion GetEncounterVariableDocument

        #region GetProjectSubjectVariableDocument
        /// <summary>
        /// Filters by project-subject pair and variable, and yields null when nothing matches.
        /// </summary>
        public static DataEntryDocument GetProjectSubjectVariableDocument(int projectId,
            int subjectId, int variableId, SqlContext context)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectSubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));

            return ExecuteCommandAndPopulateDataEntryDocument(context, command);
        }
        #endregion GetProjectSubjectVariableDocument
        
        #region GetQueryDocument
        /// <summary>
        /// Filters by query id, and yields null when nothing matches.
        /// </summary>
        public static DataEntryDocument GetQueryDocument(int queryId, SqlContext context)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("QueryId", queryId));

            return ExecuteCommandAndPopulateDataEntryDocument(context, command);
        }
        #endregion GetQueryDocument
        
        #region GetSubjectVariableDocument
        /// <summary>
        /// Filters by subject-subject id and variable, and yields null when nothing matches.
        /// </summary>
        public static DataEntryDocument GetSubjectVariableDocument(int subjectId, int variableId, SqlContext context)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectSubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));

            return ExecuteCommandAndPopulateDataEntryDocument(context, command);
        }

        #endregion GetSubjectVariableDocument

        #region GetSubjectPhoto
        /// <summary>
        /// Filters by SubjectId, the same parameter DeleteSubjectPhoto uses, and yields null when
        /// nothing matches.
        /// </summary>
        public static DataEntryDocument GetSubjectPhoto(int subjectId, SqlContext context)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntrySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

            return ExecuteCommandAndPopulateDataEntryDocument(context, command);
        }

        #endregion GetSubjectPhoto

        #region SaveDocument
        public static void SaveDocument(SqlContext context, int updatingUserId, DataEntryDocument document,
            string changeReason)
        {
            // A null context fails here with a NullReferenceException. Exceptions from the steps
            // below are not caught, so they reach the caller with the transaction still open.
            if (context.Transaction == null)
            {
                throw new Exception("Must call SaveDocument within a transaction");
            }

            // IsDelete is checked first, so a document flagged both for delete and insert is
            // deleted. A document with none of the three flags set is left untouched, and
            // changeReason is used only on update.
            if (document.IsDelete)
            {
                Delete(context, updatingUserId, document.DocumentId);
            }
            else if (document.IsInsert)
            {
                AddDocument(context, updatingUserId, document);
            }
            else if (document.Modified)
            {
                UpdateDocument(context, updatingUserId, document, changeReason);
            }
        }

        #endregion SaveDocument

        #endregion Public Static Methods

        #region Private Static Methods

        #region AddDocument
        /// <summary>
        /// The metadata insert must run first because it sets document.DocumentId, which
        /// LoadDocumentContents passes to the procedure.
        /// </summary>
        private static void AddDocument(SqlContext context, int updatingUserId, DataEntryDocument document)
        {
            InsertDataExceptForContents(context, updatingUserId, document);
            LoadDocumentContents(context, document);
        }
        #endregion AddDocument

        #region Delete
        /// <summary>
        /// Unlike DeleteSubjectPhoto, this runs on the caller's context, sends no change reason and
        /// lets exceptions propagate.
        /// </summary>
        private static void Delete(SqlContext context, int updatingUserId, int documentId)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId));

            context.IntializeCommand(command);
            command.ExecuteNonQuery();
        }
        #endregion Delete

        #region ExecuteCommandAndPopulateDataEntryDocument
        private static DataEntryDocument ExecuteCommandAndPopulateDataEntryDocument(SqlContext context,
            SqlCommand command)
        {
            // The command runs on a SqlContext built from the passed one. Only the first row is
            // mapped, and a missing row yields null.
            using (SqlContext sqlc = new SqlContext(context))
            {
                sqlc.IntializeCommand(command);
                using (var documentReader = new SqlReader<DataEntryDocument>(command))
                {
                    if (documentReader.Read())
                    {
                        DataEntryDocument document = new DataEntryDocument();
                        documentReader.SetProperties(document);
                        return document;
                    }
                }
            }
            return null;
        }
        #endregion ExecuteCommandAndPopulateDataEntryDocument

        #region UpdateDocument
        private static void UpdateDocument(SqlContext context, int updatingUserId, DataEntryDocument document,
            string changeReason)
        {
            // Contents are uploaded again after every metadata update, starting at offset 0, even
            // if only the file name changed.
            UpdateDataExceptForContents(context, updatingUserId, document, changeReason);
            LoadDocumentContents(context, document);
        }
        #endregion UpdateDocument

        #region InsertDataExceptForContents
        private static void InsertDataExceptForContents(SqlContext context, int updatingUserId,
            DataEntryDocument document)
        {
            // The procedure fills the DocumentId and LastUpdateDate output parameters, and they
            // are copied back onto the document.
            SqlCommand command = GetAddDocumentCommand(context, updatingUserId, document);
            command.ExecuteNonQuery();
            document.DocumentId = SqlUtil.GetIntFromOutputParameter(command, "DocumentId");
            document.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }
        #endregion InsertDataExceptForContents

        #region LoadDocumentContents
        /// <summary>
        /// Rewinds the document stream and sends it in BufferLength chunks, reusing one command. A
        /// 20000-byte stream goes as 8040 at offset 0, 8040 at 8040 and 3920 at 16080. An empty
        /// stream sends nothing. Disposing the reader also closes document.Stream.
        /// </summary>
        private static void LoadDocumentContents(SqlContext context, DataEntryDocument document)
        {
            SqlCommand command = GetLoadDocumentCommand(context, document.DocumentId);
            SqlParameter dataParameter = command.Parameters["@Data"];
            SqlParameter offsetParameter = command.Parameters["@Offset"];
            int offset = 0;
            Stream stream = document.Stream;
            stream.Position = 0;

            using (var reader = new BinaryReader(stream))
            {
                byte[] buffer = reader.ReadBytes(BufferLength);
                while (buffer.Length != 0)
                {
                    dataParameter.Value = buffer;
                    command.ExecuteNonQuery();
                    // The offset rises by BufferLength, not buffer.Length, which matches because
                    // only the last chunk can be short.
                    offset += BufferLength;
                    offsetParameter.Value = offset;
                    buffer = reader.ReadBytes(BufferLength);
                }
            }
        }
        #endregion LoadDocumentContents

        #region UpdateDataExceptForContents
        /// <summary>
        /// FileName is sent as up to 80 varchars. The new LastUpdateDate comes back through an
        /// output parameter.
        /// </summary>
        private static void UpdateDataExceptForContents(SqlContext context, int updatingUserId,
            DataEntryDocument document, string changeReason)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", document.DocumentId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FileName", 80, document.FileName));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));

            context.IntializeCommand(command);
            command.ExecuteNonQuery();
            document.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
        }
        #endregion UpdateDataExceptForContents

        #region GetAddDocumentCommand
        private static SqlCommand GetAddDocumentCommand(SqlContext context, int updatingUserId,
            DataEntryDocument document)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentForDataEntryInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", 0, true));
            // Only the owner id that matches document.EntityType is passed, and the rest are null.
            // Encounter, for example, sends EncounterId only, while ProjectSubject sends both of
            // its ids. VariableId is passed whatever the entity type.
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("FileDefinitionId", document.EntityType != EntityType.FileDefinition ? null : document.FileDefinitionId));
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("EncounterId", document.EntityType != EntityType.Encounter ? null : document.EncounterId));
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("ProjectProjectId", document.EntityType != EntityType.Project ? null : document.ProjectId));
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("ProjectSubjectProjectId", document.EntityType != EntityType.ProjectSubject ? null : document.ProjectSubjectProjectId));
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("ProjectSubjectSubjectId", document.EntityType != EntityType.ProjectSubject ? null : document.ProjectSubjectSubjectId));
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("SubjectSubjectId", document.EntityType != EntityType.SubjectSubject ? null : document.SubjectSubjectId));
            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("SubjectId", document.EntityType != EntityType.Subject ? null : document.SubjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", document.VariableId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FileName", 80, document.FileName));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", updatingUserId));

            // DocumentId and LastUpdateDate are output parameters, with DocumentId starting at 0.
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));
            context.IntializeCommand(command);

            return command;
        }
        #endregion GetAddDocumentCommand
        
        #region GetLoadDocumentCommand
        /// <summary>
        /// Offset starts at 0, and the Data value is set per chunk by LoadDocumentContents.
        /// </summary>
        private static SqlCommand GetLoadDocumentCommand(SqlContext context, int documentId)
        {
            SqlCommand command;

            command = SqlUtil.CreateSqlCommand("dbo.DocumentLoadContents");
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId));
            command.Parameters.Add(SqlUtil.CreateIntParam("Offset", 0));
            command.Parameters.Add(SqlUtil.CreateVarBinaryParam("Data", BufferLength));

            context.IntializeCommand(command);

            return command;
        }
        #endregion
        #endregion Private Static Methods
    }
}
