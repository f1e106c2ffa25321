/*
 * Reads and writes rows of the pending reward card transaction table, and reads rows of the failed
 * one, for a project and subject. Reads run precompiled LINQ expressions through
 * CompiledQueryExecutor on a SubjectDataContext with object tracking off. When a SqlContext is
 * given, that data context shares its connection and transaction. Writes skip LINQ and call stored
 * procedures through SqlCommands built by private helpers, run inside a SqlContext made from the
 * caller's context, with exceptions passed to HandleException.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Linq.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Rewards;

namespace CymeVik.Business.Data.Dao.Rewards
{
	// Data access Object for database  CymeVik table dbo.PendingRewardCardTransaction.
	public static class PendingRewardCardTransactionDAO
	{
		#region Query Definitions

		private static class LinqQuery
		{
            /// <summary>
            /// Unfiltered projection of the whole pending table; only the internal GetList overload
            /// uses it.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, IQueryable<PendingRewardCardTransaction>>> GetCompleteListQuery = (db) => db.PendingRewardCardTransaction.Select(t => t);

            /// <summary>
            /// Inner join on RewardTransactionId, so a pending row appears only if a
            /// RewardTransaction row with the same id exists and that row has both the given
            /// ProjectId and SubjectId.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, IQueryable<PendingRewardCardTransaction>>> GetListQuery = (db, projectId, subjectId) => db.RewardTransaction
                .Join(
                    db.PendingRewardCardTransaction,
                    rt=>rt.RewardTransactionId,
                    prct=>prct.RewardTransactionId,
                    (rt,prct)=>new {rt,prct}
                )
                .Where(a => a.rt.ProjectId == projectId && a.rt.SubjectId == subjectId)
                .Select(a => a.prct);

            /// <summary>
            /// Same join and filter as GetListQuery, but against the failed table, yielding failed
            /// rows instead.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, IQueryable<FailedRewardCardTransaction>>> GetFailedListQuery = (db, projectId, subjectId) => db.RewardTransaction
                .Join(
                    db.FailedRewardCardTransaction,
                    rt=>rt.RewardTransactionId,
                    frct=>frct.RewardTransactionId,
                    (rt,frct)=>new {rt,frct}
                )
                .Where(a => a.rt.ProjectId == projectId && a.rt.SubjectId == subjectId)
                .Select(a => a.frct);
		}

		#endregion

		#region Public Methods

		// Deletes the specified PendingRewardCardTransaction item.
		public static void Delete(int rewardTransactionId, SqlContext context)
		{
			// The command is built before the SqlContext exists; it gets bound to that context by
			// InitializeCommand below.
			SqlCommand cmd = CreateDeleteCommand(rewardTransactionId);

			// Wraps the caller's context so this call runs on its connection and transaction, and
			// disposes the wrapper at the end of the block.
			using (SqlContext ctx = new SqlContext(context))
			{
				try
				{
					// Has to run before ExecuteNonQuery so the command executes through this
					// context.
					ctx.InitializeCommand(cmd);

					cmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					// What the caller sees on failure depends on HandleException, for example
					// whether it rethrows.
					ctx.HandleException(ex);
				}
			}
		}

        // Gets a list of FailedRewardCardTransaction by projectId & subjectId.
        public static IList<FailedRewardCardTransaction> GetFailedList(int projectId, int subjectId, SqlContext context)
        {
            // A null context gives a standalone data context instead of joining a caller's
            // transaction.
            using (SubjectDataContext dc = GetDataContextForSelect(context))
            {
                // ToList pulls the rows while the data context is still open; returning the
                // IQueryable would defer the query until after disposal.
                return CompiledQueryExecutor.Execute<SubjectDataContext, int, int, IQueryable<FailedRewardCardTransaction>>(dc, LinqQuery.GetFailedListQuery, projectId, subjectId).ToList();
            }
        }

        // Gets a list of PendingRewardCardTransaction's.
        public static IList<PendingRewardCardTransaction> GetList(int projectId, int subjectId, SqlContext context)
		{
			using (SubjectDataContext dc = GetDataContextForSelect(context))
			{
                // Materialized inside the using block for the same reason as GetFailedList.
                return CompiledQueryExecutor.Execute<SubjectDataContext, int, int, IQueryable<PendingRewardCardTransaction>>(dc, LinqQuery.GetListQuery, projectId, subjectId).ToList();
			}
		}

        // Gets a complete list of PendingRewardCardTransaction's.
        internal static IList<PendingRewardCardTransaction> GetList(SqlContext context)
        {
            using (SubjectDataContext dc = GetDataContextForSelect(context))
            {
                // No project or subject filter: every pending row is loaded into memory.
                return CompiledQueryExecutor.Execute<SubjectDataContext, IQueryable<PendingRewardCardTransaction>>(dc, LinqQuery.GetCompleteListQuery).ToList();
            }
        }

        // Inserts a new item into the table using a SqlCommand, bypassing LINQ
        public static Guid Insert(Int32 rewardTransactionId, String cardId, Double cardValue, Boolean inProduction, SqlContext context)
		{
            // The reference id is made client-side, so the caller gets it back without reading the
            // row again.
            Guid extRefId = Guid.NewGuid();

            // The entity only carries values into CreateInsertCommand; it is never attached to a
            // data context.
            SqlCommand cmd = CreateInsertCommand(new PendingRewardCardTransaction { RewardTransactionId = rewardTransactionId, CardId = cardId, CardValue = cardValue, ExternalReferenceId = extRefId, InProduction = inProduction });

			using (SqlContext ctx = new SqlContext(context))
			{
				try
				{
					ctx.InitializeCommand(cmd);

					cmd.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					ctx.HandleException(ex);
				}
			}

            // Returned after the using block has run the insert command.
            return extRefId;
		}

        /// <summary>
        /// Sends one reward transaction id with an error message and reason to the
        /// failure-processing stored procedure, run in the same way as Delete and Insert.
        /// </summary>
        public static void PendingRewardCardPurchaseFailureProcessing(Int32 rewardTransactionId, String errorMessage, String reason, SqlContext context)
        {
            var query = SqlUtil.CreateSqlCommand("dbo.PendingRewardCardTransactionFailureProcessing", null, null);

            query.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", rewardTransactionId, false));
            // 256 and 120 are the declared varchar lengths for the message and reason parameters.
            query.Parameters.Add(SqlUtil.CreateVarcharParam("ErrorMessage", 256, errorMessage, false));
            query.Parameters.Add(SqlUtil.CreateVarcharParam("Reason", 120, reason, false));

            using (var ctx = new SqlContext(context))
            {
                try
                {
                    ctx.InitializeCommand(query);

                    query.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    ctx.HandleException(e);
                }
            }
        }
		#endregion

		#region Private Methods
		
		/// <summary>
		/// Any positive childDepth is cut to 0 and negative values pass through, so 3 becomes 0 and
		/// -1 stays -1. The cache is keyed by this DAO's name and that depth. On a miss, an empty
		/// DataLoadOptions is stored and the result of Add is returned.
		/// </summary>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			if (childDepth > 0) childDepth = 0;

			DataLoadOptions loadOptions = LoadOptionsCache.Get("PendingRewardCardTransactionDAO", childDepth);
			if (loadOptions != null) return loadOptions;
            else loadOptions = new DataLoadOptions();

			return LoadOptionsCache.Add("PendingRewardCardTransactionDAO", childDepth, loadOptions);
		}

		#region Data Context Methods

		/// <summary>
		/// Turning off deferred loading stops related entities from loading lazily after the query
		/// runs.
		/// </summary>
		private static SubjectDataContext GetDataContextForUpdate()
		{
			return new SubjectDataContext
			       	{
			       		DeferredLoadingEnabled = false
			       	};
		}

		/// <summary>
		/// A null SqlContext falls back to a standalone data context with its own connection.
		/// </summary>
		private static SubjectDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null) return GetDataContextForUpdate();

			// Sharing the connection and transaction lets LINQ work take part in the caller's
			// transaction.
			return new SubjectDataContext(sqlContext.Connection)
			       	{
			       		Transaction = sqlContext.Transaction,
			       		DeferredLoadingEnabled = false
			       	};
		}

		private static SubjectDataContext GetDataContextForSelect()
		{
			// With tracking off the context is read-only, so it cannot submit changes but skips
			// change tracking on reads.
			return new SubjectDataContext
			       	{
			       		ObjectTrackingEnabled = false
			       	};
		}

		/// <summary>
		/// Same null fallback and connection sharing as the update variant, but with tracking off
		/// instead of deferred loading.
		/// </summary>
		private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null) return GetDataContextForSelect();

			return new SubjectDataContext(sqlContext.Connection)
			       	{
			       		Transaction = sqlContext.Transaction,
			       		ObjectTrackingEnabled = false
			       	};
		}

		#endregion

		#region SQL Command Methods

		/// <summary>
		/// Maps each entity field to a procedure parameter; the double CardValue is passed through
		/// a decimal parameter.
		/// </summary>
		private static SqlCommand CreateInsertCommand(PendingRewardCardTransaction entity)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.PendingRewardCardTransactionInsert", null, null);

            cmd.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", entity.RewardTransactionId, false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("CardId", 80, entity.CardId, false));
            cmd.Parameters.Add(SqlUtil.CreateDecimalParam("CardValue", entity.CardValue, false));
            cmd.Parameters.Add(SqlUtil.CreateUniqueIdentifierParam("ExternalReferenceId", entity.ExternalReferenceId, false));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("InProduction", entity.InProduction, false));

			return cmd;
		}

        /// <summary>
        /// Deletes by RewardTransactionId alone, so every row with that id is in scope of the
        /// procedure.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(int rewardTransactionId)
		{
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.PendingRewardCardTransactionDelete", null, null);

            cmd.Parameters.Add(SqlUtil.CreateIntParam("RewardTransactionId", rewardTransactionId, false));

			return cmd;
		}

		#endregion

		#endregion
	}
}
