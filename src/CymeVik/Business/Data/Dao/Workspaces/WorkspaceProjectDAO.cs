using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	/// <summary>
	/// Data Access Object class for WorkspaceProject
	/// </summary>
	public static class WorkspaceProjectDAO
	{
		#region Delete Methods

		/// <summary>
		/// Delete WorkspaceProject from database
		/// </summary>
		/// <param name="workspaceId">Argument of type int</param>
		/// <param name="projectId">Argument of type int</param>
		/// <param name="context">SqlContext object</param>
		public static void Delete(int workspaceId, int projectId, SqlContext context = null)
		{
			// DeleteCustom always returns false, so deletion always continues to the default path
			// below.
			if (DeleteCustom(workspaceId, projectId, context))
				return;

			// The lookup runs in its own select context, outside the caller's context. If no link
			// exists, the method returns without error.
			WorkspaceProject obj = GetByKey(workspaceId, projectId, int.MaxValue);
			if (obj == null) return;
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			DeleteWorkspaceProject(obj, deletedEntities);

			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (var session = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(session, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Delete WorkspaceProject from database
		/// </summary>
		/// <param name="entity">WorkspaceProject object to be deleted</param>
		/// <param name="context">SqlContext object</param>
		public static void Delete(WorkspaceProject entity, SqlContext context = null)
		{
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteWorkspaceProject(entity, deletedEntities);

			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (var session = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(session, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Delete list of WorkspaceProject objects
		/// </summary>
		/// <param name="list">List of WorkspaceProject objects</param>
		/// <param name="deletedEntities">Referenceto entity list of entities to be deleted</param>
		internal static void DeleteWorkspaceProjectList(IEnumerable<WorkspaceProject> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
			{
				DeleteWorkspaceProject(entity, deletedEntities);
			}
		}




		/// <summary>
		/// Prepare for delete operation
		/// </summary>
		/// <param name="entity">WorkspaceProject object</param>
		/// <param name="deletedEntities">Reference to the list of entities to be deleted</param>
		internal static void DeleteWorkspaceProject(WorkspaceProject entity, List<PersistenceBase> deletedEntities)
		{
			// This only queues the entity; the actual delete happens later in DeleteEntityList.
			deletedEntities.Add(entity);
		}

		#endregion

		#region Save Methods

		/// <summary>
		/// Save
		/// </summary>
		/// <param name="entity">WorkspaceProject object to be saved</param>
		/// <param name="context">SqlContext object</param>
		public static void Save(WorkspaceProject entity, SqlContext context = null)
		{
			// SaveCustom always returns false, so the default save path always runs.
			if (SaveCustom(entity, context))
				return;

			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (var session = GetDataContextForUpdate(sqlContext))
					{
						SaveWorkspaceProject(session, entity, deletedEntities);
						// The inserts and updates are submitted before any queued deletes run. In
						// this method the delete list is never filled, so the delete step does
						// nothing here.
						session.SubmitChanges();
						DeleteEntityList(session, deletedEntities);
					}

					// Reset runs only after a successful submit. If an exception is raised, the
					// entity keeps its pending state.
					entity.Reset();
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}



		/// <summary>
		/// Save WorkspaceProject list
		/// </summary>
		/// <param name="context">Datacontext</param>
		/// <param name="list">List of objects to be saved</param>
		/// <param name="deletedEntities">Reference to entity list to be deleted</param>
		public static void SaveWorkspaceProjectList(WorkspaceDataContext context, EntitySet<WorkspaceProject> list, List<PersistenceBase> deletedEntities)
		{
			foreach (WorkspaceProject entity in list)
			{
				SaveWorkspaceProject(context, entity, deletedEntities);
			}
		}

		/// <summary>
		/// Save WorkspaceProject
		/// </summary>
		/// <param name="context">DataContext object</param>
		/// <param name="entity">WorkspaceProject object to be saved</param>
		/// <param name="deletedEntities">Reference to entity list to be deleted</param>
		internal static void SaveWorkspaceProject(WorkspaceDataContext context, WorkspaceProject entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert())
			{
				context.WorkspaceProject.InsertOnSubmit(entity);
			}
			else
			{
				// Passing IsModified means a modified entity is attached as changed and gets an
				// UPDATE on submit. An unmodified one is attached unchanged and produces no
				// statement.
				context.WorkspaceProject.Attach(entity, entity.IsModified);
			}
		}

		#endregion

		#region Misc.Methods

		internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in deletedEntities)
			{
				// Entities handed in here may come from a non-tracking select context, so each one
				// is attached before it is marked for deletion. Each delete is submitted on its
				// own, one round trip per entity.
				context.GetTable(entity.GetEntityType()).Attach(entity);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				context.SubmitChanges();
			}
		}

		#endregion

		#region Linq Methods
		
		/// <summary>
		/// Get WorkspaceProject object by Key
		/// </summary>
		/// <param name="workspaceId">Argument of type int</param>
		/// <param name="projectId">Argument of type int</param>
		/// <param name="childDepth">Depth of child objects to be loaded</param>
		/// <returns>WorkspaceProject</returns>
		public static WorkspaceProject GetByKey(int workspaceId, int projectId, int childDepth)
		{
			using (var db = GetDataContextForSelect())
			{
				db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				// Returns null when no link matches the workspace and project pair, and throws if
				// more than one row matches.
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetByKey, workspaceId, projectId);
			}
		}

		/// <summary>
		/// Set the default fetched children to be loaded
		/// </summary>
		/// <param name="childDepth">Child depth</param>
		/// <returns>DataLoadOptions object</returns>
		static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Every positive child depth collapses to 0, so all positive depths share one cache
			// entry; negative depths are left as they are and get their own entries.
			if (childDepth > 0) childDepth = 0;
			var options = LoadOptionsCache.Get("WorkspaceProjectDAO", childDepth);
			if (options != null) return options;

			options = new DataLoadOptions();

			// The value returned by Add is kept rather than the local instance, so callers use
			// whichever options object the cache holds for this key.
			options = LoadOptionsCache.Add("WorkspaceProjectDAO", childDepth, options);
			return options;
		}
		#endregion

		#region Linq Compiled Queries

		static class LinqQuery
		{
			internal readonly static Expression<Func<WorkspaceDataContext, int, int, WorkspaceProject>> GetByKey =
				(db, workspaceId, projectId) => db.WorkspaceProject.SingleOrDefault(alias => alias.WorkspaceId == workspaceId && alias.ProjectId == projectId);


			/// <summary>
			/// No join is made here, so ProjectName and HasData are not filled on the returned
			/// links.
			/// </summary>
			internal readonly static Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceProject>>> GetListForWorkspaceNoWhereUsed =
				(db, workspaceId) => db.WorkspaceProject.Where(wp => wp.WorkspaceId == workspaceId);

			/// <summary>
			/// This is an inner join, so links whose project row is absent are left out. Each
			/// returned link carries the project name and has HasData set to true.
			/// </summary>
			internal readonly static Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceProject>>> GetListForWorkspace =
				(db, workspaceId) => db.WorkspaceProject.Join(db.Project, wp => wp.ProjectId, p => p.ProjectId, (wp, p) => new { wp, p }).
				                     Where(
				                     	wp => wp.wp.WorkspaceId == workspaceId).Select(
				                     	p => SetExtendedProperties(p.wp, p.p.ProjectName, true));
		}
		#endregion

		

		#region Get Data Contexts Methods

		/// <summary>
		/// Get DataContext object for update
		/// </summary>
		/// <returns>WorkspaceDataContext object</returns>
		static WorkspaceDataContext GetDataContextForUpdate()
		{
			var context = new WorkspaceDataContext();

			// With deferred loading off, related objects are never fetched lazily. Anything not
			// loaded up front stays unloaded.
			context.DeferredLoadingEnabled = false;

			return context;
		}

		/// <summary>
		/// Get DataContext object for update
		/// </summary>
		/// <param name="sqlContext">SqlContext object</param>
		/// <returns>WorkspaceDataContext object</returns>
		static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			// A null context falls back to a fresh context with its own connection and no shared
			// transaction.
			if (sqlContext == null) return GetDataContextForUpdate();
			var context = new WorkspaceDataContext(sqlContext.Connection);

			// The data context joins the caller's connection and transaction, so its commands
			// commit or roll back with the outer work.
			context.Transaction = sqlContext.Transaction;
			context.DeferredLoadingEnabled = false;

			return context;
		}
		/// <summary>
		/// Get DataContext object for select queries
		/// </summary>
		/// <returns>WorkspaceDataContext object</returns>
		static WorkspaceDataContext GetDataContextForSelect()
		{
			// With tracking off, returned entities are detached and read-only for this context.
			// They can later be attached to an update context.
			var context = new WorkspaceDataContext
			              {
			              	ObjectTrackingEnabled = false
			              };

			return context;
		}

		/// <summary>
		/// Get DataContext object for select queries
		/// </summary>
		/// <param name="sqlContext">SqlContext object</param>
		/// <returns>WorkspaceDataContext object</returns>
		static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null) return GetDataContextForSelect();
			var context = new WorkspaceDataContext(sqlContext.Connection)
			              {
			              	ObjectTrackingEnabled = false
			              };

			// Reads join the caller's transaction, so they can see its uncommitted changes.
			context.Transaction = sqlContext.Transaction;

			return context;
		}
		#endregion

		#region Hooks

		#region WorkspaceProject Methods

		/// <summary>
		/// Get WorkspaceProject list
		/// </summary>
		/// <returns>WorkspaceProject List</returns>
		public static List<WorkspaceProject> GetList(int workspaceId)
		{
			using (var db = GetDataContextForSelect())
			{
				// ToList runs the query before the context is disposed. A lazy sequence would be
				// read after the connection is gone.
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetListForWorkspace, workspaceId).ToList();
			}
		}

		/// <summary>
		/// Get WorkspaceProject list
		/// </summary>
		/// <returns>WorkspaceProject List</returns>
		internal static List<WorkspaceProject> GetListWithoutWhereUsed(SqlContext sqlContext, int workspaceId)
		{
			using (var db = GetDataContextForSelect(sqlContext))
			{
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetListForWorkspaceNoWhereUsed, workspaceId).ToList();
			}
		}

		internal static void SaveForCopy(WorkspaceDataContext context, WorkspaceProject workspaceProject)
		{
			// Nothing is submitted here. The caller must call SubmitChanges on the same context,
			// and the throwaway delete list is ignored.
			SaveWorkspaceProject(context, workspaceProject, new List<PersistenceBase>(0));
		}


		#endregion

		static bool DeleteCustom(int workspaceId, int projectId, SqlContext sqlContext)
		{
			return false;
		}

		/// <summary>
		/// Get load options for LINQ queries
		/// </summary>
		/// <param name="sourceMethod">Auxiliary parameter for custom methods to force different load options accorded to the need</param>
		/// <param name="childDepth">Argument to decide the type of fetch.</param>
		/// <returns>DataLoadOptions object to be used in LINQ queries</returns>
		static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		static bool SaveCustom(WorkspaceProject obj, SqlContext context)
		{
			return false;
		}

		/// <summary>
		/// Method to set WorkspaceProject dependent properties
		/// </summary>
		/// <param name="workspaceProject"></param>
		/// <param name="projectName"></param>
		/// <param name="hasData"></param>
		/// <returns></returns>
		static WorkspaceProject SetExtendedProperties(WorkspaceProject workspaceProject, string projectName, bool hasData)
		{
			workspaceProject.ProjectName = projectName;
			workspaceProject.HasData = hasData;

			return workspaceProject;
		}
		#endregion
	}
}
