/*
 * Stores interval variable settings through stored procedures and reads them back through LINQ
 * queries on an IntervalDataContext. Save checks the whole list first, then inserts new entries or
 * updates modified ones one at a time. It copies the generated id and timestamp from output
 * parameters back onto each entity, then calls Reset on it. Writes and deletes run in a SqlContext
 * built from the caller's context, which receives any exception through HandleException. Reads use
 * the caller's connection and transaction when a context is given.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using CymeVik.Business.Intervals;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;
using System.Linq;
using CymeVik.Business.Projects;

namespace CymeVik.Business.Data.Dao.Intervals
{
	public static class IntervalVariableSettingDAO
	{
		#region Delete
		
		/// <summary>
		/// Each id gets its own command, one after another, and an empty list does nothing. Whether
		/// a failure stops the loop depends on what HandleException does with the exception.
		/// </summary>
		public static void Delete(IList<int> intervalVariableSettingIds, SqlContext context)
		{
			foreach (int id in intervalVariableSettingIds)
			{
				Delete(id, context);
			}
		}

		public static void Delete(int intervalVariableSettingId, SqlContext context)
		{
			var command = CreateDeleteCommand(intervalVariableSettingId);

			// The inner context is built from the caller's context and disposed once the command
			// has run, so each statement gets its own short-lived wrapper.
			using (var innerSqlContext = new SqlContext(context))
			{
				innerSqlContext.InitializeCommand(command);

				try
				{
					command.ExecuteNonQuery();
				}
				catch (Exception e)
				{
					innerSqlContext.HandleException(e);
				}
			}
		}
		#endregion

		#region Select

		public static IList<IntervalVariableSetting> GetList(int intervalId, SqlContext context)
		{
			using (var dataContext = GetDataContextForSelect(context))
			{
				var result = dataContext
					.Execute(
						LinqQuery.GetForIntervalIdQuery,
						intervalId)
					.ToList();
				// Every loaded setting is reset, the same step Save takes after writing, so a
				// setting read here starts in that reset state.
				foreach (var setting in result)
				{
					setting.Reset();
				}
				return result;
			}
		}

		public static IList<IntervalVariableSetting> GetForProjectId(int projectId, SqlContext context)
		{
			using (var dataContext = GetDataContextForSelect(context))
			{
				// The query joins Interval to the settings on IntervalId and filters by project,
				// so a project with no intervals gives an empty list. Unlike GetList, these
				// results are returned without calling Reset.
				var result = dataContext
					.Execute(
						LinqQuery.GetForProjectIdQuery,
						projectId)
					.ToList();
				return result;
			}
		}
		#endregion

		#region Insert, Update

		/// <summary>
		/// Saves a list of setting
		/// </summary>
		public static void Save(IList<IntervalVariableSetting> settings, SqlContext context)
		{
			// An empty list returns before validation. Otherwise the full list is checked before
			// the first write, so a broken rule throws with nothing saved.
			if (settings.Count == 0) return;
			Validate(settings);

			foreach (var setting in settings)
			{
				// Settings that are neither new nor modified send no command, but they are still
				// reset below.
				if (setting.IsInsert())
				{
					Insert(setting, context);
				}
				else if (setting.IsModified)
				{
					Update(setting, context);
				}

				//Reset the setting
				setting.Reset();
			}
		}

		internal static void Insert(IntervalVariableSetting entity, SqlContext context)
		{
			var command = CreateInsertCommand(entity);

			using (var innerSqlContext = new SqlContext(context))
			{
				innerSqlContext.InitializeCommand(command);

				try
				{
					command.ExecuteNonQuery();

					// Output parameters can only be read after ExecuteNonQuery. This gives the
					// entity its database id, so a later Save sees it as an existing row.
					entity.IntervalVariableSettingId = SqlUtil.GetIntFromOutputParameter(command, "IntervalVariableSettingId");
					entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
				}
				catch (Exception e)
				{
					innerSqlContext.HandleException(e);
				}
			}
		}

		internal static void Update(IntervalVariableSetting entity, SqlContext context)
		{
			var command = CreateUpdateCommand(entity);

			using (var innerSqlContext = new SqlContext(context))
			{
				innerSqlContext.InitializeCommand(command);

				try
				{
					command.ExecuteNonQuery();

					// Only the timestamp comes back from an update, because the id already exists.
					entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(command, "LastUpdateDate");
				}
				catch (Exception e)
				{
					innerSqlContext.HandleException(e);
				}
			}
		}

		/// <summary>
		/// Throws on the first broken rule. Each setting is only compared with the other entries
		/// in the list, never with itself.
		/// </summary>
		private static void Validate(IList<IntervalVariableSetting> settings)
		{
			foreach (var setting in settings)
			{
				//Variable cannot be set as both open and close date
				if (setting.CustomEntityOpenDate && setting.CustomEntityCloseDate)
				{
					throw new Exception("A variable cannot be set as the open date and the close date");
				}

				//Two settings cannot be set to the same variable
				if (settings.Any(s => s.VariableIdMerged == setting.VariableIdMerged && !ReferenceEquals(s, setting)))
				{
					throw new Exception(string.Format("Variable {0} has been added twice", setting.VariableId));
				}

				//There can only be one open date field...
				if (setting.CustomEntityOpenDate && settings.Any(s => s.CustomEntityOpenDate && !ReferenceEquals(s, setting)))
				{
					throw new Exception("There are two variables set as the open date");
				}

				//...and one close date field
				if (setting.CustomEntityCloseDate && settings.Any(s => s.CustomEntityCloseDate && !ReferenceEquals(s, setting)))
				{
					throw new Exception("There are two variables set as the close date");
				}
			}
		}

		#endregion

		#region Utility Methods

		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Any positive depth is clamped to 0, so 0, 1 and 5 all share one cache entry.
			// Negative depths keep their own keys.
			if (childDepth > 0)
				childDepth = 0;

			var options = LoadOptionsCache.Get("IntervalVariableSettingDAO", childDepth);
			if (options != null)
			{
				return options;
			}
			else
			{
				options = new DataLoadOptions();

				// The cached options are empty, and whatever Add returns is handed back to the
				// caller.
				return LoadOptionsCache.Add("IntervalVariableSettingDAO", childDepth, options);
			}
		}

		private static IntervalDataContext GetDataContextForUpdate()
		{
			return new IntervalDataContext
			{
				DeferredLoadingEnabled = false
			};
		}

		private static IntervalDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			// With a null context, the data context is created with its defaults. Otherwise it
			// joins the caller's connection and transaction, and deferred loading is turned off.
			return sqlContext == null ? GetDataContextForUpdate() : new IntervalDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				DeferredLoadingEnabled = false
			};
		}

		private static IntervalDataContext GetDataContextForSelect()
		{
			return new IntervalDataContext
			{
				ObjectTrackingEnabled = false
			};
		}

		private static IntervalDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			// Object tracking is turned off because these contexts only read, so the returned
			// entities are not tracked for changes.
			return sqlContext == null ? GetDataContextForSelect() : new IntervalDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				ObjectTrackingEnabled = false
			};
		}

		#endregion

		#region Dynamic SQL Command Creation

		private static SqlCommand CreateInsertCommand(IntervalVariableSetting entity)
		{
			// Parameter names must match the stored procedure's. Heading is passed as varchar of
			// length 80, and the last argument marks output parameters.
			var command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableSettingInsert");

			//Add the parameters
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", entity.IntervalId, false));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", entity.VariableId, false));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("SystemVariableId", entity.SystemVariableId, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("PrimaryKey", entity.PrimaryKey, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayInList", entity.DisplayInList, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayOnTimeline", entity.DisplayOnTimeline, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("CustomEntityOpenDate", entity.CustomEntityOpenDate, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("CustomEntityCloseDate", entity.CustomEntityCloseDate, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Heading", 80, entity.Heading, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", entity.DisplayOrder, false));

			//Output parameters
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));
			// The id is sent as an output parameter, and Insert reads the generated value back
			// after execution.
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalVariableSettingId", entity.IntervalVariableSettingId, true));

			return command;
		}

		private static SqlCommand CreateUpdateCommand(IntervalVariableSetting entity)
		{
			// The row is keyed by IntervalVariableSettingId. IntervalId is not passed, so this
			// command carries no change of interval.
			var command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableSettingUpdate");

			//Add the parameters
			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalVariableSettingId", entity.IntervalVariableSettingId, false));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("VariableId", entity.VariableId, false));
			command.Parameters.Add(SqlUtil.CreateNullableIntParam("SystemVariableId", entity.SystemVariableId, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("PrimaryKey", entity.PrimaryKey, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayInList", entity.DisplayInList, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("DisplayOnTimeline", entity.DisplayOnTimeline, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("CustomEntityOpenDate", entity.CustomEntityOpenDate, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("CustomEntityCloseDate", entity.CustomEntityCloseDate, false));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Heading", 80, entity.Heading, false));
			command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", entity.DisplayOrder, false));

			//Output parameters
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

			return command;
		}

		private static SqlCommand CreateDeleteCommand(int intervalVariableSettingId)
		{
			// A delete needs only the id parameter.
			var command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableSettingDelete");

			//Add the standard parameters

			command.Parameters.Add(SqlUtil.CreateIntParam("IntervalVariableSettingId", intervalVariableSettingId, false));

			return command;
		}
		#endregion

		#region LINQ Queries

		/// <summary>
		/// These expressions are passed to dataContext.Execute together with their int argument.
		/// </summary>
		private static class LinqQuery
		{
			//This query gets the settings of one interval
			internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<IntervalVariableSetting>>> GetForIntervalIdQuery = (db, intervalId) =>
				from i in db.IntervalVariableSetting
				where i.IntervalId == intervalId
				select i;

			/// <summary>
			/// The join is needed because settings hold only IntervalId, while ProjectId is stored
			/// on Interval.
			/// </summary>
			internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<IntervalVariableSetting>>> GetForProjectIdQuery = (db, projectId) =>
				from i in db.Interval
				join idv in db.IntervalVariableSetting on i.IntervalId equals idv.IntervalId
				where i.ProjectId == projectId
				select idv;

			//This query gets the primary key variable ids of one interval
			internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<int?>>> GetPrimaryKeyVariableIdsQuery = (db, intervalId) =>
				from i in db.IntervalVariableSetting
				where i.IntervalId == intervalId && i.PrimaryKey
				select i.VariableId;

		}
		#endregion
	}
}
