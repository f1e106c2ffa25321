using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	/// <summary>
	/// @output DataAccess
	/// </summary>
	public static class ReportDefinitionDAO
	{
		#region Delete Methods

		/// <summary>
		/// Deletes the report definition identified by reportDefinitionId along with its codes
		/// </summary>
		/// <param name="reportDefinitionId"> - Primary key that uniquely identifies the record</param>
		/// <param name="context">Optional sql context to take part in</param>
		public static void Delete(int reportDefinitionId, SqlContext context = null)
		{
			// DeleteCustom always returns false here, so the default delete path below always
			// runs.
			if (DeleteCustom(reportDefinitionId, context))
			{
				return;
			}

			// int.MaxValue is clamped to 1 by GetDefaultLoadOptions, so the definition comes back
			// with its ReportDefinitionCodeList loaded and the codes can be queued for deletion
			// with it.
			var entity = GetByKey(reportDefinitionId, int.MaxValue);
			// A missing id is not an error: the call returns without touching the database.
			if (entity == null)
			{
				return;
			}

			// Codes are added before their definition, and DeleteEntityList submits in list order,
			// so child rows are removed before the parent row.
			var deletedEntities = new List<PersistenceBase>();
			DeleteReportDefinition(entity, deletedEntities);
			using (var sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (var dataContext = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(dataContext, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Deletes the given report definition along with its codes
		/// </summary>
		/// <param name="entity">The report definition to delete</param>
		/// <param name="context">Optional sql context to take part in</param>
		public static void Delete(ReportDefinition entity, SqlContext context = null)
		{
			var deletedEntities = new List<PersistenceBase>();
			// The caller's entity must already carry its code lists, because nothing is reloaded
			// here. Codes that were not loaded are not deleted before the definition.
			DeleteReportDefinition(entity, deletedEntities);
			using (var sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (var dataContext = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(dataContext, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		internal static void DeleteReportDefinitionList(IEnumerable<ReportDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
			{
				DeleteReportDefinition(entity, deletedEntities);
			}
		}

		internal static void DeleteReportDefinition(ReportDefinition entity, List<PersistenceBase> deletedEntities)
		{
			// Both the pending-removal list and the live list are queued, so every code the entity
			// knows about is removed. The definition goes last.
			DeleteReportDefinitionCodeList(entity.DeletedReportDefinitionCodeList, deletedEntities);
			DeleteReportDefinitionCodeList(entity.ReportDefinitionCodeList, deletedEntities);
			deletedEntities.Add(entity);
		}

		internal static void DeleteReportDefinitionCodeList(IEnumerable<ReportDefinitionCode> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
			{
				DeleteReportDefinitionCode(entity, deletedEntities);
			}
		}

		internal static void DeleteReportDefinitionCode(ReportDefinitionCode entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		#endregion

		#region Save Methods

		/// <summary>
		/// Saves the report definition along with its codes
		/// </summary>
		/// <param name="entity">The report definition to save</param>
		/// <param name="context">Optional sql context to take part in</param>
		public static void Save(ReportDefinition entity, SqlContext context = null)
		{
			// SaveCustom always returns false, so the standard save always runs.
			if (SaveCustom(entity, context))
			{
				return;
			}

			var deletedEntities = new List<PersistenceBase>();
			using (var sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (var dataContext = GetDataContextForUpdate(sqlContext))
					{
						SaveReportDefinition(dataContext, entity, deletedEntities);
						// Inserts and updates are submitted before any deletes. DeleteEntityList
						// then submits one delete at a time.
						dataContext.SubmitChanges();
						DeleteEntityList(dataContext, deletedEntities);
					}
					// Reset runs only after both the save and the deletes succeed. If an exception
					// reaches HandleException, the entity's change state is left untouched.
					entity.Reset();
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		public static void SaveReportDefinitionList(WorkspaceDataContext context, EntitySet<ReportDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
			{
				SaveReportDefinition(context, entity, deletedEntities);
			}
		}

		internal static void SaveReportDefinition(WorkspaceDataContext context, ReportDefinition entity, List<PersistenceBase> deletedEntities)
		{
			// New definitions are inserted. Existing ones are attached, and when IsModified is
			// true they are attached as modified so LINQ to SQL issues an update for them.
			if (entity.IsInsert())
			{
				context.ReportDefinition.InsertOnSubmit(entity);
			}
			else
			{
				context.ReportDefinition.Attach(entity, entity.IsModified);
			}

			// Codes are saved through the same context, so they are submitted together with the
			// definition.
			SaveReportDefinitionCodeList(context, entity.ReportDefinitionCodeList, deletedEntities);
			// Removed codes are only queued into deletedEntities here. The caller must pass that
			// list to DeleteEntityList after SubmitChanges, or those rows stay in the database.
			foreach (var code in entity.DeletedReportDefinitionCodeList)
			{
				DeleteReportDefinitionCode(code, deletedEntities);
			}
		}

		public static void SaveReportDefinitionCodeList(WorkspaceDataContext context, EntitySet<ReportDefinitionCode> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
			{
				SaveReportDefinitionCode(context, entity, deletedEntities);
			}
		}

		internal static void SaveReportDefinitionCode(WorkspaceDataContext context, ReportDefinitionCode entity, List<PersistenceBase> deletedEntities)
		{
			// The return stops an inserted code from also being attached.
			if (entity.IsInsert())
			{
				context.ReportDefinitionCode.InsertOnSubmit(entity);
				return;
			}
			context.ReportDefinitionCode.Attach(entity, entity.IsModified);
		}

		internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in deletedEntities)
			{
				// Each entity is attached as unmodified so that DeleteOnSubmit accepts an object
				// that this context did not load.
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				// Submitting inside the loop deletes the rows one by one in list order. This keeps
				// children ahead of parents when the list was built by DeleteReportDefinition.
				context.SubmitChanges();
			}
		}

		#endregion

		#region Data Context Methods

		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Only one level of children exists, so any depth above 1 uses the same options. For
			// example, GetById's 2 and GetByKey's int.MaxValue both become 1.
			if (childDepth > 1)
			{
				childDepth = 1;
			}

			// Options are cached per class name and depth. Only depths up to 1 reach this point,
			// so at most one entry exists for each distinct value up to 1.
			var options = LoadOptionsCache.Get("ReportDefinitionDAO", childDepth);
			if (options != null)
			{
				return options;
			}

			options = new DataLoadOptions();
			if (childDepth >= 1)
			{
				// Only depth 1 or more adds eager loading. Depth 0 or a negative value returns the
				// definition without its codes.
				options.LoadWith<ReportDefinition>(level1 => level1.ReportDefinitionCodeList);
			}
			// The value Add returns is used instead of the local, so the cache decides which
			// instance is shared.
			options = LoadOptionsCache.Add("ReportDefinitionDAO", childDepth, options);
			return options;
		}

		private static WorkspaceDataContext GetDataContextForUpdate()
		{
			// Deferred loading is off, so unloaded associations are never fetched lazily while
			// saving.
			return new WorkspaceDataContext { DeferredLoadingEnabled = false };
		}

		private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForUpdate();
			}
			// Reusing the SqlContext's connection and transaction puts every submit from this
			// context in the caller's transaction.
			return new WorkspaceDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				DeferredLoadingEnabled = false
			};
		}

		private static WorkspaceDataContext GetDataContextForSelect()
		{
			// Tracking is off because these contexts are read-only. Entities read here are
			// attached fresh by the update contexts.
			return new WorkspaceDataContext { ObjectTrackingEnabled = false };
		}

		private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForSelect();
			}
			return new WorkspaceDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction,
				ObjectTrackingEnabled = false
			};
		}

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			// sourceMethod does not affect the result. Only childDepth selects the options.
			return GetDefaultLoadOptions(childDepth);
		}

		private static bool DeleteCustom(int reportDefinitionId, SqlContext context)
		{
			return false;
		}

		private static bool SaveCustom(ReportDefinition obj, SqlContext context)
		{
			return false;
		}

		#endregion

		#region Retrieval Methods

		/// <summary>
		/// Retrieves the report definition by reportDefinitionId
		/// </summary>
		/// <param name="reportDefinitionId"> - Primary key that uniquely identifies the record</param>
		/// <param name="childDepth">Depth of child entities to load</param>
		/// <returns>The requested entity (if it exists) otherwise NULL</returns>
		public static ReportDefinition GetByKey(int reportDefinitionId, int childDepth)
		{
			using (var context = GetDataContextForSelect())
			{
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, reportDefinitionId);
			}
		}

		/// <summary>
		/// Retrieves the report definition by reportDefinitionId
		/// </summary>
		/// <param name="sqlContext">relevant sql context</param>
		/// <param name="reportDefinitionId"> - Primary key that uniquely identifies the record</param>
		/// <returns>The requested entity (if it exists) otherwise NULL</returns>
		internal static ReportDefinition GetByKey(SqlContext sqlContext, int reportDefinitionId)
		{
			using (var context = GetDataContextForSelect(sqlContext))
			{
				context.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, reportDefinitionId);
			}
		}

		/// <summary>
		/// Retrieves the report definition by reportDefinitionId
		/// </summary>
		/// <param name="reportDefinitionId"> - Primary key that uniquely identifies the record</param>
		/// <returns>The requested entity (if it exists) otherwise NULL</returns>
		public static ReportDefinition GetById(int reportDefinitionId)
		{
			using (var context = GetDataContextForSelect())
			{
				context.LoadOptions = GetLoadOptions("GetById", 2);
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByIdQuery, reportDefinitionId);
			}
		}

		/// <summary>
		/// Retrieves the projects associated with a report definition
		/// </summary>
		/// <param name="workspaceId">Unique identifier for the current workspace</param>
		/// <param name="reportDefinitionId">The report definition ID.</param>
		/// <returns>The list of associated projects</returns>
		public static List<DescriptiveEntity> GetAssociatedProjects(int workspaceId, int reportDefinitionId)
		{
			using (var context = GetDataContextForSelect())
			{
				// Only projects for this workspace and report definition are returned. ToList runs
				// the query before the context is disposed.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetAssociatedProjectsQuery, workspaceId, reportDefinitionId).ToList();
			}
		}

		/// <summary>
		/// Retrieves the executable report template by reportDefinitionId 
		/// </summary>
		/// <param name="reportDefinitionId"> - Primary key that uniquely identifies the record</param>
		/// <returns>The requested entity (if it exists) otherwise NULL</returns>
		/// <exception cref="SqlException">Generic data access exception</exception>
		public static string GetReportExecutableTemplate(int reportDefinitionId)
		{
			using (var context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetExecutableTemplate, reportDefinitionId);
			}
		}

		 /// <summary>
		/// Retrieves the list of entities that exist in a workspace
		/// </summary>
		/// <param name="workspaceId">Unique identifier for the current workspace</param>
		/// <returns>The list of associated entities</returns>
		/// <exception cref="SqlException">Generic data access exception</exception>
		public static List<IPublishableEntity> GetByWorkspaceId(int workspaceId)
		{
			using (var context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetEntityByWorkspaceId, workspaceId).ToList();
			}
		}

		/// <summary>
		/// Retrieves the list of entities that exist in a workspace
		/// </summary>
		/// <param name="sqlContext">relevant sql context</param>
		/// <param name="workspaceId">Unique identifier for the current workspace</param>
		/// <returns>The list of associated entities</returns>
		/// <exception cref="SqlException">Generic data access exception</exception>
		internal static List<IPublishableEntity> GetByWorkspaceId(SqlContext sqlContext, int workspaceId)
		{
			using (var context = GetDataContextForSelect(sqlContext))
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetEntityByWorkspaceId, workspaceId).ToList();
			}
		}

		/// <summary>
		/// Retrieves the list of custom reports available to a user
		/// </summary>
		/// <param name="userId">The user id for whom to retrieve reports</param>
		/// <param name="projectId">Id of project in which to restrict report retrieval, default value is 0 which means that no restriction is applied</param>
		/// <returns>List of short custom report description</returns>
		/// <exception cref="SqlException">Generic data access exception</exception>
		public static List<WorkspaceDescriptiveEntity> GetCustomReports(int userId, int projectId)
		{
			using (var context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetCustomReportsQuery, userId, projectId).ToList();
			}
		}
		#endregion

		#region Publish Methods

		/// <summary>
		///   Performs validation, saves a report, and publishes a report definition.
		/// </summary>
		/// <param name="userId">The user ID.</param>
		/// <param name="definition">
		/// The report definition to be saved.
		/// </param>
		/// <returns><see langword="null"/> if saving and publishing were performed successfully, otherwise a validation error string.</returns>
		public static string SaveAndPublish(
			int userId, ref ReportDefinition definition)
		{
			var deletedEntities = new List<PersistenceBase>();
			// The clone keeps the caller's pre-save state so it can be handed back if publishing
			// is refused.
			var originalDefinition = definition.Clone();
			using (var context = new SqlContext(true))
			{
				try
				{
					Binary rowVersion;
					using (var dataContext = GetDataContextForUpdate(context))
					{
						SaveReportDefinition(dataContext, definition, deletedEntities);
						dataContext.SubmitChanges();
						// The row version is taken after the save submit and before the deletes,
						// and it is passed to the publish procedure by ref.
						rowVersion = definition.RowVersion;
						DeleteEntityList(dataContext, deletedEntities);

						// An empty message means the procedure accepted the publish. Any other
						// text is a validation error.
						var msg = "";
						dataContext.ReportDefinitionPublish(
							userId,
							definition.WorkspaceId,
							definition.ReportDefinitionId,
							UserRole.PublishReports.RoleId,
							ref rowVersion,
							ref msg);

						// On a refusal the whole transaction is rolled back, including the saved
						// changes and deleted codes. The ref parameter is set back to the clone,
						// and the message is returned.
						if (msg != "")
						{
							context.RollbackTransaction();
							definition = originalDefinition;
							return msg;
						}
					}

					// These flags are set only after a successful publish. The row version
					// returned by the procedure replaces the one captured before it ran.
					definition.IsPublished = true;
					definition.RowVersion = rowVersion;
					definition.Reset();
				}
				catch (Exception ex)
				{
					context.HandleException(ex);
				}
			}
			// null means success. Validation failures return the message from the procedure
			// instead.
			return null;
		}

		/// <summary>
		///   Selects report definition codes that are outdated, and the names of the corresponding entities.
		/// </summary>
		/// <param name="workspaceId">The workspace ID.</param>
		/// <param name="reportDefinitionId">The report definition ID.</param>
		/// <returns>
		///   A dictionary of report definition code ID / entity name in key-value pairs.
		/// </returns>
		public static IDictionary<int, string> SelectOutdatedCodes(int workspaceId, int reportDefinitionId)
		{
			using (var context = GetDataContextForSelect())
			{
				var queryResult = (CompiledQueryExecutor.Execute(
					context,
					LinqQuery.GetOutdatedCodes,
					workspaceId, reportDefinitionId));
				IDictionary<int, string> result = new Dictionary<int, string>();
				// Dictionary.Add throws if the query yields the same code ID twice.
				foreach (var @object in queryResult) result.Add(@object);
				return result;
			}
		}
		 
		/// <summary>
		/// Saves a report definition which was just now copied from another report definition.
		/// <para>
		/// Note: Pre-populated report report definition codes are not supportd at this time along with
		/// this behavior. Only new report codes are supported (manually entered during creation).
		/// </para>
		/// </summary>
		/// <param name="context">Data context</param>
		/// <param name="definition">Report definition to copy</param>
		internal static void SaveForCopy(
			WorkspaceDataContext context, ReportDefinition definition)
		{
			// The deleted list starts empty and is discarded afterwards, so deleted codes are
			// never removed here. Submitting is left to the caller's context.
			SaveReportDefinition(context, definition, new List<PersistenceBase>(0));
		}

		#endregion // Publish Methods

		#region Helpers

		private static ReportDefinition AddProjectNameToEntity(ReportDefinition definition, string projectName)
		{
			definition.ProjectName = projectName;
			return definition;
		}

		private sealed class ReportDefinitionShort : ReportDefinition
		{
			/// <summary>
			/// Carries only the summary columns. No code list is set.
			/// </summary>
			public ReportDefinitionShort(int reportDefinitionId, int workspaceId, string reportDefinitionName, string description, bool isPublic, bool isPublished, int? projectId, string projectName)
			{
				Description = description;
				IsPublic = isPublic;
				IsPublished = isPublished;
				ProjectId = projectId;
				ProjectName = projectName;
				ReportDefinitionId = reportDefinitionId;
				ReportDefinitionName = reportDefinitionName;
				WorkspaceId = workspaceId;
				// Reset runs after every property is assigned, so the values set above become the
				// entity's starting state.
				Reset();
			}
		}

		public class IntegerResult
		{
			public int ProjectId { get; set; }
		}

		private static class LinqQuery
		{
			internal static readonly Expression<Func<WorkspaceDataContext, int, ReportDefinition>> GetByKey;
			internal static readonly Expression<Func<WorkspaceDataContext, int, ReportDefinition>> GetByIdQuery;
			internal static readonly Expression<Func<WorkspaceDataContext, int, string>> GetExecutableTemplate;
			internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<WorkspaceDescriptiveEntity>>> GetCustomReportsQuery;
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<IPublishableEntity>>> GetEntityByWorkspaceId;
			internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<KeyValuePair<int, string>>>> GetOutdatedCodes;
			internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<DescriptiveEntity>>> GetAssociatedProjectsQuery;
		}

		#endregion
	};
};
