/*
 * Reads a user's login history through LINQ to SQL and builds the stored-procedure command that
 * records a login attempt. GetList turns an optional start date into a concrete bound, opens a
 * read-only SecurityDataContext and runs the LinqQuery expression through CompiledQueryExecutor.
 * The private factories give a caller either a read-only context or one without deferred loading
 * for writes, optionally bound to an existing SqlContext connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.NonBusiness;
using CymeVik.Business.Application.Security;
using CymeVik.Data.Core;


namespace CymeVik.Business.Data.Dao.Security
{
    public static class LoginLogDAO
    {
        #region public methods

        public static List<LoginLog> GetList(int userId, DateTime? fromDate)
        {
            DateTime xfromDate;
            // A missing start date becomes the smallest value a SQL Server datetime accepts, so
            // the date filter keeps every row instead of comparing against null.
            if (fromDate == null) { xfromDate = SqlDateTime.MinValue.Value; }
            else{ xfromDate = (DateTime) fromDate; }
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                // ToList runs the query while the context is still open; a lazy sequence returned
                // from here would be enumerated only after the using block had disposed the
                // context.
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetLoginLogQuery, userId, xfromDate).ToList();
            }
        }

        #endregion

        #region private methods

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Depths above zero are clamped to zero, so every positive depth shares one cache
            // entry; negative depths pass through unchanged.
            if (childDepth > 0)
            {
                childDepth = 0;
            }
            DataLoadOptions options = LoadOptionsCache.Get("LoginLogDAO", childDepth);
            if (options != null)
            {
                return options;
            }

            options = new DataLoadOptions();
            // The value returned by Add is kept rather than the local instance, so whatever the
            // cache hands back becomes the options used.
            options = LoadOptionsCache.Add("LoginLogDAO", childDepth, options);
            return options;
        }
        private static SecurityDataContext GetDataContextForUpdate()
        {
            SecurityDataContext db = new SecurityDataContext();

            //We will do our own change tracking
            db.DeferredLoadingEnabled = false;
            return db;
        }
        /// <summary>
        /// Reusing the SqlContext connection and transaction puts this context's statements in the
        /// caller's unit of work; a null context falls back to a standalone one.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            SecurityDataContext db = new SecurityDataContext(sqlContext.Connection);
            db.Transaction = sqlContext.Transaction;

            //We will do our own change tracking
            db.DeferredLoadingEnabled = false;
            return db;
        }
        /// <summary>
        /// With object tracking off, LINQ to SQL skips identity caching and change detection, and
        /// the context cannot submit changes.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            SecurityDataContext db = new SecurityDataContext();

            //READONLY Queries
            db.ObjectTrackingEnabled = false;
            return db;
        }
        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            SecurityDataContext db = new SecurityDataContext(sqlContext.Connection);
            db.Transaction = sqlContext.Transaction;

            //READONLY Queries
            db.ObjectTrackingEnabled = false;
            return db;
        }
        private static SqlCommand CreateInsertCommand(LoginLog entity)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.LoginLogInsert");
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("UserId", entity.UserId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Username", 80, entity.Username, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("Successful", entity.Successful, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", entity.SubjectId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 80, entity.ReferenceId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("IpAddress", 45, entity.IpAddress, false));

            return command;
        }
        #endregion

        #region LinqQuery class

        private static class LinqQuery
        {
            /// <summary>
            /// Kept as an expression tree so it can be compiled and translated to SQL; the second
            /// part adds logs linked through the user's SubjectId, and because Concat keeps
            /// duplicates, a row matching both parts comes back twice.
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, int, DateTime, IQueryable<LoginLog>>>
                GetLoginLogQuery =
                    (db, userId, fromDate) =>
                        db.LoginLog.Where(
                                log =>
                                    log.UserId == userId && log.ActionDate >= fromDate)
                            .Concat(
                                from u in db.User
                                join log in db.LoginLog on u.SubjectId equals log.SubjectId
                                where u.UserId == userId && log.ActionDate >= fromDate
                                select log);

        }

        #endregion
    }
}
