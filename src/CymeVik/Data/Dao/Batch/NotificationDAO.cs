/*
 * Reads pending notification requests and records the outcome of each send attempt through stored
 * procedures. Each call takes its own connection from the shared factory and closes it in a
 * finally block. SelectNotificationRequest returns one request object per row, and
 * NotificationLogInsert writes one log row per attempt for a user, project, interval and
 * notification type.
 */
using System.Collections;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using CymeVik.Business.Batch;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao.Batch
{
    [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", 
        MessageId = "cmd", Justification = "Because cmd is such a standard variable name.")]
    public static class NotificationDAO
    {
        /// <summary>
        /// Returns an untyped ArrayList of NotificationRequest objects, empty when no rows come
        /// back. PortalId is the only column read as nullable. The command uses the configured long
        /// query timeout instead of the default.
        /// </summary>
        public static IList SelectNotificationRequest()
        {
            IList result = new ArrayList();

            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectNotificationRequestSelect");
            cmd.CommandTimeout = ApplicationContext.CymeVikDbSettings.LongQueryTimeoutSeconds;

            SqlConnection cn = SqlConnectionFactory.Instance.Connection;

            cmd.Connection = cn;
            // Open happens before the try, so the finally block only closes a connection that
            // actually opened.
            cn.Open();

            try
            {
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        NotificationRequest r = new NotificationRequest(
                            SqlUtil.ReadIntValue(dataReader, "UserId"),
                            SqlUtil.ReadStringValue(dataReader, "Username"),
                            SqlUtil.ReadStringValue(dataReader, "EmailAddress"),
                            SqlUtil.ReadIntValue(dataReader, "ProjectId"),
                            SqlUtil.ReadStringValue(dataReader, "ProjectName"),
                            SqlUtil.ReadIntValue(dataReader, "IntervalId"),
                            SqlUtil.ReadStringValue(dataReader, "IntervalName"),
                            SqlUtil.ReadDateTimeValue(dataReader, "DueDate"),
                            SqlUtil.ReadLongValue(dataReader, "SecondsFromBaseline"),
                            SqlUtil.ReadIntValue(dataReader, "SubjectId"),
                            SqlUtil.ReadStringValue(dataReader, "ReferenceId"),
                            SqlUtil.ReadStringValue(dataReader, "FirstName"),
                            SqlUtil.ReadStringValue(dataReader, "LastName"),
                            SqlUtil.ReadNullableIntValue(dataReader, "PortalId"),
                            SqlUtil.ReadIntValue(dataReader, "NotificationTypeId"));

                        result.Add(r);
                    }
                }
            }
            finally
            {
                cn.Close();
            }

            // The return sits after the finally block, so the connection is already closed when
            // the list is handed back.
            return result;
        }

        /// <summary>
        /// Records a single notification attempt. The bool outcome is sent through the tiny int
        /// helper, and SecondsFromBaseline uses a bigint parameter to match its long type.
        /// </summary>
        public static void NotificationLogInsert(int userId, int projectId, int intervalId, long secondsFromBaseline,
                                                 int notificationTypeId, bool wasSuccessful)
        {
            SqlConnection cn = SqlConnectionFactory.Instance.Connection;
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.NotificationLogInsert");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            cmd.Parameters.Add(SqlUtil.CreateBigIntParam("SecondsFromBaseline", secondsFromBaseline, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("NotificationTypeId", notificationTypeId, false));
            cmd.Parameters.Add(SqlUtil.CreateTinyIntParam("WasSuccessful", wasSuccessful, false));

            cmd.Connection = cn;

            try
            {
                // Here Open sits inside the try, so a failed open is also routed to the
                // SqlException handler and still reaches the Close in finally.
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlException e)
            {
                // Whether the error is rethrown is decided by HandleSqlException; exceptions of
                // any other type propagate after the finally block runs.
                SqlUtil.HandleSqlException(e);
            }
            finally
            {
                cn.Close();
            }
        }

    }
}
