using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.DataSets;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	/// <summary>
	/// Data Access Object for deleting, saving, and retrieving Workspace
	/// </summary>
	public static class WorkspaceDAO
	{
		#region Delete methods

		/// <summary>
		/// Deletes the Workspace with the specified workspaceId from the database
		/// ===========================================================
		/// REMOVING CLASS from Workspace HIERARCHY
		/// ===========================================================
		/// Because of the way the delete code works, there may be special considerations when
		/// removing a class from the Workspace hierarchy.  If one or more of the child objects, 
		/// has a foreign key to the class being deleted, then the child object will also need 
		/// to be deleted.  If the foreign key points to the class being deleted then the child 
		/// object should be part of the delete graph.
		/// </summary>
		/// <param name="workspaceId">workspaceId of the Workspace to delete</param>
		/// <param name="context">Optional sql context to use for transaction support</param>
		public static void Delete(int workspaceId, SqlContext context = null)
		{
			// This calls the stored procedure dbo.WorkspaceDelete inside the caller's context when
			// one is given. It always returns true, so this method ends here.
			if(DeleteCustom(workspaceId, context))
				return;
			// get the Workspace with the full graph
			var entity = GetByKey(workspaceId, int.MaxValue);
			if(entity == null)
				return;
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteWorkspace(entity, deletedEntities);
			// The second constructor argument asks for a transactional context. When a caller's
			// context is passed, the work joins that context; HandleException decides whether to
			// roll back and rethrow.
			using(SqlContext sqlContextLocal = new SqlContext(context, true))
			{
				try
				{
					using(var db = GetDataContextForUpdate(sqlContextLocal))
					{
						DeleteEntityList(db, deletedEntities);
					}
				}
				catch(Exception error)
				{
					sqlContextLocal.HandleException(error);
				}
			}
		}

		/// <summary>
		/// Deletes the specified Workspace from the database
		/// 
		/// !!! WARNING !!!
		/// ===========================================================
		/// REMOVING CLASS from Workspace HIERARCHY
		/// ===========================================================
		/// Because of the way the delete code works, there may be special considerations when
		/// removing a class from the Workspace hierarchy.  If one or more of the child objects, 
		/// has a foreign key to the class being deleted, then the child object will also need 
		/// to be deleted.  If the foreign key points to the class being deleted then the child 
		/// object should be part of the delete graph.
		/// </summary>
		/// <param name="entity">The Workspace to delete</param>
		/// <param name="context">Optional sql context to use for transaction support</param>
		public static void Delete(Workspace entity, SqlContext context = null)
		{
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteWorkspace(entity, deletedEntities);
			using(SqlContext sqlContextLocal = new SqlContext(context, true))
			{
				try
				{
					using(var db = GetDataContextForUpdate(sqlContextLocal))
					{
						DeleteEntityList(db, deletedEntities);
					}
				}
				catch(Exception error)
				{
					sqlContextLocal.HandleException(error);
				}
			}
		}
		/// <summary>
		/// Deletes the Workspace list from the database
		/// </summary>
		/// <param name="list">The Workspace list to delete</param>
		/// <param name="deletedEntities">Running list of entities to bve deleted</param>
		internal static void DeleteWorkspaceList(IEnumerable<Workspace> list, List<PersistenceBase> deletedEntities)
		{
			foreach(Workspace entity in list)
			{
				DeleteWorkspace(entity, deletedEntities);
			}
		}

		/// <summary>
		/// Deletes the Workspace from the database
		/// </summary>
		/// <param name="entity">The Workspace to delete</param>
		/// <param name="deletedEntities">Running list of entities to bve deleted</param>
		internal static void DeleteWorkspace(Workspace entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}
		#endregion

		#region Save

		/// <summary>
		/// Saves ( update, insert ) the Workspace to the database
		/// 
		/// !!! WARNING !!!
		/// ===========================================================
		/// REMOVING CLASS from Workspace HIERARCHY
		/// ===========================================================
		/// Because of the way the save code works, there may be special considerations when
		/// removing a class from the Workspace hierarchy.  If one or more of the child objects, 
		/// has a foreign key to the class being removed, then the child object will also need 
		/// to be deleted.  If the foreign key points to the class being removed then the child 
		/// object should be part of the delete graph.
		/// 
		/// !!!!!
		/// !!! WARNING !!!
		/// ===========================================================
		/// REMOVING FOREIGN KEY
		/// ===========================================================
		/// Because of the way the save code works, there may be special considerations when
		/// removing a foreign key field.  If one or more of the Unidirectional parentHierarchy
		/// children has a foreign key to the foreign key being removed, and foreign
		/// network is not positive to be acyclic, then those reference must first be set to 
		/// null before deleting the target.  This code does NOT have the ability to figure out
		/// the correct insert/update/delete order to solve foreign network with cycles.
		/// </summary>
		/// <param name="entity">The Workspace to save</param>
		/// <param name="context">Optional sql context to use for transaction support</param>
		public static void Save(Workspace entity, SqlContext context = null)
		{
			// SaveCustom always throws, so this generic save never reaches the code below;
			// workspaces are saved through Save(userId, workspace) or SaveForCopy.
			if(SaveCustom(entity, context))
				return;
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			using(SqlContext sqlContextLocal = new SqlContext(context, true))
			{
				try
				{
					using(var db = GetDataContextForUpdate(sqlContextLocal))
					{
						SaveWorkspace(db, entity, deletedEntities);
						// Inserts and updates are submitted before any deletes, so rows added in
						// this save exist before the entities collected for deletion are removed.
						db.SubmitChanges();
						DeleteEntityList(db, deletedEntities);
					}
					entity.Reset();
				}
				catch(Exception error)
				{
					sqlContextLocal.HandleException(error);
				}
			}
		}

		/// <summary>
		/// Saves ( update, insert ) the Workspace list to the database
		/// </summary>
		/// <param name="context">data context to use for update</param>
		/// <param name="list">The Workspace list to save</param>
		/// <param name="deletedEntities">Running list of entities to bve deleted</param>
		public static void SaveWorkspaceList(WorkspaceDataContext context, EntitySet<Workspace> list, List<PersistenceBase> deletedEntities)
		{
			foreach(Workspace entity in list)
			{
				SaveWorkspace(context, entity, deletedEntities);
			}
		}

		/// <summary>
		/// Saves ( update, insert ) the Workspace to the database
		/// </summary>
		/// <param name="context">data context to use for update</param>
		/// <param name="entity">The Workspace to save</param>
		/// <param name="deletedEntities">Running list of entities to bve deleted</param>
		internal static void SaveWorkspace(WorkspaceDataContext context, Workspace entity, List<PersistenceBase> deletedEntities)
		{
			if(entity.IsInsert())
			{
				context.Workspace.InsertOnSubmit(entity);
			}
			else
			{
				// The second argument tells LINQ to SQL whether to treat the detached entity as
				// changed. When it is false, the attach issues no UPDATE.
				context.Workspace.Attach(entity, entity.IsModified);
			}
		}

		#endregion

		#region Delete entity from the database

		/// <summary>
		/// Deletes the entities from the database
		/// </summary>
		/// <param name="context">data context to use for querying and updating</param>
		/// <param name="deletedEntities">Running list of entities to be deleted</param>
		internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach(PersistenceBase entity in deletedEntities)
			{
				// Each entity is attached as unmodified and then marked for delete, so the context
				// can issue a DELETE for an object it did not load. The entity table is resolved
				// at run time from GetEntityType.
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				// Submitting after each entity deletes rows one at a time in list order. Children
				// must therefore be added to the list before the parents they reference, or a
				// foreign key will reject the delete. An empty list submits nothing.
				context.SubmitChanges();
			}
		}

		#endregion

		#region Get methods

		/// <summary>
		/// Returns the Workspace with the specified workspaceId
		/// </summary>
		/// <param name="workspaceId">The id of the Workspace to retrieve</param>
		/// <param name="childDepth">The number of child association levels to load</param>
		/// <returns>The Workspace with the specified workspaceId</returns>
		public static Workspace GetByKey(int workspaceId, int childDepth)
		{
			using(var db = GetDataContextForSelect())
			{
				db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				Workspace returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, Workspace>(
				db, LinqQuery.GetByKey, workspaceId);
				return returnValue;
			}
		}

		#endregion

		#region Declare LinqQuery 

		/// <summary>
		/// This internal class holds all the Compiled LINQ queries
		/// </summary>
		private static class LinqQuery
		{
			/// <summary>
			/// Compiled LINQ query to retrieve Workspace with the specified workspaceId
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, Workspace>> GetByKey =
				(db, workspaceId) =>
					db.Workspace.SingleOrDefault(alias => alias.WorkspaceId == workspaceId);

			/// <summary>
			/// Compiled LINQ query that requests the Count of the Project Exclusive
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, int>> GetCountExclusiveQuery =
				(WorkspaceDataContext db, int projectId) =>
					db.WorkspaceProject.Count(w => w.ProjectId == projectId && !db.WorkspaceProject.Any(w2 => w2.WorkspaceId == w.WorkspaceId && w2.ProjectId != projectId));

			/// <summary>
			/// Compiled LINQ query that requests the Count of the Project Shared
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, int>> GetCountSharedQuery =
				(WorkspaceDataContext db, int projectId) =>
					db.WorkspaceProject.Count(w => w.ProjectId == projectId && db.WorkspaceProject.Any(w2 => w2.WorkspaceId == w.WorkspaceId && w2.ProjectId != projectId));

			/// <summary>
			/// Compiled LINQ query to retrieve Workspace with the specified customerId
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, int, int?, IQueryable<DisplayWorkspace>>> GetEnityForDisplayByCustomerId =
				(db, userId, customerId, projectId) =>
				db.Workspace.Where
					(
						w => w.CustomerId == customerId && 
							( projectId == null || db.WorkspaceProject.Any( wp => wp.WorkspaceId == w.WorkspaceId && wp.ProjectId == projectId) )  && 
							(
							db.WorkspaceUser.Any(wu => wu.WorkspaceId == w.WorkspaceId && wu.UserId == userId)
							||
							(
								w.IsPublic &&
								(
									db.UserProjectSiteRole.Any
									(r => r.UserId == userId &&
											db.Project.Any(p => p.CustomerId == customerId && r.ProjectId == p.ProjectId) && 
											r.RoleId == UserRole.DatasetManagement.RoleId &&
											(r.ExpirationDate == null || r.ExpirationDate > DateTime.Now)
									)
									||
									db.WorkspaceUser.Any(wu => wu.UserId == userId &&
										db.Workspace.Any(w2 => w2.CustomerId == customerId && w2.WorkspaceId == wu.WorkspaceId))
								)
							)
							)
						)
				.OrderBy(w => w.WorkspaceName)
				.Select(w => new DisplayWorkspace()
				{
					Description = w.Description,
					EntityId = w.WorkspaceId,
					IsActive = w.IsActive,
					IsPublic = w.IsPublic,
					Name = w.WorkspaceName,
					ProjectCount = db.WorkspaceProject.Count( wp2 => wp2.WorkspaceId == w.WorkspaceId )
				}
				);

			/// <summary>
			/// Compiled LINQ query to retrieve Workspace with the specified userId
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<Workspace>>> GetEnityForUser =
				(db, userId) =>
				db.Workspace.Where(w => db.WorkspaceUser.Any(wu => wu.WorkspaceId == w.WorkspaceId && wu.UserId == userId))
				.OrderBy(w => w.WorkspaceName);

			/// <summary>
			/// Compiled LINQ query to retrieve Workspace with the specified customerId
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<Workspace>>> GetEnityForCustomer =
				( db, customerId ) =>
				db.Workspace.Where(w => w.CustomerId == customerId )
				.OrderBy(w => w.WorkspaceName);

			/// <summary>
			/// Compiled LINQ query to retrieve a list WorkspaceDataSet for a Workspace
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceDataSet>>> GetWorkspaceDataSetList =
				(db, workspaceId) =>
				db.DataSet.Join(db.Project,
						ds => ds.ProjectId,
						p => p.ProjectId,
						(ds, p) => new {ds, p})
					.Where(x => x.ds.WorkspaceId == workspaceId)
					.Select(x => new WorkspaceDataSet(
													workspaceId,
													x.ds.ProjectId,
													x.ds.DataSetId,
													x.ds.DataSetName,
													x.ds.Description,
													x.p.ProjectName,
													db.DataViewDefinition.Any(dvd => dvd.DataSetId == x.ds.DataSetId)
													));

			/// <summary>
			/// Compiled LINQ query to retrieve a list WorkspaceDataSet for a Workspace
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceDataSet>>> GetWorkspaceDataSetsWithOnlyFixedIntervals =
				(db, workspaceId) =>
				db.DataSet.Join(db.Project,
						ds => ds.ProjectId,
						p => p.ProjectId,
						(ds, p) => new {ds, p})
					.Where(
								x => x.ds.WorkspaceId == workspaceId &&
								!db.DataSetInterval.Any(
								dsi => dsi.DataSetId == x.ds.DataSetId &&
								db.Interval.Any(i => i.IntervalId == dsi.IntervalId && i.IntervalTypeId != (int)IntervalType.Fixed)
								)
						)
					.Select(x => new WorkspaceDataSet(
													workspaceId,
													x.ds.ProjectId,
													x.ds.DataSetId,
													x.ds.DataSetName,
													x.ds.Description,
													x.p.ProjectName,
													false
													));

			/// <summary>
			/// Compiled LINQ query to retrieve a list UsingEntityWithParent for Datasets for a workspace
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsed =
				(db, dataSetId) =>
					db.DataViewDefinition.Where(dvd => dvd.DataSetId == dataSetId)
						.Select(dvd => new UsingEntityWithParent(-1, "", EntityType.UnKnown, dvd.DataViewDefinitionId, dvd.DataViewDefinitionName, EntityType.DataView));

			/// <summary>
			/// Compiled LINQ query to retrieve a WorkspaceEntity for a Workspace and code
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, string, WorkspaceEntity>> GetEntityByCode =
				(db, workspaceId, code) =>
				(
					db.ChartDefinition
						.Where(entity => entity.Code == code && entity.WorkspaceId == workspaceId)
						.Select(entity => new WorkspaceEntity(entity.ChartDefinitionId, WorkspaceEntityType.Chart, entity.Code, entity.ChartDefinitionName))
					.Concat
					(
						db.DataViewDefinition
						.Where(entity => entity.Code == code && entity.WorkspaceId == workspaceId)
						.Select(entity => new WorkspaceEntity(entity.DataViewDefinitionId, WorkspaceEntityType.DataView, entity.Code, entity.DataViewDefinitionName))
					)
					.Concat
					(
						db.FileDefinition
						.Where(entity => entity.Code == code && entity.WorkspaceId == workspaceId)
						.Select(entity => new WorkspaceEntity(entity.FileDefinitionId, WorkspaceEntityType.File, entity.Code, entity.FileDefinitionName))
					)
					.Concat
					(
						db.TableDefinition
						.Where(entity => entity.Code == code && entity.WorkspaceId == workspaceId)
						.Select(entity => new WorkspaceEntity(entity.TableDefinitionId, WorkspaceEntityType.Table, entity.Code, entity.TableDefinitionName))
					)
				)
				.FirstOrDefault();

		}
		#endregion

		#region Custom Code

		/// <summary>
		/// Calls a custom stored delete procedure named WorkspaceDelete
		/// </summary>
		/// <param name="workspaceId">workspaceId of the Workspace to delete</param>
		/// <param name="context">Optional sql context to use for transaction support</param>
		private static bool DeleteCustom(int workspaceId, SqlContext context)
		{
			using(var db = GetDataContextForUpdate(context))
			{
				// The id is passed through ExecuteCommand's {0} placeholder, which LINQ to SQL
				// turns into a SQL parameter rather than text spliced into the command.
				db.ExecuteCommand("EXEC dbo.WorkspaceDelete @WorkspaceId={0}", workspaceId);
			}
			return true;
		}

		/// <summary>
		/// Saves the Workspace and, when it is new, assigns the saving user to it
		/// </summary>
		/// <param name="userId">The user saving the Workspace</param>
		/// <param name="workspace">The Workspace to save</param>
		public static void Save(int userId, Workspace workspace)
		{
			// Read before saving, because after SubmitChanges the entity is no longer an insert
			// and the creator assignment would be skipped.
			bool isInsert = workspace.IsInsert();
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>(0);
			using(SqlContext sqlContextLocal = new SqlContext(true))
			{
				try
				{
					using(var db = GetDataContextForUpdate(sqlContextLocal))
					{
						SaveWorkspace(db, workspace, deletedEntities);
						// The first submit runs the INSERT, which fills in workspace.WorkspaceId;
						// the WorkspaceUser built below needs that generated id.
						db.SubmitChanges();
						if(isInsert)
						{
							WorkspaceUser workspaceUser = new WorkspaceUser();
							// This relies on the id assigned by the preceding SubmitChanges.
							// Moving this before that call would link the user to id 0.
							workspaceUser.WorkspaceId = workspace.WorkspaceId;
							workspaceUser.UserId = userId;
							WorkspaceUserDAO.SaveWorkspaceUser(db, workspaceUser, deletedEntities);
							db.SubmitChanges();
						}
					}
					// Reset runs only after both submits succeed inside the transactional context,
					// so a failure leaves the entity's insert and modified state untouched for a
					// retry.
					workspace.Reset();
				}
				catch(Exception error)
				{
					sqlContextLocal.HandleException(error);
				}
			}
		}

		/// <summary>
		/// Saves a copied Workspace and assigns the copying user to it
		/// </summary>
		/// <param name="context">data context to use for update</param>
		/// <param name="userId">The user copying the Workspace</param>
		/// <param name="workspace">The new Workspace to save</param>
		internal static void SaveForCopy(WorkspaceDataContext context, int userId, Workspace workspace)
		{
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>(0);
			SaveWorkspace(context, workspace, deletedEntities);
			// As in Save(userId, workspace), this submit must come first so the copied workspace
			// has its generated id before the WorkspaceUser row is created. The caller owns the
			// context and its transaction.
			context.SubmitChanges();
			WorkspaceUser workspaceUser = new WorkspaceUser();
			workspaceUser.WorkspaceId = workspace.WorkspaceId;
			workspaceUser.UserId = userId;
			WorkspaceUserDAO.SaveWorkspaceUser(context, workspaceUser, deletedEntities);
			context.SubmitChanges();
		}

		/// <summary>
		/// Blocks the generic save; Save(userId, workspace) is to be used instead
		/// </summary>
		private static bool SaveCustom(Workspace workspace, SqlContext context)
		{
			// This makes Save(entity, context) unusable. Callers must go through Save(userId,
			// workspace) so that a new workspace always gets its creator as a WorkspaceUser.
			throw new Exception("This Save method should not be called");
		}

		#endregion

		#region Utils
		/// <summary>
		/// Returns a inputted DataLoadOptions
		/// </summary>
		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		/// <summary>
		/// Returns a cached DataLoadOptions for this DAO. If one doesn't exist then it will create one.
		/// </summary>
		/// <param name="childDepth">0 means don't load any of the child associations.
		/// 1 means load one level of child associations.
		/// N means load N levels of child associations.</param>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Any positive depth is clamped to 0, so every caller, including the int.MaxValue
			// callers, gets the same single cache entry and an empty DataLoadOptions.
			if(childDepth > 0) childDepth = 0;

			DataLoadOptions options = LoadOptionsCache.Get("WorkspaceDAO", childDepth);
			if(options != null)
				return options;

			options = new DataLoadOptions();
			// The value returned by LoadOptionsCache.Add is used rather than the local instance,
			// so callers share whatever instance the cache holds for this key.
			options = LoadOptionsCache.Add("WorkspaceDAO", childDepth, options);
			return options;
		}

		/// <summary>
		/// This method returns a DataContext object that can then be used to update the database
		/// </summary>
		private static WorkspaceDataContext GetDataContextForUpdate()
		{
			var db = new WorkspaceDataContext();
			// Deferred loading is off, so navigating an unloaded association does not trigger a
			// hidden query after the context is disposed.
			db.DeferredLoadingEnabled = false;
			return db;
		}

		/// <summary>
		/// This method returns a DataContext object that can then be used to update the database
		/// </summary>
		/// <param name="sqlContext">The SqlContext object to use to update the data.</param>
		private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if(sqlContext == null)
			{
				return GetDataContextForUpdate();
			}
			WorkspaceDataContext db = new WorkspaceDataContext(sqlContext.Connection);
			// The context shares the SqlContext's connection and transaction, so its reads and
			// writes commit or roll back together with the caller's other work.
			db.Transaction = sqlContext.Transaction;
			db.DeferredLoadingEnabled = false;
			return db;
		}

		/// <summary>
		/// This method returns a DataContext object that can then be used to query the database
		/// </summary>
		private static WorkspaceDataContext GetDataContextForSelect()
		{
			var db = new WorkspaceDataContext();
			// Object tracking is off for reads, so returned entities are detached and cannot be
			// submitted through this context.
			db.ObjectTrackingEnabled = false;
			return db;
		}

		/// <summary>
		/// This method returns a DataContext object that can then be used to query the database
		/// </summary>
		/// <param name="sqlContext">The SqlContext object to use to query data</param>>
		private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if(sqlContext == null)
			{
				return GetDataContextForSelect();
			}
			WorkspaceDataContext db = new WorkspaceDataContext(sqlContext.Connection);
			db.Transaction = sqlContext.Transaction;
			db.ObjectTrackingEnabled = false;
			return db;
		}

		#endregion

		#region Additional methods

		/// <summary>
		/// Returns the count of Workspaces in EXCLUSIVE RELATION to the specified projectId
		/// </summary>
		/// <param name="projectId">The id of the project to check in EXCLUSIVE RELATION for the Workspace</param>
		/// <param name="sqlContext">The SqlContext object to use to query data</param>
		/// <returns>The count of Workspaces</returns>
		public static int GetCountOfExclusive(int projectId, SqlContext sqlContext = null)
		{
			using(var db = GetDataContextForSelect(sqlContext))
			{
				int returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, int>(
					db, LinqQuery.GetCountExclusiveQuery, projectId);
				return returnValue;
			}
		}

		/// <summary>
		/// Returns the count of Workspaces in SHARED RELATION to the specified projectId
		/// </summary>
		/// <param name="projectId">The id of the project to check in SHARED RELATION for the Workspace</param>
		/// <param name="sqlContext">The SqlContext object to use to query data</param>
		/// <returns>The count of Workspaces</returns>
		public static int GetCountOfShared(int projectId, SqlContext sqlContext = null)
		{
			using(var db = GetDataContextForSelect(sqlContext))
			{
				int returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, int>(
					db, LinqQuery.GetCountSharedQuery, projectId);
				return returnValue;
			}
		}

		/// <summary>
		/// Returns the Workspace with the specified workspaceId
		/// </summary>
		/// <param name="workspaceId">The id of the Workspace to retrieve</param>
		/// <returns>The Workspace with the specified workspaceId</returns>
		internal static Workspace GetByKey(
			SqlContext sqlContext, int workspaceId)
		{
			using(var db = GetDataContextForSelect(sqlContext))
			{
				db.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
				Workspace returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, Workspace>(
				db, LinqQuery.GetByKey, workspaceId);
				return returnValue;
			}
		}

		/// <summary>
		/// Returns the Workspaces of a customer that the user may see
		/// </summary>
		/// <param name="userId">Current user Id</param>
		/// <param name="customerId">The id of the customer to retrieve Workspaces for</param>
		/// <param name="projectId">The optional id of the project to retrieve Workspaces for</param>
		/// <returns>The list of DisplayWorkspace</returns>
		public static List<DisplayWorkspace> GetList(int userId, int customerId, int? projectId)
		{
			using(var db = GetDataContextForSelect())
			{
				var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, int, int?, IQueryable<DisplayWorkspace>>(
					db, LinqQuery.GetEnityForDisplayByCustomerId, userId, customerId, projectId).ToList();
				return returnValue;
			}
		}
		/// <summary>
		/// Returns the workspace for a given user.  This method is called to enforce security on GetAll() when
		/// the current user is a customer admin or other role that doesn't have access to all workspaces
		/// </summary>
		/// <param name="userId">Current user Id</param>
		/// <returns>The list of Workspaces</returns>
		public static List<Workspace> GetUserList(int userId)
		{
			using(var db = GetDataContextForSelect())
			{
				var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<Workspace>>(
					db, LinqQuery.GetEnityForUser, userId ).ToList();
				return returnValue;
			}
		}
		/// <summary>
		/// Returns the workspace for a given customer.  This method is called to enforce security on GetAll() when
		/// the current user is a customer admin or other role that doesn't have access to all workspaces
		/// </summary>
		/// <param name="customerId">The id of the customer</param>
		/// <returns>The list of Workspaces</returns>
		public static List<Workspace> GetCustomerList(int customerId)
		{
			using(var db = GetDataContextForSelect())
			{
				var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<Workspace>>(
					db, LinqQuery.GetEnityForCustomer, customerId).ToList();
				return returnValue;
			}
		}


		/// <summary>
		/// Copy a workspace
		/// </summary>
		/// <param name="userId">The user copying</param>
		/// <param name="workspaceId">Workspace to copy</param>
		/// <param name="copyUsers">copy user assignments from old to new workspace</param>
		/// <returns>The Id of the new Workspace</returns>
		public static int Copy(int userId, int workspaceId, bool copyUsers)
		{
			WorkspaceCopier copier = new WorkspaceCopier(userId, workspaceId, copyUsers);
			using (SqlContext sqlContextLocal = new SqlContext(true))
			{
				try
				{
					using(var db = GetDataContextForUpdate(sqlContextLocal))
					{
						copier.Copy(db, sqlContextLocal);
					}
				}
				catch (Exception error)
				{
					sqlContextLocal.HandleException(error);
				}
			}
			// When the copy fails and HandleException does not rethrow, this returns whatever
			// NewWorkspaceId the copier holds.
			return copier.NewWorkspaceId;
		}

		/// <summary>
		/// This method returns a DataContext object that can then be used to query the database
		/// </summary>
		/// <param name="sqlContext">The SqlContext object to use to query data</param>>
		internal static WorkspaceDataContext GetWorkspaceDataContextForSelect(SqlContext sqlContext)
		{
			return GetDataContextForSelect(sqlContext);
		}

		/// <summary>
		/// Returns the list of WorkspaceDataSet for the specified workspaceId
		/// </summary>
		/// <param name="workspaceId">The workspaceId of the Workspace</param>
		/// <returns>The list of WorkspaceDataSet for the specified workspaceId</returns>
		public static List<WorkspaceDataSet> GetDataSetList(int workspaceId)
		{
			using (var db = GetDataContextForSelect())
			{
				var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<WorkspaceDataSet>>(
					db, LinqQuery.GetWorkspaceDataSetList, workspaceId).ToList();
				return returnValue;
			}
		}

		/// <summary>
		/// Returns the list of WorkspaceDataSet with only fixed intervals for the specified workspaceId
		/// </summary>
		/// <param name="workspaceId">The workspaceId of the Workspace</param>
		/// <returns>The list of WorkspaceDataSet for the specified workspaceId</returns>
		public static List<WorkspaceDataSet> GetDataSetWithOnlyFixedIntervalsList(int workspaceId)
		{
			using (var db = GetDataContextForSelect())
			{
				var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<WorkspaceDataSet>>(
					db, LinqQuery.GetWorkspaceDataSetsWithOnlyFixedIntervals, workspaceId).ToList();
				return returnValue;
			}
		}


		/// <summary>
		/// Returns the list of entity types that depend on the supplied DataSet
		/// </summary>
		/// <param name="dataSetId">The dataSetId to check for usage</param>
		/// <returns>The list of entity types that depend on the supplied DataSet</returns>
		internal static List<UsingEntityWithParent> GetDataSetWhereUsed(int dataSetId)
		{
			// ReadUncommitted lets this usage check run without waiting on other transactions'
			// locks, but it may count data views that are later rolled back.
			using(SqlContext context = new SqlContext(true, IsolationLevel.ReadUncommitted))
			{
				using(var db = GetDataContextForSelect(context))
				{
					var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>(
						db, LinqQuery.GetWhereUsed, dataSetId).ToList();
					return returnValue;
				}
			}
		}

		/// <summary>
		/// Returns the WorkspaceEntity for a given workspace and code
		/// </summary>
		/// <param name="workspaceId">The workspaceId of the Workspace</param>
		/// <param name="code">The code</param>
		/// <param name="context">The SqlContext object to use to query data</param>
		/// <returns>The Workspace or null of none are found</returns>
		public static WorkspaceEntity GetWorkspaceEntityByCode(int workspaceId, string code, SqlContext context = null)
		{
			// The second argument false means the lookup does not request a transaction. When a
			// context is passed, it joins that one.
			using(SqlContext sqlContextLocal = new SqlContext(context, false))
			{
				using(var db = GetDataContextForSelect(sqlContextLocal))
				{
					return GetWorkspaceEntityByCode(db, workspaceId, code);
				}
			}
		}

		/// <summary>
		/// Returns the WorkspaceEntity for a given workspace and code
		/// </summary>
		/// <param name="workspaceId">The workspaceId of the Workspace</param>
		/// <param name="code">The code</param>
		/// <param name="context">The data context to use to query data</param>
		/// <returns>The Workspace or null of none are found</returns>
		private static WorkspaceEntity GetWorkspaceEntityByCode(WorkspaceDataContext context, int workspaceId, string code)
		{
			var returnValue = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, string, WorkspaceEntity>(
				context, LinqQuery.GetEntityByCode, workspaceId, code);
			return returnValue;
		}

		/// <summary>
		/// Checks a Workspace for a specific code
		/// </summary>
		/// <param name="workspaceId">The workspaceId of the Workspace to check</param>
		/// <param name="code">The code to check for</param>
		/// <returns>Returns true if the code is used</returns>
		internal static bool IsCodeUsed(int workspaceId, string code)
		{
			// This opens its own connection outside any SqlContext, so a code written in an
			// uncommitted transaction elsewhere may not be seen.
			var command = SqlUtil.CreateSqlCommand("dbo.WorkspaceIsCodeUsed", null, null);
			command.Parameters.Add(SqlUtil.CreateIntParam("WorkspaceId", workspaceId, false));
			// The code parameter is a varchar of length 80; longer codes do not fit that size.
			command.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 80, code, false));
			command.Parameters.Add(SqlUtil.CreateBitParam("IsUsed", false, true));
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			command.Connection = connection;
			connection.Open();
			try
			{
				command.ExecuteNonQuery();
				return SqlUtil.GetBoolFromOutputParameter(command, "IsUsed");
			}
			finally
			{
				// The connection is closed in finally so it is released even when the procedure
				// fails.
				connection.Close();
			}
		}

		/// <summary>
		/// Throws an SaveException when the code already exists
		/// </summary>
		/// <param name="context">The sql context to select the data with</param>
		/// <param name="workspaceId">The workspaceId of the workspace we are checking</param>
		/// <param name="workspaceEntityType">The type of entity we are checking the code against</param>
		/// <param name="code">The code to verify</param>
		/// <param name="currentEntitysId">The database id of the entity we are checking</param>
		internal static void ThrowExceptionIfCodeExists(WorkspaceDataContext context, int workspaceId, WorkspaceEntityType workspaceEntityType, string code, int currentEntitysId)
		{
			// This uses the caller's data context so the check sees rows the caller's transaction
			// has already written.
			var entity = GetWorkspaceEntityByCode(context, workspaceId, code);
			if(entity == null)
				return;
			// A match on the entity's own id and type is not a conflict. Both are compared because
			// ids from different tables can be equal.
			if(entity.EntityId == currentEntitysId && entity.Type == workspaceEntityType)
				return;
			const string propertyName = "Code";
			CymeVikError error = ErrorDefinition.Entity.NotUnique.ToError
				(new ErrorDetailEntity(workspaceEntityType.ToEntityType(), entity.Name), propertyName, code, entity.Name);
			string message = string.Format("Code '{0}' is already used by a {1} in this workspace", code, workspaceEntityType);
			string details = string.Format("a {0} named {1}", workspaceEntityType, entity.Name);
			throw new CymeVikException(message, error, new CymeVik.Common.Core.Validation.ValidationMessage("WorkspaceCodeExists", new object[] { code, details }));
		}
		#endregion
	}
}
