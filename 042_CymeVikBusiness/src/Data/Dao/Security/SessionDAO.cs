/*
 * Runs the session stored procedures (clean, delete, select, list, insert, update). Clean, Get and
 * GetList open their own SqlContext in a using block. Delete, Insert and Update instead hand a
 * lambda to SqlContext.Execute, which receives the context to bind the command to. Get and GetList
 * share CreateSessionFromReader for the base columns and each reads its own extra columns
 * afterwards.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public class SessionDAO
    {
        /// <summary>
        /// Clean sessions in the database.
        /// </summary>
        public static void Clean()
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionClean");
            using (var context = new SqlContext())
            {
                context.IntializeCommand(command);
                // Only Clean catches exceptions; a failure is logged through Loggers.Error and not
                // rethrown, so callers cannot tell whether the clean ran. None of the other
                // methods has a catch of its own.
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    Loggers.Error.Error("Exception while cleaning Sessions", ex);
                }
            }
        }

        public static void Delete(int sessionId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", sessionId, false));

            // The command is built outside the lambda, but it is bound and executed only inside
            // the callback, on the context that Execute supplies.
            SqlContext.Execute(context =>
                               {
                                   context.IntializeCommand(command);
                                   command.ExecuteNonQuery();
                               });
        }

        public static Session Get(int sessionId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", sessionId, false));

            using (var context = new SqlContext())
            {
                context.IntializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var session = CreateSessionFromReader(reader);
                        // RemainingSeconds is not part of the shared mapping, so Get reads it
                        // separately; PortalName and Username stay unset on sessions returned from
                        // here.
                        session.RemainingSeconds = SqlUtil.ReadIntValue(reader, "RemainingSeconds");
                        return session;
                    }

                    return null;
                }
            }
        }

        public static List<Session> GetList()
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionListSelect");
            var result = new List<Session>();

            using (var context = new SqlContext())
            {
                context.IntializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetList reads three columns beyond the shared mapping: PortalName,
                        // Username and RemainingSeconds.
                        Session session = CreateSessionFromReader(reader);
                        session.PortalName = SqlUtil.ReadStringValue(reader, "PortalName");
                        session.Username = SqlUtil.ReadStringValue(reader, "Username");
                        session.RemainingSeconds = SqlUtil.ReadIntValue(reader, "RemainingSeconds");
                        result.Add(session);
                    }

                    return result;
                }
            }
        }

        public static void Insert(Session entity)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionInsert");
            // SessionId is the only parameter created with true, and it is the one read back
            // through GetIntFromOutputParameter once the procedure has run.
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", entity.SessionId, true));
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", entity.CustomerId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpAddress", 45, entity.IpAddress, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RemainingSeconds", entity.RemainingSeconds, false));
            // PortalId may be null. No ProjectId is sent, although CreateSessionFromReader reads a
            // ProjectId column.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", entity.PortalId, false));

            SqlContext.Execute(context =>
                               {
                                   context.IntializeCommand(command);
                                   command.ExecuteNonQuery();
                                   // This read must follow ExecuteNonQuery, because the output
                                   // value exists only after execution; it overwrites whatever
                                   // SessionId the entity carried in.
                                   entity.SessionId = SqlUtil.GetIntFromOutputParameter(command, "SessionId");
                               });
        }

        public static void Update(Session entity)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SessionUpdate");
            // Only SessionId and RemainingSeconds are sent, so other changes made on the entity
            // are not written by this call.
            command.Parameters.Add(SqlUtil.CreateIntParam("SessionId", entity.SessionId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RemainingSeconds", entity.RemainingSeconds, false));

            SqlContext.Execute(context =>
                               {
                                   context.IntializeCommand(command);
                                   command.ExecuteNonQuery();
                               });
        }

        /// <summary>
        /// Builds a Session from the columns Get and GetList share, in constructor order
        /// CustomerId, UserId, SessionId, IpAddress, PortalId, ProjectId. PortalId and ProjectId
        /// are read as nullable and the other integers as plain ints.
        /// </summary>
        private static Session CreateSessionFromReader(SqlDataReader reader)
        {
            return new Session(
                SqlUtil.ReadIntValue(reader, "CustomerId"),
                SqlUtil.ReadIntValue(reader, "UserId"),
                SqlUtil.ReadIntValue(reader, "SessionId"),
                SqlUtil.ReadStringValue(reader, "IpAddress"),
                SqlUtil.ReadNullableIntValue(reader, "PortalId"),
                SqlUtil.ReadNullableIntValue(reader, "ProjectId")
            );
        }
    }
}
