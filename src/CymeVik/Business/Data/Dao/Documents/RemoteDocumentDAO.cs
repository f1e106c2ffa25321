/*
 * Keeps records that map a document global id to a file path on disk, with a lookup, an insert, a
 * delete and a cleanup pass. DocumentDAO calls Get to decide whether a document's contents come
 * from a file, and Insert after it has written one. Clean takes its candidates from
 * dbo.RemoteDocumentToCleanSelect and deletes each file. It removes a record only when the file
 * deletion reports success, so a file that could not be removed keeps its record for a later pass.
 */
namespace CymeVik.Business.Data.Dao.Documents
{
    using CymeVik.Business.Documents;
    using CymeVik.Common.Core;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Data.Core;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public static class RemoteDocumentDAO
    {
        /// <summary>
        /// Delete records and delete their corresponding files.
        /// </summary>
        /// <param name="context"></param>
        public static void Clean(SqlContext context)
        {
            // Any exception is logged and swallowed, which ends the pass early; the records
            // processed before it stay cleaned.
            try
            {
                using (var sqlContext = new SqlContext(context))
                {
                    // The whole candidate list is read and its reader closed before any Delete
                    // command runs on the same context.
                    var recordsToClean = GetRecordsToClean(sqlContext);
                    foreach (var record in recordsToClean)
                    {
                        // Item1 is the global id and Item2 is the file path.
                        if (FileUtils.DeleteFileIfExistsNoExceptions(record.Item2))
                        {
                            Delete(record.Item1, sqlContext);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Error.Error(ex, "Exception while cleaning RemoteDocuments");
            }
        }

        /// <summary>
        /// Maps only the first row and returns null when there is none; context may be null.
        /// </summary>
        public static RemoteDocument? Get(Guid documentGlobalId, SqlContext? context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.RemoteDocumentSelect");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));

            using var sqlContext = new SqlContext(context);
            sqlContext.InitializeCommand(command);
            using (var reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    // FilePath is marked non-null with !, so callers such as DocumentDAO open it
                    // directly.
                    return new RemoteDocument
                    {
                        DocumentGlobalId = SqlUtil.ReadGuidValue(reader, "DocumentGlobalId"),
                        DocumentTypeId = SqlUtil.ReadIntValue(reader, "DocumentTypeId"),
                        FilePath = SqlUtil.ReadStringValue(reader, "FilePath")!,
                        Bytes = SqlUtil.ReadLongValue(reader, "Bytes"),
                        CreateDate = SqlUtil.ReadDateTimeValue(reader, "CreateDate")
                    };
                }
                return null;
            }
        }

        /// <summary>
        /// CustomerId is not sent; FilePath is passed as varchar(500).
        /// </summary>
        public static void Insert(RemoteDocument entity, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.RemoteDocumentInsert");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", entity.DocumentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("DocumentTypeId", entity.DocumentTypeId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FilePath", 500, entity.FilePath, false));
            command.Parameters.Add(SqlUtil.CreateBigIntParam("Bytes", entity.Bytes, false));

            SqlContext.ExecuteTransaction(context, sqlContext =>
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
            );
        }

        /// <summary>
        /// Runs on the given context directly with no exception handling, so a failure goes to
        /// Clean's catch.
        /// </summary>
        internal static void Delete(Guid documentGlobalId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.RemoteDocumentDelete");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));
            context.InitializeCommand(command);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Get the global ids and paths for the files which have expired to intended keep time and which should be cleaned.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        internal static IList<(Guid globalId, string path)> GetRecordsToClean(SqlContext context)
        {
            // Results are fully buffered into a list so the reader is closed before the caller
            // runs other commands.
            var command = SqlUtil.CreateSqlCommand("dbo.RemoteDocumentToCleanSelect");
            var result = new List<(Guid globalId, string path)>();
            context.InitializeCommand(command);
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var globalId = SqlUtil.ReadGuidValue(reader, "DocumentGlobalId");
                    var path = SqlUtil.ReadStringValue(reader, "FilePath")!;
                    result.Add((globalId, path));
                }
            }
            return result;
        }
    }
}
