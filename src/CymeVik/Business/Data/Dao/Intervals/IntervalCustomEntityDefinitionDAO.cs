/*
 * Reads and writes the link rows that pair intervals with custom entity definitions. Writes build
 * stored-procedure commands and run them inside a SqlContext built from the caller's context.
 * Reads open an IntervalDataContext and pass it, with an id, to CompiledQueryExecutor along with
 * one of the LinqQuery expressions. When a SqlContext is given, that data context shares its
 * connection and transaction. Saving a list inserts one row per item, in list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Intervals
{
    public static class IntervalCustomEntityDefinitionDAO
    {
		#region public Delete
		public static void Delete(int customEntityDefinitionId, CymeVik.Data.Core.SqlContext context)
		{
			// The 0 given as intervalId is never added to the command, so only
			// CustomEntityDefinitionId reaches the delete procedure.
			SqlCommand cmd = CreateDeleteCommand(0, customEntityDefinitionId);
			using (CymeVik.Data.Core.SqlContext ctx = new CymeVik.Data.Core.SqlContext(context, false, null))
			{
				ctx.InitializeCommand(cmd);
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (System.Exception ex)
				{
					// Failures go to the context's HandleException instead of leaving this method
					// directly, so what the caller sees depends on that handler.
					ctx.HandleException(ex);
				}
			}
		}

		#endregion public Delete

        #region public GetList(int id)
        /// <param name="id">Pass the CustomEntityDefinitionId if isForCustomEntity is true, otherwise pass the IntervalId if isForCustomEntity is false.</param>
        public static IList<IntervalCustomEntityDefinition> GetList(int id, bool isForCustomEntity, CymeVik.Data.Core.SqlContext context)
		{
			using (IntervalDataContext db = GetDataContextForSelect(context))
			{
				// For example, GetList(7, true, ctx) returns links whose CustomEntityDefinitionId
				// is 7, while GetList(7, false, ctx) returns links whose IntervalId is 7. ToList
				// runs the query before the using block disposes the data context.
				if (isForCustomEntity)
                    return CompiledQueryExecutor.Execute(db, LinqQuery.GetForCustomEntityDefinitionIdQuery, id).ToList();
                else
                    return CompiledQueryExecutor.Execute(db, LinqQuery.GetForIntervalIdQuery, id).ToList();
			}
		}
		#endregion public GetList(int id)

		public static IList<IntervalCustomEntityDefinition> GetForProjectId(int projectId, CymeVik.Data.Core.SqlContext context)
		{
			using (IntervalDataContext db = GetDataContextForSelect(context))
			{
                // Only links belonging to active intervals of the project come back. The list is
                // built before the data context is disposed.
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetForProjectIdQuery, projectId).ToList();
            }
		}

		#region internal Save(Entity)
		public static void Save(IList<IntervalCustomEntityDefinition> customEntityDefinitions, CymeVik.Data.Core.SqlContext context)
		{
			// An empty list returns without opening any context. A null list throws here when
			// Count is read.
			if (customEntityDefinitions.Count == 0) return;
			foreach (var ced in customEntityDefinitions)
			{
				// Each link is inserted by its own command and context, one after another, in list
				// order.
				Save(ced, context);
			}
		}
		internal static void Save(IntervalCustomEntityDefinition entity, CymeVik.Data.Core.SqlContext context)
		{
			SqlCommand cmd = CreateInsertCommand(entity);
			using (CymeVik.Data.Core.SqlContext ctx = new CymeVik.Data.Core.SqlContext(context, false, null))
			{
				ctx.InitializeCommand(cmd);
				try
				{
					cmd.ExecuteNonQuery();
				}
				catch (System.Exception ex)
				{
					ctx.HandleException(ex);
				}
			}
		}

		#endregion internal Save(Entity)

        #region private GetDefaultLoadOptions(int childDepth)
		/// <summary>
		/// Any positive depth is clamped to 0, so depths 3 and 0 share one cache entry, while a
		/// negative depth stays its own key. The options are created empty, with no LoadWith rules.
		/// </summary>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
            if (childDepth > 0)
            {
                childDepth = 0; //IntervalCustomEntityDefinition has no child level 
            }

			DataLoadOptions options = LoadOptionsCache.Get("IntervalCustomEntityDefinitionDAO", childDepth);
			if (options != null)
                return options;
            //create new DataLoadOptions
			options = new DataLoadOptions();
			//append to the cache
			options = LoadOptionsCache.Add("IntervalCustomEntityDefinitionDAO", childDepth, options);
			return options;
		}
		#endregion private GetDefaultLoadOptions(int childDepth)

		#region private GetDataContext()
		private static IntervalDataContext GetDataContextForUpdate()
		{
			return new IntervalDataContext { DeferredLoadingEnabled = false };
		}
		/// <summary>
		/// With no SqlContext this falls back to a context built with no connection argument.
		/// Otherwise it reuses the caller's connection and transaction, so its work joins that
		/// transaction.
		/// </summary>
		private static IntervalDataContext GetDataContextForUpdate(CymeVik.Data.Core.SqlContext sqlContext)
		{
			if (sqlContext == null)
				return GetDataContextForUpdate();
			return new IntervalDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				DeferredLoadingEnabled = false
			};
		}
		private static IntervalDataContext GetDataContextForSelect()
		{
            // Object tracking is off, so loaded entities are read-only snapshots, and this context
            // cannot submit changes.
            return new IntervalDataContext { ObjectTrackingEnabled = false };
		}
		private static IntervalDataContext GetDataContextForSelect(CymeVik.Data.Core.SqlContext sqlContext)
		{
			if (sqlContext == null)
				return GetDataContextForSelect();
			return new IntervalDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				ObjectTrackingEnabled = false
			};
		}
		#endregion private GetDataContext()

		#region private CreateInsertCommand(Entity)
		private static SqlCommand CreateInsertCommand(IntervalCustomEntityDefinition entity)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.IntervalCustomEntityDefinitionInsert");

			// Both ids are sent, so the insert procedure receives the full pair for each link.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", entity.IntervalId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityDefinitionId", entity.CustomEntityDefinitionId, false));

			return cmd;
		}
		#endregion private CreateInsertCommand(Entity)

		#region private CreateDeleteCommand(id1,id2)
		private static SqlCommand CreateDeleteCommand(int intervalId, int customEntityDefinitionId)
		{
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.IntervalCustomEntityDefinitionDelete");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityDefinitionId", customEntityDefinitionId, false));

			return cmd;
		}
		#endregion private CreateDeleteCommand(id1,id2)

		#region Linq

		/// <summary>
		/// These are expression trees, not delegates. Each takes the data context and an int id,
		/// and is run through CompiledQueryExecutor.
		/// </summary>
		static class LinqQuery
		{
			#region GetForCustomEntityDefinitionIdQuery
			static internal readonly System.Linq.Expressions.Expression<System.Func<IntervalDataContext, int, IQueryable<IntervalCustomEntityDefinition>>> GetForCustomEntityDefinitionIdQuery =
				(db, customEntityDefinitionId) =>
					(from i in db.IntervalCustomEntityDefinition
					 where (i.CustomEntityDefinitionId == customEntityDefinitionId)
					 select i);
			#endregion GetForCustomEntityDefinitionIdQuery

			#region GetForIntervalIdQuery
			static internal readonly System.Linq.Expressions.Expression<System.Func<IntervalDataContext, int, IQueryable<IntervalCustomEntityDefinition>>> GetForIntervalIdQuery =
				(db, intervalId) =>
					(from i in db.IntervalCustomEntityDefinition
					 where (i.IntervalId == intervalId)
					 select i);
			#endregion GetForIntervalIdQuery

			/// <summary>
			/// Inner join on IntervalId: a link appears only if its interval has the given
			/// ProjectId and IsActive is true.
			/// </summary>
			static internal readonly System.Linq.Expressions.Expression<System.Func<IntervalDataContext, int, IQueryable<IntervalCustomEntityDefinition>>> GetForProjectIdQuery =
				(db, projectId) =>
					(from i in db.Interval
					 join icei in db.IntervalCustomEntityDefinition on i.IntervalId equals icei.IntervalId
					 where i.ProjectId == projectId && i.IsActive
					 select icei);

        }

        #endregion Linq
	}
}
