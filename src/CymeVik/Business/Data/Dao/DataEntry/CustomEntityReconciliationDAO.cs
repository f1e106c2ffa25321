/*
 * Stores and reads reconciliation rows that tie a custom entity to an intersected encounter for
 * one project and subject. Writes (break, insert, delete) go through stored procedures built as
 * SqlCommand objects and run inside a SqlContext made from the caller's context. Reads go through
 * a LINQ to SQL IntervalDataContext that shares the caller's connection and transaction and runs a
 * prebuilt query expression. Save writes the key the database generates back onto the entity, so
 * callers can use it right after the call.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Encounters;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.DataEntry
{
	public static class CustomEntityReconciliationDAO
	{
		/// <summary>
		/// Runs the break procedure for one project, subject and custom entity. The encounter id is
		/// sent as a nullable parameter, so null reaches the procedure as a database null. Unlike
		/// Delete and Save, an exception from ExecuteNonQuery is not passed to HandleException and
		/// goes straight to the caller.
		/// </summary>
		public static void BreakReconciliations(int lastUpdateUserId, int projectId, int subjectId, int customEntityId, int? intersectedEncounterId, SqlContext context)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityReconciliationBreak");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", customEntityId));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntersectedEncounterId", intersectedEncounterId));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
			
			// ReSharper disable once UseUsingDeclaration
			using (SqlContext sql = new SqlContext(context))
			{
				// The command is set up by the SqlContext before it runs, so this call must stay
				// ahead of ExecuteNonQuery.
				sql.InitializeCommand(command);
				command.ExecuteNonQuery();
			}
		}

		public static void Delete(int lastUpdateUserId, int customEntityReconciliationId, SqlContext context)
		{
			SqlCommand deleteCommand = CreateDeleteCommand(lastUpdateUserId, customEntityReconciliationId);

			// ReSharper disable once UseUsingDeclaration
			using (SqlContext sql = new SqlContext(context))
			{
				sql.InitializeCommand(deleteCommand);
				try
				{
					deleteCommand.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					// A failed delete is passed to the SqlContext's own handler instead of being
					// thrown from here.
					sql.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Returns only rows where all three ids match exactly; it gives an empty list, not null,
		/// when none match.
		/// </summary>
		public static IList<CustomEntityReconciliation> GetList(int projectId, int subjectId, int intersectedEncounterId, SqlContext context)
		{
			// ReSharper disable once UseUsingDeclaration
			using (IntervalDataContext db = GetDataContextForSelect(context))
			{
				// ToList loads every row while the data context is still open; a lazy sequence
				// would be enumerated only after the using block had disposed the context.
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetForIntersectedEncounterId, projectId, subjectId, intersectedEncounterId).ToList();
			}
		}

		internal static void Save(int lastUpdateUserId, CustomEntityReconciliation entity, SqlContext context)
		{
			SqlCommand insertCommand = CreateInsertCommand(lastUpdateUserId, entity);

			// ReSharper disable once UseUsingDeclaration
			using (SqlContext sql = new SqlContext(context))
			{
				sql.InitializeCommand(insertCommand);
				try
				{
					insertCommand.ExecuteNonQuery();

					// Read only after the insert succeeds; if ExecuteNonQuery throws, this line is
					// skipped and the entity keeps its previous id.
					entity.CustomEntityReconciliationId = SqlUtil.GetIntFromOutputParameter(insertCommand, "CustomEntityReconciliationId");
				}
				catch (Exception ex)
				{
					sql.HandleException(ex);
				}
			}
		}

		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			if (childDepth > 0)
			{
				childDepth = 0;
			}

			DataLoadOptions options = LoadOptionsCache.Get("CustomEntityReconciliationDAO", childDepth);

			if (options != null)
				return options;

			options = new DataLoadOptions();

			return LoadOptionsCache.Add("CustomEntityReconciliationDAO", childDepth, options);
		}

		private static IntervalDataContext GetDataContextForUpdate()
		{
			IntervalDataContext db = new IntervalDataContext();
			db.DeferredLoadingEnabled = false;
			return db;
		}

		private static IntervalDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null)
				return GetDataContextForUpdate();

			IntervalDataContext db = new IntervalDataContext(sqlContext.Connection);
			db.Transaction = sqlContext.Transaction;
			db.DeferredLoadingEnabled = false;
			return db;
		}

		private static IntervalDataContext GetDataContextForSelect()
		{
			IntervalDataContext db = new IntervalDataContext();
			db.ObjectTrackingEnabled = false;
			return db;
		}

		/// <summary>
		/// With a null context, a standalone data context is returned instead of one bound to the
		/// caller's connection.
		/// </summary>
		private static IntervalDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null)
				return GetDataContextForSelect();

			// Sharing the caller's connection and transaction lets the query see rows written
			// earlier in the same transaction; turning off object tracking makes the context
			// read-only.
			IntervalDataContext db = new IntervalDataContext(sqlContext.Connection);
			db.Transaction = sqlContext.Transaction;
			db.ObjectTrackingEnabled = false;
			return db;
		}

		private static SqlCommand CreateInsertCommand(int lastUpdateUserId, CustomEntityReconciliation entity)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityReconciliationInsert");

			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("IntersectedEncounterId", entity.IntersectedEncounterId));
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityId", entity.CustomEntityId));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate));
			// The extra true flag marks this parameter as the one Save reads back after execution
			// as the new row's id.
			command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityReconciliationId", entity.CustomEntityReconciliationId, true));

			return command;
		}

		private static SqlCommand CreateDeleteCommand(int lastUpdateUserId, int customEntityReconciliationId)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomEntityReconciliationDelete");

			command.Parameters.Add(SqlUtil.CreateIntParam("CustomEntityReconciliationId", customEntityReconciliationId));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));

			return command;
		}

		private static class LinqQuery
		{
			/// <summary>
			/// Kept as an expression tree so the filter is turned into SQL instead of running in
			/// memory; the three int parameters match GetList's projectId, subjectId and
			/// intersectedEncounterId in that order.
			/// </summary>
			internal readonly static Expression<Func<IntervalDataContext, int, int, int, IQueryable<CustomEntityReconciliation>>> GetForIntersectedEncounterId =
				(db, projectId, subjectId, intersectedEncounterId) =>
				db.CustomEntityReconciliation.Where(r => r.ProjectId == projectId && r.SubjectId == subjectId && r.IntersectedEncounterId == intersectedEncounterId);
		}
	}
}
