using SpreadsheetGear;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;
using EntityUtils = CymeVik.Common.Core.Entities.EntityUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	/// <summary>
	/// Data Access Object for DataViewDefinition business entity.
	/// </summary>
	public static class DataViewDefinitionDAO
	{
		#region Delete methods

		//______________________________________________________________________
		/// <summary>
		/// Deletes a record from the database.
		/// </summary>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <param name="context">SqlContext object.</param>
		public static void Delete(int dataViewDefinitionId, SqlContext context = null)
		{
			if (DeleteCustom(dataViewDefinitionId, context)) return;

			// Get the root object of the tree to be deleted.
			DataViewDefinition entity = GetByKey(dataViewDefinitionId, int.MaxValue);
			if (entity == null) return;

			// Delete the records from the related tables.
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteDataViewDefinition(entity, deletedEntities);

			// Delete the records from database.
			SqlContext sqlContext = new SqlContext(context, true);
			try
			{
				using (WorkspaceDataContext dbContext = GetDataContextForUpdate(sqlContext))
				{
					DeleteEntityList(dbContext, deletedEntities);
				}
			}
			catch (Exception ex)
			{
				sqlContext.HandleException(ex);
			}
			finally
			{
				if (sqlContext != null) sqlContext.Dispose();
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes a record from the database.
		/// </summary>
		/// <param name="entity">DataViewDefinition object.</param>
		/// <param name="context">SqlContext object.</param>
		public static void Delete(DataViewDefinition entity, SqlContext context = null)
		{
			// Delete the records from the related tables.
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteDataViewDefinition(entity, deletedEntities);

			// Delete the records from database.
			SqlContext sqlContext = new SqlContext(context, true);
			try
			{
				using (WorkspaceDataContext dbContext = GetDataContextForUpdate(sqlContext))
				{
					DeleteEntityList(dbContext, deletedEntities);
				}
			}
			catch (Exception ex)
			{
				sqlContext.HandleException(ex);
			}
			finally
			{
				if (sqlContext != null) sqlContext.Dispose();
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="list">EntitySet<DataViewDefinition> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteDataViewDefinitionList(IEnumerable<DataViewDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewDefinition entity in list)
			{
				DeleteDataViewDefinition(entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="entity">DataViewDefinition object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteDataViewDefinition(DataViewDefinition entity, List<PersistenceBase> deletedEntities)
		{
			// Process all the children entities.

			//	Process the list of related DataViewItemDefinition
			DeleteDataViewItemDefinitionList(entity.DeletedDataViewItemDefinitionList, deletedEntities);
			// The deleted-list children are queued as well as the live ones, so rows the user
			// removed but never saved are also deleted.
			DeleteDataViewItemDefinitionList(entity.DataViewItemDefinitionList, deletedEntities);

			//	Process the list of related GroupByOutputVariable
			DeleteGroupByOutputVariableList(entity.DeletedGroupByOutputVariableList, deletedEntities);
			DeleteGroupByOutputVariableList(entity.GroupByOutputVariableList, deletedEntities);

			// The parent is added only after all of its children, which gives DeleteEntityList a
			// child-first order.
			deletedEntities.Add(entity);
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="list">EntitySet<DataViewItemDefinition> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteDataViewItemDefinitionList(IEnumerable<DataViewItemDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinition entity in list)
			{
				DeleteDataViewItemDefinition(entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="entity">DataViewItemDefinition object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteDataViewItemDefinition(DataViewItemDefinition entity, List<PersistenceBase> deletedEntities)
		{
			// Process all the children entities.

			//	Process the list of related DataViewItemDefinitionFilterOutputVariable
			DeleteDataViewItemDefinitionFilterOutputVariableList(entity.DeletedDataViewItemDefinitionFilterOutputVariableList, deletedEntities);
			DeleteDataViewItemDefinitionFilterOutputVariableList(entity.DataViewItemDefinitionFilterOutputVariableList, deletedEntities);

			//	Process the list of related GroupByOutputVariable
			DeleteGroupByOutputVariableList(entity.DeletedGroupByOutputVariableList, deletedEntities);
			DeleteGroupByOutputVariableList(entity.GroupByOutputVariableList, deletedEntities);

			// The item goes after its filters and group-by variables for the same child-first
			// order.
			deletedEntities.Add(entity);
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="list">EntitySet<DataViewItemDefinitionFilterOutputVariable> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteDataViewItemDefinitionFilterOutputVariableList(IEnumerable<DataViewItemDefinitionFilterOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinitionFilterOutputVariable entity in list)
			{
				DeleteDataViewItemDefinitionFilterOutputVariable(entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="entity">DataViewItemDefinitionFilterOutputVariable object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteDataViewItemDefinitionFilterOutputVariable(DataViewItemDefinitionFilterOutputVariable entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="list">EntitySet<GroupByOutputVariable> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteGroupByOutputVariableList(IEnumerable<GroupByOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (GroupByOutputVariable entity in list)
			{
				DeleteGroupByOutputVariable(entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Deletes on EntitySet from the database.
		/// </summary>
		/// <param name="entity">GroupByOutputVariable object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void DeleteGroupByOutputVariable(GroupByOutputVariable entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		#endregion

		#region Save methods

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update the entity and all the children/parent entities within the graph of the entity.
		/// </summary>
		/// <param name="entity">DataViewDefinition object.</param>
		/// <param name="context">SqlContext object.</param>
		public static void Save(DataViewDefinition entity, SqlContext context = null)
		{
			if (SaveCustom(entity, context)) return;

			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			// Wrapping the caller's context lets this method join an outer transaction when one is
			// given.
			SqlContext sqlContext = new SqlContext(context, true);
			try
			{
				using (WorkspaceDataContext dbContext = GetDataContextForUpdate(sqlContext))
				{
					SaveDataViewDefinition(dbContext, entity, deletedEntities);

					dbContext.SubmitChanges();

					DeleteEntityList(dbContext, deletedEntities);
				}

				// Reset runs only after both the submit and the deletes have succeeded.
				entity.Reset();
			}
			catch (Exception ex)
			{
				sqlContext.HandleException(ex);
			}
			finally
			{
				if (sqlContext != null) sqlContext.Dispose();
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="list">EntitySet<DataViewDefinition> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		public static void SaveDataViewDefinitionList(WorkspaceDataContext context, EntitySet<DataViewDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewDefinition entity in list)
			{
				SaveDataViewDefinition(context, entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="entity">DataViewDefinition object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void SaveDataViewDefinition(WorkspaceDataContext context, DataViewDefinition entity, List<PersistenceBase> deletedEntities)
		{
			// Save the record in the database.
			if (entity.IsInsert())
			{
				context.DataViewDefinition.InsertOnSubmit(entity);
			}
			else
			{
				// Attach with the modified flag makes LINQ to SQL issue an UPDATE for changed
				// rows. Unchanged rows are only tracked, so their children can still be inserted
				// or updated under them.
				context.DataViewDefinition.Attach(entity, entity.IsModified);
			}

			// Save the DataViewItemDefinitionList
			SaveDataViewItemDefinitionList(context, entity.DataViewItemDefinitionList, deletedEntities);

			// Delete the DataViewItemDefinitionList
			foreach (var subEntity in entity.DeletedDataViewItemDefinitionList)
			{
				// Removed items are only queued here. The caller deletes them after SubmitChanges.
				DeleteDataViewItemDefinition(subEntity, deletedEntities);
			}

			// Save the GroupByOutputVariableList
			SaveGroupByOutputVariableList(context, entity.GroupByOutputVariableList, deletedEntities);

			// Delete the GroupByOutputVariableList
			foreach (var subEntity in entity.DeletedGroupByOutputVariableList)
			{
				DeleteGroupByOutputVariable(subEntity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="list">EntitySet<DataViewItemDefinition> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		public static void SaveDataViewItemDefinitionList(WorkspaceDataContext context, EntitySet<DataViewItemDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinition entity in list)
			{
				SaveDataViewItemDefinition(context, entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="entity">DataViewItemDefinition object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void SaveDataViewItemDefinition(WorkspaceDataContext context, DataViewItemDefinition entity, List<PersistenceBase> deletedEntities)
		{
			// Save the record in the database.
			if (entity.IsInsert())
			{
				context.DataViewItemDefinition.InsertOnSubmit(entity);
			}
			else
			{
				context.DataViewItemDefinition.Attach(entity, entity.IsModified);
			}

			// Save the DataViewItemDefinitionFilterOutputVariableList
			SaveDataViewItemDefinitionFilterOutputVariableList(context, entity.DataViewItemDefinitionFilterOutputVariableList, deletedEntities);

			// Delete the DataViewItemDefinitionFilterOutputVariableList
			foreach (var subEntity in entity.DeletedDataViewItemDefinitionFilterOutputVariableList)
			{
				DeleteDataViewItemDefinitionFilterOutputVariable(subEntity, deletedEntities);
			}

			// Save the GroupByOutputVariableList
			SaveGroupByOutputVariableList(context, entity.GroupByOutputVariableList, deletedEntities);

			// Delete the GroupByOutputVariableList
			foreach (var subEntity in entity.DeletedGroupByOutputVariableList)
			{
				DeleteGroupByOutputVariable(subEntity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="list">EntitySet<DataViewItemDefinitionFilterOutputVariable> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		public static void SaveDataViewItemDefinitionFilterOutputVariableList(WorkspaceDataContext context, EntitySet<DataViewItemDefinitionFilterOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinitionFilterOutputVariable entity in list)
			{
				SaveDataViewItemDefinitionFilterOutputVariable(context, entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="entity">DataViewItemDefinitionFilterOutputVariable object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void SaveDataViewItemDefinitionFilterOutputVariable(WorkspaceDataContext context, DataViewItemDefinitionFilterOutputVariable entity, List<PersistenceBase> deletedEntities)
		{
			// Save the record in the database.
			if (entity.IsInsert())
			{
				context.DataViewItemDefinitionFilterOutputVariable.InsertOnSubmit(entity);
				// A new row has nothing further to attach, so the method returns right after
				// queuing the insert.
				return;
			}
			else
			{
				context.DataViewItemDefinitionFilterOutputVariable.Attach(entity, entity.IsModified);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="list">EntitySet<GroupByOutputVariable> object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		public static void SaveGroupByOutputVariableList(WorkspaceDataContext context, EntitySet<GroupByOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (GroupByOutputVariable entity in list)
			{
				SaveGroupByOutputVariable(context, entity, deletedEntities);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update on EntitySet on the database.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="entity">GroupByOutputVariable object.</param>
		/// <param name="deletedEntities">The deletedEntities list where the record will be added.</param>
		internal static void SaveGroupByOutputVariable(WorkspaceDataContext context, GroupByOutputVariable entity, List<PersistenceBase> deletedEntities)
		{
			// Save the record in the database.
			if (entity.IsInsert())
			{
				context.GroupByOutputVariable.InsertOnSubmit(entity);
				return;
			}
			else
			{
				context.GroupByOutputVariable.Attach(entity, entity.IsModified);
			}
		}

		#endregion

		#region Pseudo-private methods

		//______________________________________________________________________
		/// <summary>
		/// Delete the list of entities from the DataContext.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object</param>
		/// <param name="deletedEntities">The list of entities to delete.</param>
		internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (PersistenceBase entity in deletedEntities)
			{
				// A deleted row must be attached unmodified before DeleteOnSubmit. Rows built on
				// the client are not tracked by this context, and LINQ to SQL only deletes rows it
				// tracks.
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				// Each row is submitted as soon as it is queued, so rows are deleted one at a time
				// in list order. The Delete* helpers add children before their parent, so each
				// child row goes before the parent it references. A failure stops at that row,
				// leaving earlier rows deleted within the surrounding transaction.
				context.SubmitChanges();
			}
		}

		#endregion

		#region Data Retrieval methods (a.k.a Queries)	- Call this code for all data access (Silverlight, from html client, from other server module, etc).

		private static class LinqQuery
		{
			internal static readonly Expression<Func<WorkspaceDataContext, int, DataViewDefinition>> GetByKey
				= DataContextBase.CompileQuery((WorkspaceDataContext db, int dataViewDefinitionId) =>
					db.DataViewDefinition
					.Where(w => w.DataViewDefinitionId == dataViewDefinitionId)
					.SingleOrDefault());

			/// <summary>
			/// The int parameter is compared with WorkspaceId, so this query takes a workspace id
			/// despite the parameter's name. The views are sorted by name and carry the names of their
			/// data set and project.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<DataViewDefinitionForDisplay>>> GetListByWorkspaceId
				= DataContextBase.CompileQuery((WorkspaceDataContext db, int dataViewDefinitionId) =>
					from w in db.DataViewDefinition
					where w.WorkspaceId == dataViewDefinitionId
					join dataSet in db.DataSet on w.DataSetId equals dataSet.DataSetId
					join project in db.Project on dataSet.ProjectId equals project.ProjectId
					orderby w.DataViewDefinitionName
					select new DataViewDefinitionForDisplay(w.DataViewDefinitionId, w.DataViewDefinitionName, w.Description, w.Code, dataSet.DataSetName, project.ProjectName));

			/// <summary>
			/// HasData is true when the view has at least one item.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData
				= (db, WorkspaceDataViewId) =>
				db.DataViewDefinition
				.Where(w => w.WorkspaceId == WorkspaceDataViewId)
				.Select(w => new HasDataMappingElement(w.DataViewDefinitionId, w.DataViewItemDefinitionList.Any()));

			/// <summary>
			/// HasData is true for an item with at least one filter variable.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetDataViewItemHasData
				= (db, dataViewDefinitionId) =>
				db.DataViewItemDefinition
				.Where(w => w.DataViewDefinitionId == dataViewDefinitionId)
				.Select(w => new HasDataMappingElement(w.DataViewItemDefinitionId, w.DataViewItemDefinitionFilterOutputVariableList.Any()));

			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<GroupByOutputVariable>>> GetGroupByVariables
				= (db, dataViewDefinitionId) =>
				db.GroupByOutputVariable
				.Where(x => x.DataViewDefinitionId == dataViewDefinitionId);

			/// <summary>
			/// The reports whose codes name the view, one row per referencing code.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsed
				= (db, dataViewDefinitionId) =>
				db.ReportDefinitionCode
				.Where(rdc => rdc.DataViewDefinitionId == (int?)dataViewDefinitionId)
				.Join(db.ReportDefinition, rdc => rdc.ReportDefinitionId, rd => rd.ReportDefinitionId, (rdc, rd) => rd)
				.Select(rd => new UsingEntityWithParent(-1, "", CymeVik.Common.Core.Enums.EntityType.UnKnown, rd.ReportDefinitionId, rd.ReportDefinitionName, CymeVik.Common.Core.Enums.EntityType.Report));

			/// <summary>
			/// The charts with an item plotting the view item, labelled with the view item's parent
			/// view.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetDataViewItemWhereUsed
				= (db, dataViewItemDefinitionId) =>
				db.ChartItemDefinition
				.Where(ci => ci.DataViewItemDefinitionId == dataViewItemDefinitionId)
				.Join(db.ChartDefinition, ci => ci.ChartDefinitionId, cd => cd.ChartDefinitionId, (ci, cd) => cd)
				.Select(cd => new UsingEntityWithParent(cd.DataViewDefinitionId, "", CymeVik.Common.Core.Enums.EntityType.DataView, cd.ChartDefinitionId, cd.ChartDefinitionName, CymeVik.Common.Core.Enums.EntityType.Chart));
		}

		//_____________________________________________________________________
		/// <summary>
		/// Get a business entity from the database, based on the primary key.
		/// </summary>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <param name="childDepth">
		/// The child depth to retrieve.
		/// A value of 1 retrieves only the root entity.
		/// A value of 2 retrieves the root entity and the entities that are directly related to the root entity.
		/// ... and so on.
		/// A value of int.MaxValue loads the the complete graph of related entities.
		/// </param>
		public static DataViewDefinition GetByKey(int dataViewDefinitionId, int childDepth)
		{
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				// GetLoadOptions ignores the method name, so every depth above 2 loads the same
				// graph as depth 2.
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return context.Execute(LinqQuery.GetByKey, dataViewDefinitionId);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns the DataLoadOptions for the specified child depth (loads a default graph of objects).
		/// </summary>
		/// <param name="childDepth">
		/// The child depth to retrieve.
		/// A value of 1 retrieves only the root entity.
		/// A value of 2 retrieves the root entity and the entities that are directly related to the root entity.
		/// ... and so on.
		/// A value of int.MaxValue loads the the complete graph of related entities.
		/// </param>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Depths above 2 are capped at 2, because this graph has only two child levels. The
			// cap also keeps int.MaxValue from creating separate cache entries. For example, a
			// depth of int.MaxValue becomes 2.
			if (childDepth > 2) childDepth = 2;

			// The new data load options and add them to the childDepthCache dictionary for future use,
			// This saves a lot of time, because everytime that we access the Linq entities, it creates
			// a new DataLoadOptions, which is very expensive.
			DataLoadOptions dataLoadOptions = LoadOptionsCache.Get("DataViewDefinitionDAO", childDepth);
			if (dataLoadOptions != null) return dataLoadOptions;

			dataLoadOptions = new DataLoadOptions();
			// Depth 1 already loads the direct children, so the depths used here run one higher
			// than the parameter description states.
			if (childDepth >= 1)
			{
				// LEVEL 1: load the directly related child tables.
				dataLoadOptions.LoadWith<DataViewDefinition>(level1 => level1.DataViewItemDefinitionList);
				dataLoadOptions.LoadWith<DataViewDefinition>(level1 => level1.GroupByOutputVariableList);
			}
			if (childDepth >= 2)
			{
				// LEVEL 2: load the child tables.
				dataLoadOptions.LoadWith<DataViewItemDefinition>(level2 => level2.DataViewItemDefinitionFilterOutputVariableList);
				dataLoadOptions.LoadWith<DataViewItemDefinition>(level2 => level2.GroupByOutputVariableList);
			}

			// The value stored in the cache is the one returned, so every caller shares a single
			// options object for each depth.
			dataLoadOptions = LoadOptionsCache.Add("DataViewDefinitionDAO", childDepth, dataLoadOptions);
			return dataLoadOptions;
		}

		//______________________________________________________________________
		/// <summary>
		/// Create a new DataContext and initialize all the options.
		/// </summary>
		/// <returns>WorkspaceDataContext object.</returns>
		private static WorkspaceDataContext GetDataContextForUpdate()
		{
			WorkspaceDataContext dataContext = new WorkspaceDataContext
			{
				DeferredLoadingEnabled = false // Enable Load options.
			};
			return dataContext;
		}

		//______________________________________________________________________
		/// <summary>
		/// Create a new DataContext and initialize all the options.
		/// </summary>
		/// <param name="sqlContext">SqlContext object.</param>
		/// <returns>WorkspaceDataContext object.</returns>
		private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			// With no SqlContext the data context opens its own connection, outside any caller
			// transaction.
			if (sqlContext == null) return GetDataContextForUpdate();

			WorkspaceDataContext dataContext = new WorkspaceDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction, // Set the DbTransaction (that contains the IsolationLevel for the LINQ query)
				DeferredLoadingEnabled = false // Enable Load options.
			};
			return dataContext;
		}

		//______________________________________________________________________
		/// <summary>
		/// Create a new DataContext and initialize all the options.
		/// </summary>
		/// <returns>WorkspaceDataContext object.</returns>
		private static WorkspaceDataContext GetDataContextForSelect()
		{
			WorkspaceDataContext dataContext = new WorkspaceDataContext
			{
				ObjectTrackingEnabled = false // Disable Change Tracking in order to speed performance in queries that select.
			};
			return dataContext;
		}

		//______________________________________________________________________
		/// <summary>
		/// Create a new DataContext and initialize all the options.
		/// </summary>
		/// <param name="sqlContext">SqlContext object.</param>
		/// <returns>WorkspaceDataContext object.</returns>
		private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null) return GetDataContextForSelect();

			WorkspaceDataContext dataContext = new WorkspaceDataContext(sqlContext.Connection)
			{
				Transaction = sqlContext.Transaction, // Set the DbTransaction (that contains the IsolationLevel for the LINQ query)
				ObjectTrackingEnabled = false // Disable Change Tracking in order to speed performance in queries that select.
			};
			return dataContext;
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns DataViewDefinition with according to dataViewDefinitionId parameter.
		/// </summary>
		/// <param name="sqlContext">SqlContext object.</param>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <returns>The DataViewDefinition associated with primary key value.</returns>
		internal static DataViewDefinition GetDataViewDefinition(SqlContext sqlContext, int dataViewDefinitionId)
		{
			using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext))
			{
				return GetDataViewDefinition(context, dataViewDefinitionId);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns DataViewDefinition with according to dataViewDefinitionId parameter.
		/// </summary>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <returns>The DataViewDefinition associated with primary key value.</returns>
		public static DataViewDefinition GetDataViewDefinition(int dataViewDefinitionId)
		{
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				return GetDataViewDefinition(context, dataViewDefinitionId);
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns DataViewDefinition with according to dataViewDefinitionId parameter.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <returns>The DataViewDefinition associated with primary key value.</returns>
		private static DataViewDefinition GetDataViewDefinition(WorkspaceDataContext context, int dataViewDefinitionId)
		{
			// The load options must be set before the first query runs on this context. LINQ to
			// SQL does not allow LoadOptions to change after a query has executed.
			context.LoadOptions = GetLoadOptionsForDataViewQuery();
			// The result is null when no row has this key. The next call on result would then
			// throw a NullReferenceException.
			DataViewDefinition result = context.Execute(LinqQuery.GetByKey, dataViewDefinitionId);

			// Get the list of aggregate functions -----------------------------
			List<GroupByOutputVariable> groupByOutputVariables = context.Execute(LinqQuery.GetGroupByVariables, dataViewDefinitionId).ToList();

			// include retrieved aggregate functions in DataViewDefinition -----
			result.AddGroupByOutputVariableRetrievedFromTheDatabase(groupByOutputVariables);

			return result;
		}

		//______________________________________________________________________
		/// <summary>
		/// Get a list of business entities from the database for display purposes.
		/// </summary>
		public static List<DataViewDefinitionForDisplay> GetListWithHasData(int workspaceId)
		{
			List<DataViewDefinitionForDisplay> results;
			List<HasDataMappingElement> hasData = null;

			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				results = context.Execute(LinqQuery.GetListByWorkspaceId, workspaceId).ToList();

				// The has-data query runs only when the workspace has active views. With none,
				// hasData stays null and is passed to AddHasData as null.
				if (results.Count > 0)
				{
					hasData = context.Execute(LinqQuery.GetHasData, workspaceId).ToList();
				}
			}
			EntityUtils.AddHasData(results.Cast<IReferenceableEntity>().ToList(), hasData);

			return results;
		}

		//______________________________________________________________________
		/// <summary>
		/// Get a list of business entities that does not check if entity contains child data items.
		/// </summary>
		/// <param name="sqlContext">SqlContext object.</param>
		/// <param name="workspaceId">Workspace primary key value.</param>
		/// <returns>List of DataViewDefinitionForDisplay object.</returns>
		internal static List<DataViewDefinitionForDisplay> GetListWithoutHasData(SqlContext sqlContext, int workspaceId)
		{
			List<DataViewDefinitionForDisplay> results;

			if (sqlContext == null)
			{
				using (WorkspaceDataContext context = GetDataContextForSelect())
				{
					results = context.Execute(LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
				}
			}
			else
			{
				using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext))
				{
					results = context.Execute(LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
				}
			}
			return results;
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns a list of elements HasData. This function finds all the records pointing
		/// to dataViewDefinitionId parameter. In case a child record is found with IsActive = true,
		/// a new mapping element in the return list is stored with HasData = true.
		/// </summary>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <returns>List of HasDataMappingElement objects.</returns>
		internal static List<HasDataMappingElement> GetDataViewItemDefinitionHasData(int dataViewDefinitionId)
		{
			// Read-uncommitted lets this lookup read without waiting on locks held by open write
			// transactions, at the cost of possibly seeing uncommitted rows.
			using (SqlContext sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted))
			{
				using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext))
				{
					return context.Execute(LinqQuery.GetDataViewItemHasData, dataViewDefinitionId).ToList();
				}
			}
		}

		//______________________________________________________________________
		/// <summary>
		///  Returns a list of elements WhereUsed. This function finds all the records pointing
		/// to dataViewDefinitionId and stores a new record in the return list.
		/// </summary>
		/// <param name="dataViewDefinitionId">DataViewDefinition primary key</param>
		/// <returns>A list of UsingEntityWithParent containing the WhereUsed list for the given dataViewDefinitionId </returns>
		internal static List<UsingEntityWithParent> GetWhereUsed(int dataViewDefinitionId)
		{
			// This uses the same read-uncommitted context as the has-data lookup, so the
			// where-used list can include rows that are not yet committed.
			using (SqlContext sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted))
			{
				using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext))
				{
					return context.Execute(LinqQuery.GetWhereUsed, dataViewDefinitionId).ToList();
				}
			}
		}

		//____________________________________________________________________
		/// <summary>
		/// Returns a list of elements WhereUsed. This function finds all the records pointing
		/// to dataViewItemDefinitionId and stores a new record in the return list.
		/// </summary>
		/// <param name="dataViewItemDefinitionId">DataViewItemDefinition primary key</param>
		/// <returns>A list of UsingEntityWithParent containing the WhereUsed list for the given dataViewItemDefinitionId </returns>
		internal static List<UsingEntityWithParent> GetDataViewItemDefinitionWhereUsed(int dataViewItemDefinitionId)
		{
			using (SqlContext sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted))
			{
				using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext))
				{
					return context.Execute(LinqQuery.GetDataViewItemWhereUsed, dataViewItemDefinitionId).ToList();
				}
			}
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update the entity and all the children/parent entities within the graph of the entity.
		/// </summary>
		/// <param name="context">WorkspaceDataContext object.</param>
		/// <param name="definition">The definition to insert/update.</param>
		internal static void SaveForCopy(WorkspaceDataContext context, DataViewDefinition definition)
		{
			// Rows removed from the copied definition's deleted lists are collected into a
			// throwaway list and never deleted. The caller must submit changes on its own context.
			SaveDataViewDefinition(context, definition, new List<PersistenceBase>(0));
		}

		#endregion

		#region Pseudo-protected methods

		//______________________________________________________________________
		/// <summary>
		/// Delete the record from the custom database by calling the stored procedure.
		/// </summary>
		/// <param name="dataViewDefinitionId">Primary key value.</param>
		/// <param name="context">The SqlContext.</param>
		/// <returns>True if custom code was executed.</returns>
		private static bool DeleteCustom(int dataViewDefinitionId, SqlContext context)
		{
			using (WorkspaceDataContext dbContext = GetDataContextForUpdate(context))
			{
				// The stored procedure receives the id as a command parameter. Removing the view's
				// dependent rows is left to the procedure.
				dbContext.ExecuteCommand("EXEC dbo.DataViewDefinitionDelete @DataViewDefinitionId={0}", dataViewDefinitionId);
			}
			// The result is always true, so Delete returns right after the stored procedure runs.
			return true;
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns the DataLoadOptions for the DataViewDefinition.
		/// </summary>
		private static DataLoadOptions GetLoadOptionsForDataViewQuery()
		{
			// The new data load options and add them to the childDepthCache dictionary for future use,
			// This saves a lot of time, because everytime that we access the Linq entities, it creates
			// a new DataLoadOptions, which is very expensive.
			DataLoadOptions dataLoadOptions = LoadOptionsCache.Get("DataViewDefinitionDAO.CustomQuery", 0);
			if (dataLoadOptions != null) return dataLoadOptions;

			dataLoadOptions = new DataLoadOptions();
			dataLoadOptions.LoadWith<DataViewDefinition>(dv => dv.DataViewItemDefinitionList);
			dataLoadOptions.LoadWith<DataViewItemDefinition>(dvi => dvi.DataViewItemDefinitionFilterOutputVariableList);

			dataLoadOptions = LoadOptionsCache.Add("DataViewDefinitionDAO.CustomQuery", 0, dataLoadOptions);
			return dataLoadOptions;
		}

		//______________________________________________________________________
		/// <summary>
		/// Returns the DataLoadOptions for the specified child depth (loads a default graph of objects).
		/// </summary>
		/// <param name="sourceMethod">The caller method.</param>
		/// <param name="childDepth">
		/// The child depth to retrieve.
		/// A value of 1 retrieves only the root entity.
		/// A value of 2 retrieves the root entity and the entities that are directly related to the root entity.
		/// ... and so on.
		/// A value of int.MaxValue loads the the complete graph of related entities.
		/// </param>
		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		//______________________________________________________________________
		/// <summary>
		/// Insert/Update the record in the custom database.
		/// </summary>
		/// <param name="definition">Entity object.</param>
		/// <param name="context">SqlContext object.</param>
		/// <returns>True if custom code was executed.</returns>
		private static bool SaveCustom(DataViewDefinition definition, SqlContext context)
		{
			// Save always reaches this method first, so any non-null context passed to Save ends
			// here with an exception. Callers must let this method open its own serializable
			// transaction.
			if (context != null) throw new Exception("This method expects the 'context' parameter to be null");

			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			// Serializable isolation keeps the code-uniqueness check and the writes in one
			// range-locked transaction, so two saves cannot both pass the check with the same
			// code.
			using (SqlContext sqlContext = new SqlContext(context, true, IsolationLevel.Serializable))
			{
				try
				{
					using (WorkspaceDataContext dbContext = GetDataContextForUpdate(sqlContext))
					{
						// The code check runs only for new or modified definitions, because an
						// unchanged definition cannot introduce a duplicate code. The definition's
						// own id is passed so that it is not reported as a clash with itself.
						if (definition.IsInsert() || definition.IsModified)
						{
							WorkspaceDAO.ThrowExceptionIfCodeExists(dbContext, definition.WorkspaceId, WorkspaceEntityType.DataView, definition.Code, definition.DataViewDefinitionId);
						}

						// Child rows the caller removed are only collected here, not deleted. They
						// are deleted after SubmitChanges has written the inserts and updates.
						SaveDataViewDefinition(dbContext, definition, deletedEntities);

						// Inserts and updates must be submitted before the collected deletes run.
						// DeleteEntityList attaches each removed row to this same context, which
						// would conflict with rows still pending.
						dbContext.SubmitChanges();

						// delete the removed child records
						DeleteEntityList(dbContext, deletedEntities);
					}
					// Reset runs only after every write has succeeded. On failure the entity keeps
					// its insert, modified and deleted state, so it can be saved again.
					definition.Reset();
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
			// The result is always true, so the caller returns without doing any further work.
			return true;
		}
		#endregion
	}
}
