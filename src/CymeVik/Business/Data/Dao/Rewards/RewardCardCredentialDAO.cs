/*
 * Reads and writes reward card credential rows. Reads run a LINQ query that joins reward
 * transactions to their credentials and filters by project and subject. That query runs on a
 * non-tracking data context, which uses the caller's connection and transaction when a SqlContext
 * is given. Writes skip LINQ and call a stored procedure once per entity, through a SqlContext
 * built from the caller's.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Rewards;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Rewards
{
    public static class RewardCardCredentialDAO
    {
        #region GetList

        /// <summary>
        /// Gets the list of RewardCardCredentials based on a project id and subject
        /// id.
        /// </summary>
        /// <param name="projectId">The project id.</param>
        /// <param name="subjectId">The subject id.</param>
        /// <returns></returns>
        public static IList<RewardCardCredential> GetList(
            int projectId,
            int subjectId,
            SqlContext context)
        {
            // A null context gives a data context with its own connection; otherwise the caller's
            // connection and transaction are reused.
            using (SubjectDataContext db = GetDataContextForSelect(context))
            {
                // ToList runs inside the using block so the query executes before the data context
                // is disposed; returning the bare query would defer execution past disposal.
                return CompiledQueryExecutor.Execute(
                    db,
                    LinqQuery.GetListQuery,
                    projectId,
                    subjectId)
                    .ToList<RewardCardCredential>();
            }
        }

        #endregion

        #region InsertList
        /// <summary>
        /// Bulk insert of RewardCardCredential
        /// </summary>
        /// <param name="entities"></param>
        public static void InsertList(
            IEnumerable<RewardCardCredential> entities,
            SqlContext context)
        {
            // One SqlContext built from the caller's is shared by every insert and disposed after
            // the loop. An empty sequence still creates and disposes it.
            using (SqlContext localContext = new SqlContext(context, false))
            {
                foreach (RewardCardCredential entity in entities)
                {
                    // Each entity becomes its own stored procedure call, so n entities means n
                    // round trips.
                    Insert(entity, localContext);
                }
            }
        }

        #endregion

        #region Insert
        /// <summary>
        /// Inserts the specified entity.
        /// </summary>
        /// <param name="entity">RewardCardCredential to be inserted.</param>

        private static void Insert(
            RewardCardCredential entity,
            SqlContext context)
        {
            SqlCommand command = CreateInsertCommand(entity);
            // The command is bound to the context's connection and transaction before it runs, so
            // the insert takes part in the caller's transaction when one exists.
            context.InitializeCommand(command);
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Errors go to the context rather than being thrown here. If HandleException
                // returns, execution continues to Reset.
                context.HandleException(ex);
            }
            // Reset runs after every execute attempt, including one whose exception was handled
            // and returned.
            entity.Reset();
        }

        #endregion

        #region Helpers

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any positive depth is clamped to 0, so 3 becomes 0 and shares one cache entry;
            // negative depths pass through unchanged.
            if (childDepth > 0)
            {
                childDepth = 0;
            }

            DataLoadOptions loadOptions =
                LoadOptionsCache.Get("RewardCardCredentialDAO", childDepth);
            if (loadOptions != null)
            {
                return loadOptions;
            }

            loadOptions = new DataLoadOptions();
            // The result of Add is returned rather than the new instance, so callers get whatever
            // the cache holds for this key.
            loadOptions = LoadOptionsCache.Add("RewardCardCredentialDAO", childDepth, loadOptions);
            return loadOptions;
        }

        private static SubjectDataContext GetDataContextForUpdate()
        {
            SubjectDataContext db = new SubjectDataContext();
            db.DeferredLoadingEnabled = false;
            return db;
        }

        private static SubjectDataContext GetDataContextForUpdate(
            SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            // Sharing the caller's connection and transaction lets LINQ changes commit or roll
            // back with the caller's other work.
            SubjectDataContext db = new SubjectDataContext(sqlContext.Connection);
            db.Transaction = sqlContext.Transaction;
            db.DeferredLoadingEnabled = false;
            return db;
        }

        private static SubjectDataContext GetDataContextForSelect()
        {
            SubjectDataContext db = new SubjectDataContext();
            // Tracking is off because results are only read, which also makes the entities
            // unsuitable for submitting changes through this context.
            db.ObjectTrackingEnabled = false;
            return db;
        }

        private static SubjectDataContext GetDataContextForSelect(
            SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            SubjectDataContext db = new SubjectDataContext(sqlContext.Connection);
            db.Transaction = sqlContext.Transaction;
            db.ObjectTrackingEnabled = false;
            return db;
        }
        #endregion

        #region Create Commands

        private static SqlCommand CreateInsertCommand(RewardCardCredential entity)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.RewardCardCredentialInsert");
            // The parameter names must match the stored procedure's parameters. Label is sent as
            // varchar of length 80 and Value as varchar(max).
            command.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", entity.RewardTransactionId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CredentialIndex", entity.CredentialIndex));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Label", 80, entity.Label));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Value", entity.Value));
            return command;
        }
        #endregion

        #region Compiled Queries

        /// <summary>
        /// Credentials are filtered by project and subject only through their transaction, so the
        /// query inner-joins on RewardTransactionId. A credential with no matching transaction is
        /// never returned.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// Get the SQL based on the Project ID and Subject Id.
            /// 
            /// We need RewardTransaction *and* RewardCardCredential.
            /// that's only way to get this:
            ///    rt.ProjId == pid &amp;&amp; rt.SubjectId = sid
            /// </summary>
            internal static readonly
                Expression<Func<SubjectDataContext, int, int, IQueryable<RewardCardCredential>>>
                    GetListQuery =
                        (db, projectId, subjectId) => db.RewardTransaction
                            .Join(
                                db.RewardCardCredential,
                                rt => rt.RewardTransactionId,
                                rco => rco.RewardTransactionId,
                                (rt, rco) => new { rt, rco })
                            .Where(ab => (ab.rt.ProjectId == projectId &&
                                ab.rt.SubjectId == subjectId))
                            .Select(ab => ab.rco);
            
        }

        #endregion
    }
}
