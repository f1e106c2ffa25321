/*
 * Reads and writes batch run records and their per-notification error rows through stored
 * procedures. The two list readers each take a connection from the shared factory, stream the rows
 * into entity objects and close the connection in a finally block. LogNotificationsRan writes one
 * batch log row and then its error rows inside a single transaction. The batch insert must run
 * first, because its output parameter supplies the key that each error row is stamped with. The
 * two private builders only prepare the parameters and bind the connection and transaction; the
 * caller executes the commands.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Batch;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao.Batch
{
    public static class BatchLogDAO
    {
        /// <summary>
        /// Returns the logs of one type. fromDate and toDate may be null and go through the
        /// nullable date helper, so the stored procedure decides how a missing bound filters.
        /// </summary>
        public static IList<BatchLog> GetBatchLogList(BatchLogType type, DateTime? fromDate, DateTime? toDate)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.BatchLogListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("BatchLogTypeId", (int) type, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("FromDate", fromDate, false));
            cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ToDate", toDate, false));

            List<BatchLog> batchLogs = new List<BatchLog>();

            SqlConnection cn = SqlConnectionFactory.Instance.Connection;

            cmd.Connection = cn;
            // The connection is opened before the try, so the finally block only runs once Open
            // has succeeded.
            cn.Open();

            try
            {
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        BatchLog batchLog = new BatchLog(
                            SqlUtil.ReadIntValue(dataReader, "BatchLogId"),
                            SqlUtil.ReadIntValue(dataReader, "BatchLogTypeId"),
                            SqlUtil.ReadDateTimeValue(dataReader, "StartTime"),
                            SqlUtil.ReadDateTimeValue(dataReader, "EndTime"),
                            SqlUtil.ReadIntValue(dataReader, "RecordsProcessed"),
                            SqlUtil.ReadIntValue(dataReader, "Failures"));
                        batchLogs.Add(batchLog);
                    }
                    // Returning inside the using disposes the reader, and then the finally block
                    // closes the connection before the caller gets the list; no rows gives an
                    // empty list, not null.
                    return batchLogs;
                }
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Loads the error rows stored for one batch log; only ErrorMessage and StackTrace are read
        /// with the extra true flag on the string reader.
        /// </summary>
        public static IList<NotificationError> GetNotificationErrors(int batchLogId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.NotificationErrorListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("BatchLogId", batchLogId, false));

            List<NotificationError> errors = new List<NotificationError>();

            SqlConnection cn = SqlConnectionFactory.Instance.Connection;

            cmd.Connection = cn;
            cn.Open();

            try
            {
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        NotificationError error = new NotificationError(
                            SqlUtil.ReadIntValue(dataReader, "BatchLogId"),
                            SqlUtil.ReadIntValue(dataReader, "ActionIndex"),
                            SqlUtil.ReadIntValue(dataReader, "UserId"),
                            SqlUtil.ReadIntValue(dataReader, "IntervalId"),
                            SqlUtil.ReadIntValue(dataReader, "NotificationTypeId"),
                            SqlUtil.ReadStringValue(dataReader, "ErrorMessage", true),
                            SqlUtil.ReadStringValue(dataReader, "StackTrace", true));
                        errors.Add(error);
                    }
                    return errors;
                }
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Persists a finished batch run and its errors atomically. After the insert, the caller's
        /// log and each error object have BatchLogId overwritten with the new key. Any failure
        /// rolls the transaction back and is rethrown as a plain Exception, with the original
        /// failure kept as the inner exception.
        /// </summary>
        public static void LogNotificationsRan(BatchLog log, IList<NotificationError> errors)
        {
            // Declared outside the try so the catch can reach it; it is still null if the failure
            // came from BeginTransaction itself.
            SqlTransaction transaction = null;

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();

            try
            {
                transaction = connection.BeginTransaction();

                SqlCommand insertBatchLogCommand = CreateBatchLogInsertCommand(connection, transaction, log);
                // The error command is built once and reused; each loop pass only overwrites its
                // parameter values before executing.
                SqlCommand errorInsertCommand = CreateNotificationErrorInsertCommand(connection, transaction);

                insertBatchLogCommand.ExecuteNonQuery();
                // Update the Batch Log
                int batchLogId = SqlUtil.GetIntFromOutputParameter(insertBatchLogCommand, "BatchLogId");
                log.BatchLogId = batchLogId;

                // Add all the errors
                foreach (NotificationError notificationError in errors)
                {
                    notificationError.BatchLogId = batchLogId;
                    // Set Parameters
                    errorInsertCommand.Parameters["@BatchLogId"].Value = notificationError.BatchLogId;
                    errorInsertCommand.Parameters["@ActionIndex"].Value = notificationError.ActionIndex;
                    errorInsertCommand.Parameters["@UserId"].Value = notificationError.UserId;
                    errorInsertCommand.Parameters["@IntervalId"].Value = notificationError.IntervalId;
                    errorInsertCommand.Parameters["@NotificationTypeId"].Value = notificationError.NotificationTypeId;
                    errorInsertCommand.Parameters["@ErrorMessage"].Value = notificationError.ErrorMessage;
                    // A SqlParameter whose Value is null is treated by ADO.NET as not supplied, so
                    // a missing stack trace must be sent as DBNull.Value to store a NULL.
                    if (notificationError.StackTrace == null)
                    {
                        errorInsertCommand.Parameters["@StackTrace"].Value = DBNull.Value;
                    }
                    else
                    {
                        errorInsertCommand.Parameters["@StackTrace"].Value = notificationError.StackTrace;
                    }

                    // With an empty errors list the loop does nothing, and only the batch log row
                    // is committed.
                    errorInsertCommand.ExecuteNonQuery();
                }
                SqlUtil.CommitTransaction(transaction);
            }
            catch (Exception e)
            {
                SqlUtil.RollbackTransaction(transaction);
                throw new Exception("Encountered an error trying to Log that Notifications Ran", e);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Builds the insert command without executing it. BatchLogId is the parameter read back as
        /// output after execution, so whatever value the entity holds going in is replaced.
        /// </summary>
        private static SqlCommand CreateBatchLogInsertCommand(SqlConnection connection, SqlTransaction transaction,
                                                              BatchLog entity)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.BatchLogInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("BatchLogId", entity.BatchLogId, true));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("BatchLogTypeId", entity.BatchLogTypeId, false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("StartTime", entity.StartTime, false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("EndTime", entity.EndTime, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("RecordsProcessed", entity.RecordsProcessed, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("Failures", entity.Failures, false));
            cmd.Connection = connection;
            cmd.Transaction = transaction;

            return cmd;
        }

        /// <summary>
        /// Parameters are created without values. The loop in LogNotificationsRan looks them up as
        /// "@" plus these names, so renaming one here means renaming its lookup too.
        /// </summary>
        private static SqlCommand CreateNotificationErrorInsertCommand(SqlConnection connection,
                                                                       SqlTransaction transaction)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.NotificationErrorInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("BatchLogId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ActionIndex", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("NotificationTypeId", false));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ErrorMessage"));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("StackTrace"));
            cmd.Connection = connection;
            cmd.Transaction = transaction;

            return cmd;
        }
    }
}
