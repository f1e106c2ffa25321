/*
 * Moves stored documents between SQL Server and streams in fixed-size chunks. Reading opens its
 * own connection, runs dbo.DocumentSelect and copies the Contents column into a temporary file
 * stream, which it returns inside a BinaryDocumentInfo. Saving needs a SqlContext with a
 * transaction and acts on the document's delete, insert or update flag. Inserts and updates first
 * write the metadata through a stored procedure, then upload the stream's bytes through repeated
 * calls to dbo.DocumentLoadContents with a growing offset.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using CymeVik.Business.Config;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Value;

namespace CymeVik.Data.Dao
{
    public static class DocumentDAO
    {
        /// <summary>
        /// Opens a connection from the factory for this one read and closes it in finally, even if
        /// reading throws; returns null when no row matches documentId.
        /// </summary>
        public static BinaryDocumentInfo GetDocument(int documentId)
        {
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                return GetDocument(connection, documentId);
            }
            finally
            {
                connection.Close();
            }
        }

        private static BinaryDocumentInfo GetDocument(SqlConnection connection, int documentId)
        {
            SqlCommand command = GetSelectCommand(connection, documentId);

            // The buffer is reused for every chunk, and offset counts the bytes of Contents
            // already copied.
            byte[] buffer = new byte[BufferLength];
            long offset = 0;

            // The stream is not disposed here; on success it is handed to the caller, positioned
            // just after the last byte written.
            FileStream stream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            BinaryWriter writer = new BinaryWriter(stream);

            // Sequential access streams Contents rather than loading the whole row, so columns
            // must be read in ordinal order; FileName is read before the content chunks.
            using (SqlDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                int pathIndex = reader.GetOrdinal("FileName");
                int contentIndex = reader.GetOrdinal("Contents");

                if (reader.Read())
                {
                    string fileName = reader.GetString(pathIndex);

                    // A full chunk means more may follow, and a shorter read marks the end. For
                    // 20000 bytes the reads return 8040, 8040, then 3920 at offset 16080. For
                    // exactly 16080 bytes the third read returns 0, and the final write adds
                    // nothing.
                    long length = reader.GetBytes(contentIndex, offset, buffer, 0, BufferLength);
                    while (length == BufferLength)
                    {
                        writer.Write(buffer);
                        writer.Flush();

                        offset += BufferLength;
                        length = reader.GetBytes(contentIndex, offset, buffer, 0, BufferLength);
                    }
                    // The length here never exceeds BufferLength, so the cast to int fits.
                    writer.Write(buffer, 0, (int)length);
                    writer.Flush();

                    return new BinaryDocumentInfo { DocumentId = documentId, FileName = fileName, Stream = stream };
                }
            }

            return null;
        }

        /// <summary>
        /// The delete flag is checked first, then insert, then update; a document with none of them
        /// set is left untouched.
        /// </summary>
        public static void SaveDocument(SqlContext context, BinaryDocumentInfo document)
        {
            if (context.Transaction == null)
            {
                throw new Exception("Must call SaveDocument within a transaction");
            }

            if (document.IsDelete)
            {
                Delete(context, document.DocumentId);
            }
            else if (document.IsInsert)
            {
                AddDocument(context, document);
            }
            else if (document.IsUpdate)
            {
                UpdateDocument(context, document);
            }
        }

        /// <summary>
        /// The row is inserted first so the new DocumentId exists before the content upload, which
        /// addresses the row by that id.
        /// </summary>
        private static void AddDocument(SqlContext context, BinaryDocumentInfo documentInfo)
        {
            InsertDataExceptForDocument(context, documentInfo);
            LoadDocumentContents(context, documentInfo);
        }

        private static void Delete(SqlContext context, int documentId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentDelete", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId, false));

            context.InitializeCommand(command);
            command.ExecuteNonQuery();
        }

        private static void UpdateDocument(SqlContext context, BinaryDocumentInfo documentInfo)
        {
            UpdateFileNameAndMimeType(context, documentInfo);
            LoadDocumentContents(context, documentInfo);
        }

        /// <summary>
        /// The DocumentId output parameter is read back into documentInfo. A SqlException is passed
        /// to SqlUtil.HandleSqlException instead of propagating directly.
        /// </summary>
        private static void InsertDataExceptForDocument(SqlContext context, BinaryDocumentInfo documentInfo)
        {
            SqlCommand command = GetAddDocumentCommand(context, documentInfo);

            try
            {
                command.ExecuteNonQuery();
                documentInfo.DocumentId = SqlUtil.GetIntFromOutputParameter(command, "DocumentId");
            }
            catch (SqlException e)
            {
                SqlUtil.HandleSqlException(e);
            }
        }

        /// <summary>
        /// Sends the stream in BufferLength chunks, one procedure call per chunk, with Offset equal
        /// to the chunk index times 8040. For 20000 bytes the calls go at offsets 0, 8040 and 16080
        /// with 8040, 8040 and 3920 bytes. An empty stream sends nothing.
        /// </summary>
        private static void LoadDocumentContents(SqlContext context, BinaryDocumentInfo documentInfo)
        {
            SqlCommand command = GetLoadDocumentCommand(context, documentInfo.DocumentId);
            SqlParameter dataParam = command.Parameters["@Data"];
            SqlParameter offsetParam = command.Parameters["@Offset"];

            int offset = 0;
            Stream stream = documentInfo.Stream;
            // Rewinding is needed because a stream returned by GetDocument, or one the caller has
            // just written, sits at its end.
            stream.Position = 0;

            // Disposing the BinaryReader also closes the document's stream, so Stream is cleared
            // afterwards and cannot be read again.
            using (BinaryReader reader = new BinaryReader(stream))
            {
                byte[] buffer = reader.ReadBytes(BufferLength);

                while (buffer.Length != 0)
                {
                    dataParam.Value = buffer;
                    command.ExecuteNonQuery();

                    offset += BufferLength;
                    offsetParam.Value = offset;

                    buffer = reader.ReadBytes(BufferLength);
                    
                }
            }
            documentInfo.Stream = null;
        }

        /// <summary>
        /// DocumentId is passed as an output parameter and reassigned from its returned value.
        /// </summary>
        private static void UpdateFileNameAndMimeType(SqlContext context, BinaryDocumentInfo info)
        {
            SqlCommand command = GetUpdateCommand(context, info);
            
            command.ExecuteNonQuery();
            info.DocumentId = SqlUtil.GetIntFromOutputParameter(command, "DocumentId");
        }

        /// <summary>
        /// Only the key columns that match EntityType get a value and the rest are sent as null.
        /// ProjectSubject fills both its project and subject columns, and VariableId is always
        /// sent. FileName is limited to 80 characters.
        /// </summary>
        private static SqlCommand GetAddDocumentCommand(SqlContext context, BinaryDocumentInfo info)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentInsert", null, null);

            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", 0, true));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("FileDefinitionId", 
                info.EntityType == EntityType.File ? info.FileDefinitionId : (Nullable<Int32>)null,
                false));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("EncounterId", 
                info.EntityType == EntityType.Encounter ? info.EncounterId : (Nullable<Int32>)null,
                false));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("ProjectProjectId", 
                info.EntityType == EntityType.Project ? info.ProjectId : (Nullable<Int32>)null,
                false));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("ProjectSubjectProjectId", 
                info.EntityType == EntityType.ProjectSubject ? info.ProjectId : (Nullable<Int32>)null,
                false));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("ProjectSubjectSubjectId", 
                info.EntityType == EntityType.ProjectSubject ? info.SubjectId : (Nullable<Int32>)null,
                false));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("SubjectSubjectId", 
                info.EntityType == EntityType.Subject ? info.SubjectId : (Nullable<Int32>)null,
                false));

            command.Parameters.Add(
                SqlUtil.CreateNullableIntParam("VariableId", info.VariableId, false));

            command.Parameters.Add(SqlUtil.CreateVarcharParam("FileName", 80, info.FileName, false));

            context.InitializeCommand(command);

            return command;
        }

        private static SqlCommand GetLoadDocumentCommand(SqlContext context, int documentId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentLoadContents", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("Offset", 0, false));
            // The Data parameter is sized to one chunk, matching what LoadDocumentContents puts in
            // each call.
            command.Parameters.Add(SqlUtil.CreateVarBinaryParam("Data", BufferLength));

            context.InitializeCommand(command);

            return command;
        }

        /// <summary>
        /// Uses the bare connection without a SqlContext, so the select runs outside any
        /// transaction.
        /// </summary>
        private static SqlCommand GetSelectCommand(SqlConnection connection, int documentId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentSelect", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", documentId, false));

            command.Connection = connection;

            return command;
        }

        private static SqlCommand GetUpdateCommand(SqlContext context, BinaryDocumentInfo info)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentUpdate", null, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", info.DocumentId, true));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FileName", 80, info.FileName, false));

            context.InitializeCommand(command);

            return command;
        }

        /// <summary>
        /// One chunk size is shared by the read loop, the upload loop and the Data parameter, so
        /// changing it changes all three.
        /// </summary>
        private const int BufferLength = 8040;
    }
}
