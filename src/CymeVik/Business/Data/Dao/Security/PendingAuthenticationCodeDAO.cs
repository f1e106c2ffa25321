/*
 * Stores, removes and reads pending authentication codes, each identified by a user id. Add, Clean
 * and Delete build stored-procedure commands and run them through a SqlContext made from the
 * caller's context. Get reads through a LINQ data context instead, using a prepared expression.
 * When the caller passes a context, reads share its connection and transaction; with null they
 * open their own. Delete is wrapped by ExecuteTransaction and Clean by Execute, while Add creates
 * its own SqlContext and hands failures to HandleException.
 */
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Data.Core;
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Dao.Security
{
    public static class PendingAuthenticationCodeDAO
    {
        #region Create Operations

        // Inserts a new pending authentication code into the database
        public static void Add(PendingAuthenticationCode entity, SqlContext context)
        {
            // The command is created with no connection; InitializeCommand attaches it to the
            // context before it runs.
            var command = CreateInsertCommand(entity);

            using (var sqlContext = new SqlContext(context))
            {
                try
                {
                    // InitializeCommand has to run before ExecuteNonQuery so the command executes
                    // on the context's connection.
                    sqlContext.InitializeCommand(command);
                    command.ExecuteNonQuery();
                }
                catch (Exception exception)
                {
                    // The exception is passed to HandleException and not rethrown here, so whether
                    // the caller sees it depends on that method.
                    sqlContext.HandleException(exception);
                }
            }
        }
        #endregion

        #region Delete Operations

        // Cleans pending authentication code table by deleting expired codes
        public static void Clean(SqlContext context)
        {
            // The procedure takes no parameters, so it alone decides which rows count as expired.
            var command = SqlUtil.CreateSqlCommand("dbo.PendingAuthenticationCodeClean");
            SqlContext.Execute(context, sqlContext =>
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        // Deletes a pending authentication code
        public static void Delete(int userId, SqlContext context)
        {
            var command = CreateDeleteCommand(userId);
            // Unlike Clean, which uses Execute, the delete runs through ExecuteTransaction.
            SqlContext.ExecuteTransaction(context, sqlContext =>
            {
                sqlContext.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }
        #endregion

        #region Get Operations

        // Returns the entity with the specified primary key
        public static PendingAuthenticationCode Get(int userId, SqlContext context)
        {
            // With a null context a standalone read-only data context is created. Otherwise it
            // uses the caller's connection and transaction, so rows written earlier in that
            // transaction are visible.
            using (var dataContext = GetDataContextForSelect(context))
            {
                var query = LinqQuery.GetQuery;
                // SingleOrDefault gives null when no row has the user id and throws when more than
                // one does.
                return CompiledQueryExecutor.Execute(dataContext, query, userId);
            }
        }
        #endregion

        #region Helper Functions
        // Returns DataLoadOptions for the entity and the specified child depth.
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Positive depths are clamped to 0 while negative ones pass through: a depth of 2 is
            // looked up as 0, and -1 stays -1.
            if (childDepth > 0)
            {
                childDepth = 0;
            }

            var dataLoadOptions = LoadOptionsCache.Get("PendingAuthenticationCodeDAO", childDepth);
            if (dataLoadOptions != null)
            {
                return dataLoadOptions;
            }

            dataLoadOptions = new DataLoadOptions();
            
            // The value returned by LoadOptionsCache.Add is used in place of the instance built
            // above.
            dataLoadOptions = LoadOptionsCache.Add("PendingAuthenticationCodeDAO", childDepth, dataLoadOptions);
            return dataLoadOptions;
        }

        // Returns a data context with ObjectTrackingEnabled = true and DeferredLoadingEnabled = false.
        private static SecurityDataContext GetDataContextForUpdate()
        {
            return new SecurityDataContext { DeferredLoadingEnabled = false };
        }

        // Returns a data context associated with the specified sqlContext,
        // with ObjectTrackingEnabled = true and DeferredLoadingEnabled = false.
        private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            // Setting the transaction lets this context join work already open on the shared
            // connection.
            return new SecurityDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false
            };
        }

        // Returns a data context with ObjectTrackingEnabled = false.
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext { ObjectTrackingEnabled = false };
        }

        // Returns a data context associated with the specified sqlContext,
        // with ObjectTrackingEnabled = false.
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
        #endregion

        #region Internal Classes
        private static class LinqQuery
        {
            /// <summary>
            /// The expression takes a data context and a user id. Get hands it, with the id, to
            /// CompiledQueryExecutor.
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, int, PendingAuthenticationCode>> GetQuery
                = (db, userId) => db.PendingAuthenticationCode.SingleOrDefault(c => c.UserId == userId);
        }
        #endregion

        #region SQL Commands
        // Creates a command for inserting the entity in the database
        private static SqlCommand CreateInsertCommand(PendingAuthenticationCode entity)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.PendingAuthenticationCodeInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", entity.UserId));
            // Code is sent as a varchar parameter with a declared size of 18.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 18, entity.Code));
            // The expiration date is stored with the row so the clean procedure can remove the
            // code later.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ExpirationDate", entity.ExpirationDate));
            return command;
        }

        // Creates a command for deleting the pending authentication code
        private static SqlCommand CreateDeleteCommand(int userId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.PendingAuthenticationCodeDelete");
            // The user id alone selects the row, matching Get, which also looks codes up by user
            // id only.
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            return command;
        }
        #endregion
    }
}
