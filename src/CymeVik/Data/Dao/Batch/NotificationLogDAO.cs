/*
 * Loads pending notification requests and logs each sent notification against an email id.
 * SelectNotificationRequest reads rows from a stored procedure over the shared factory connection,
 * builds one NotificationRequest per row and closes the connection in a finally block.
 * LogNotification writes one log row for a request inside a SqlContext built from an optional
 * transaction the caller may pass, and routes any failure to the context's HandleException.
 */
namespace CymeVik.Data.Dao.Batch
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using Business.Batch;
    using Core;

    public static class NotificationLogDAO
    {
        /// <summary>
        /// Copies the identifying fields of the request plus emailId into the insert; with the
        /// default null transaction the context is created without one.
        /// </summary>
        public static void LogNotification(NotificationRequest notification, Int32 emailId, SqlTransaction transaction = null)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.NotificationLogInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", notification.UserId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", notification.SubjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", notification.ProjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", notification.IntervalId));
            cmd.Parameters.Add(SqlUtil.CreateBigIntParam("SecondsFromBaseline", notification.SecondsFromBaseline));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("NotificationTypeId", notification.NotificationTypeId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("EmailId", emailId));
            // The timestamp is the local clock time of this process (DateTime.Now), not UTC.
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("CreateDate", DateTime.Now, true));

            // The using block disposes the context even if HandleException throws.
            using (SqlContext context = new SqlContext(transaction))
            {
                context.InitializeCommand(cmd);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Every exception type is caught here, not only SqlException, and the context
                    // decides what happens next.
                    context.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Returns an empty list, not null, when the procedure yields no rows.
        /// </summary>
        public static IList<NotificationRequest> SelectNotificationRequest()
        {
            IList<NotificationRequest> notificationRequests = new List<NotificationRequest>();
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectNotificationRequestSelect");
            // 900 seconds is 15 minutes, in place of the 30-second SqlCommand default.
            cmd.CommandTimeout = 900;
            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;
            conn.Open();
            try
            {
                using (SqlDataReader sdr = cmd.ExecuteReader())
                {
                    while (sdr.Read())
                    {
                        // The arguments are read by column name and must follow the constructor's
                        // parameter order; PortalId is the only column read as nullable.
                        NotificationRequest notificationRequest = new NotificationRequest(
                            SqlUtil.ReadIntValue(sdr, "UserId"),
                            SqlUtil.ReadStringValue(sdr, "Username", false),
                            SqlUtil.ReadStringValue(sdr, "EmailAddress", false),
                            SqlUtil.ReadIntValue(sdr, "ProjectId"),
                            SqlUtil.ReadStringValue(sdr, "ProjectName", false),
                            SqlUtil.ReadIntValue(sdr, "IntervalId"),
                            SqlUtil.ReadStringValue(sdr, "IntervalName", false),
                            SqlUtil.ReadDateTimeValue(sdr, "DueDate"),
                            SqlUtil.ReadLongValue(sdr, "SecondsFromBaseline"),
                            SqlUtil.ReadIntValue(sdr, "SubjectId"),
                            SqlUtil.ReadStringValue(sdr, "ReferenceId", false),
                            SqlUtil.ReadStringValue(sdr, "FirstName", false),
                            SqlUtil.ReadStringValue(sdr, "LastName", false),
                            SqlUtil.ReadNullableIntValue(sdr, "PortalId"),
                            SqlUtil.ReadIntValue(sdr, "NotificationTypeId"));
                        notificationRequests.Add(notificationRequest);
                    }
                }
            }
            finally
            {
                conn.Close();
            }
            return notificationRequests;
        }
    }
}
