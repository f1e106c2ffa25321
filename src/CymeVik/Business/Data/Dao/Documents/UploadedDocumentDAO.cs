/*
 * Calls stored procedures that insert, verify and optionally delete uploaded-document records
 * keyed by a document GUID and user id, and clean records by an orphan timeout in minutes. Each
 * method builds its own command and adds parameters. It then wraps the caller's SqlContext in a
 * new SqlContext for that call only, lets the wrapper initialize the command, and executes it. No
 * state is shared between calls.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Documents
{
    public static class UploadedDocumentDAO
    {
        #region Methods

        /// <summary>
        /// The timeout is passed through unchanged, so how zero or negative values behave is
        /// decided by the stored procedure.
        /// </summary>
        public static void Clean(int orphanedTimeoutMinutes, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UploadedDocumentClean");
            command.Parameters.Add(SqlUtil.CreateIntParam("OrphanedTimeoutMinutes", orphanedTimeoutMinutes, false));

            using (var sqlContext = new CymeVik.Data.Core.SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
        }

        public static bool VerifyAndDelete(Guid documentGlobalId, int userId, bool delete, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UploadedDocumentVerifyAndDelete");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("Delete", delete, false));
            // DocumentFound starts as false and is the only parameter created with a true last
            // argument. It is read back after execution.
            command.Parameters.Add(SqlUtil.CreateBitParam("DocumentFound", false, true));

            using (var sqlContext = new CymeVik.Data.Core.SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();

                // This read happens inside the using block, so the output value is taken before
                // the wrapping context is disposed.
                return SqlUtil.GetBoolFromOutputParameter(command, "DocumentFound");
            }
        }

        public static void Add(Guid documentGlobalId, int userId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UploadedDocumentInsert");
            command.Parameters.Add(SqlUtil.CreateGuidParam("DocumentGlobalId", documentGlobalId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

            using (var sqlContext = new CymeVik.Data.Core.SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
