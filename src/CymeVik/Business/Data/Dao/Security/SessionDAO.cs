/*
 * Persists user sessions through named database commands. It creates, reads, lists, updates,
 * extends and deletes sessions, and also purges old ones. Every public method accepts a caller's
 * SqlContext and wraps it or passes it on, so one context can be threaded through several calls.
 * The purge and the reads send the configured orphaned-session timeout in minutes, which leaves
 * the command to decide which sessions count as orphaned. Rows become Session objects through one
 * shared mapper, and the insert and update copy values produced by the database back onto the
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Common.Core;
using CymeVik.Business.Sessions;
using CymeVik.Data.Core;
using CymeVik.Business.Config;

namespace CymeVik.Business.Data.Dao.Security
{
	public class SessionDAO
	{
        /// <summary>
        /// Sends the same orphaned-session timeout setting as Get and GetList. A failure while
        /// running the command is only logged. Update and UpdateExpiration instead hand failures to
        /// HandleException.
        /// </summary>
        public static void Clean(SqlContext context)
        {
            int orphanedSessionTimeout = ApplicationContext.CymeVikSettings.OrphanedSessionTimeoutMinutes;
            var command = SqlUtil.CreateSqlCommand("dbo.SessionClean");
            command.Parameters.Add(SqlUtil.CreateIntParam("OrphanedSessionTimeoutMinutes", orphanedSessionTimeout));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Loggers.Error.Error(ex, "Exception while cleaning Sessions");
                }
            }
        }

        /// <summary>
        /// Runs through SqlContext.Execute with the caller's context. Exceptions are not caught
        /// here.
        /// </summary>
        public static void Delete(int sessionId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", sessionId));

            SqlContext.Execute(context, sqlContext =>
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Returns null when the command yields no row, and only the first row is mapped. The
        /// timeout is sent along with the id, so whether an old session comes back is decided by
        /// the command, not by this code.
        /// </summary>
        public static Session Get(int sessionId, SqlContext context)
        {
            int orphanedSessionTimeout = ApplicationContext.CymeVikSettings.OrphanedSessionTimeoutMinutes;
            var command = SqlUtil.CreateSqlCommand("dbo.SessionSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", sessionId));
            command.Parameters.Add(SqlUtil.CreateIntParam("OrphanedSessionTimeoutMinutes", orphanedSessionTimeout));
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return CreateSessionFromReader(reader);
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// The context defaults to null and is handed to new SqlContext as is. When no rows come
        /// back, the result is an empty list, not null. includeExpired is sent as a bit, so the
        /// filtering happens on the database side.
        /// </summary>
        public static List<Session> GetList(bool includeExpired = false, SqlContext context = null)
        {
            int orphanedSessionTimeout = ApplicationContext.CymeVikSettings.OrphanedSessionTimeoutMinutes;
            var command = SqlUtil.CreateSqlCommand("dbo.SessionListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("OrphanedSessionTimeoutMinutes", orphanedSessionTimeout));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeExpired", includeExpired));

            var result = new List<Session>();
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var record = CreateSessionFromReader(reader);

                        // PortalName and Username are filled only here. Sessions returned by Get
                        // leave them unset as far as this class is concerned.
                        record.PortalName = SqlUtil.ReadStringValue(reader, "PortalName", true);
                        record.Username = SqlUtil.ReadStringValue(reader, "Username", true);

                        result.Add(record);
                    }

                    return result;
                }
            }
        }

        public static void Insert(Session entity, SqlContext sqlContext)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionInsert");
            // SessionId is created with true as a third argument and read back afterwards, so any
            // id already on the entity is replaced.
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", entity.SessionId, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", entity.CustomerId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", entity.SubjectId));
            // StartTime, ExpirationDate and LastUpdateDate ignore the entity's values. They are
            // sent as SqlDateTime.MinValue, which lies inside the SQL datetime range, unlike
            // DateTime.MinValue. Each is replaced by the value the command returns.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("StartTime", SqlDateTime.MinValue.Value, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("TimeoutMinutes", entity.TimeoutMinutes));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ExpirationDate", SqlDateTime.MinValue.Value, true));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpAddress", 45, entity.IpAddress));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("AuthorizedProjectId", entity.AuthorizedProjectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", entity.PortalId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", SqlDateTime.MinValue.Value, true));

            SqlContext.Execute(sqlContext, context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();

                // These assignments run only after ExecuteNonQuery returns. If the insert fails,
                // SessionId and the three dates on the entity stay unchanged.
                entity.SessionId = SqlUtil.GetIntFromOutputParameter(command, "SessionId");
                entity.StartTime = SqlUtil.GetDateTimeFromOutputParameter(command, "StartTime");
                entity.ExpirationDate = SqlUtil.GetDateTimeFromOutputParameter(command, "ExpirationDate");
                entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
            });
        }

        /// <summary>
        /// Only the id, the customer and LastUpdateDate are sent. LastUpdateDate goes out with the
        /// entity's value and is overwritten with the value the command returns.
        /// </summary>
        public static void Update(Session entity, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", entity.SessionId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", entity.CustomerId));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                    entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
                }
                catch (Exception ex)
                {
                    // Failures go to the wrapping context's HandleException instead of being
                    // logged here. Because the throw happens before the assignment above,
                    // LastUpdateDate keeps its old value.
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// remainingSeconds is passed through unchanged, and the new expiration is worked out by
        /// the command. No Session object is touched, so an in-memory session keeps its old
        /// ExpirationDate until it is read again.
        /// </summary>
        public static void UpdateExpiration(int sessionId, int remainingSeconds, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionExpirationUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", sessionId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RemainingSeconds", remainingSeconds));

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Reads the columns shared by Get and GetList, in the Session constructor's parameter
        /// order. SubjectId, AuthorizedProjectId and PortalId use ReadNullableIntValue, which
        /// matches their nullable parameters in Insert.
        /// </summary>
        private static Session CreateSessionFromReader(SqlDataReader reader)
        {
            return new Session(
                SqlUtil.ReadIntValue(reader, "SessionId"),
                SqlUtil.ReadIntValue(reader, "UserId"),
                SqlUtil.ReadIntValue(reader, "CustomerId"),
                SqlUtil.ReadNullableIntValue(reader, "SubjectId"),
                SqlUtil.ReadDateTimeValue(reader, "StartTime"),
                SqlUtil.ReadIntValue(reader, "TimeoutMinutes"),
                SqlUtil.ReadDateTimeValue(reader, "ExpirationDate"),
                SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate"),
                SqlUtil.ReadStringValue(reader, "IpAddress", true),
                SqlUtil.ReadNullableIntValue(reader, "AuthorizedProjectId"),
                SqlUtil.ReadNullableIntValue(reader, "PortalId"));
        }
    }
}
