/*
 * Stores and reads login attempt records through the Security database. Writes go through stored
 * procedures: an insert runs inside its own transaction, and a cleanup call runs on a
 * caller-supplied SqlContext. Reads go through a compiled LINQ to SQL query on a read-only data
 * context. The context factories either open their own connection or share the connection and
 * transaction of a caller's SqlContext.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public static class LoginLogDAO
    {
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Positive depths are reset to 0, so all of them share one cache entry; a negative
            // depth is passed through unchanged.
            if (childDepth > 0) childDepth = 0; //child depth not used

            var options = LoadOptionsCache.Get(typeof(LoginLogDAO).Name, childDepth);
            // A cached instance is reused so the load options are built only once per key.
            if (options != null) return options;
            options = new DataLoadOptions();
            //None
            options = LoadOptionsCache.Add(typeof(LoginLogDAO).Name, childDepth, options);
            return options;
        }

        private static SecurityDataContext GetDataContextForUpdate()
        {
            return new SecurityDataContext
            {
                DeferredLoadingEnabled = false
            };
        }
        private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            // Without a SqlContext the data context opens its own connection and is not part of
            // any outer transaction.
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }

            // Sharing the caller's connection and transaction makes writes through this context
            // commit or roll back together with the caller's other work.
            return new SecurityDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false
            };
        }
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext
            {
                ObjectTrackingEnabled = false
            };
        }
        /// <summary>
        /// Object tracking is off, so entities from this context are read-only snapshots.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }

            return new SecurityDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false
            };
        }

        private static SqlCommand CreateInsertCommand(LoginLog entity)
        {
            // Column sizes here (80 and 45 characters) have to match the stored procedure's
            // parameter declarations.
            var cmd = SqlUtil.CreateSqlCommand("dbo.LoginLogInsert");
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("UserId", entity.UserId));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, entity.Username));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("Successful", entity.Successful));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ReasonId", entity.ReasonId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("LoginFailed", entity.LoginFailed));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", entity.SubjectId));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80, entity.ReferenceId));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("IpAddress", 45, entity.IpAddress));

            return cmd;
        }


        public static void CleanLoginLog(int daysToKeep, SqlContext context)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.LoginLogClean");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DaysToKeep", daysToKeep));

            // The command runs on a SqlContext built from the caller's context rather than on a
            // connection of its own.
            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Loggers.Error.Error(ex, "Exception while cleaning LoginLog");
                }
            }
        }


        public static List<LoginLog> GetList(int userId, DateTime? fromDate)
        {
            // With no start date, SqlDateTime.MinValue is used as the earliest value SQL datetime
            // accepts, which in effect disables the date filter. DateTime.MinValue would fall
            // outside that range.
            var date = fromDate ?? SqlDateTime.MinValue.Value;
            using (var db = GetDataContextForSelect())
            {
                // ToList runs the query before the context is disposed at the end of the using
                // block.
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetLoginLogQuery, userId, date).ToList();
            }
        }

        public static void RecordLogin(int? userId, string userName, string ipAddress, bool successful, LoginResultReason reason, bool loginFailed, int? subjectId, string referenceId)
        {
            var loginLog = new LoginLog
            {
                UserId = userId,
                Username = userName,
                IpAddress = ipAddress,
                Successful = successful,
                ReasonId = (int) reason,
                LoginFailed = loginFailed,
                SubjectId = subjectId,
                ReferenceId = referenceId
            };

            var command = CreateInsertCommand(loginLog);

            // The insert runs in its own transaction, and any exception from it propagates to the
            // caller.
            SqlContext.ExecuteTransaction(context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        private static class LinqQuery
        {
            /// <summary>
            /// Returns two sets of rows. The first holds logs whose UserId is the given user. The
            /// second holds logs for that user's SubjectId that were written under a different
            /// UserId. For example, user 7 with SubjectId 3 gets every row with UserId 7, plus rows
            /// with SubjectId 3 and a UserId other than 7. Both sets are filtered by the same start
            /// date.
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, int, DateTime, IQueryable<LoginLog>>> GetLoginLogQuery =
                (db, userId, fromDate) => db.LoginLog
                    .Where(log => log.UserId == userId && log.ActionDate >= fromDate)
                    .Concat(from subjectUser in db.User
                            join log in db.LoginLog on subjectUser.SubjectId equals log.SubjectId
                            where subjectUser.UserId == userId &&
                                  subjectUser.SubjectId != null &&
                                  log.UserId != subjectUser.UserId &&
                                  log.ActionDate >= fromDate
                            select log);
        }
    }
}
