/*
 * Loads, saves and deletes chart definitions together with their owned child rows (axes, display
 * properties, frame, fonts, legend, chart items, item groups, group values and value labels)
 * through LINQ to SQL. Reads use a non-tracking context whose load options pull in children up to
 * a depth the caller chooses. Writes use a context bound to an explicit connection and
 * transaction. A save walks the object graph, inserting new entities or attaching existing ones,
 * and gathers entities marked for removal into a shared list; after SubmitChanges that list is
 * deleted one entity at a time in the same transaction. Public write operations commit or roll
 * back as a unit and pass concurrency conflicts to SqlUtil before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;
using CymeVik.Common.Core.Reporting;
using CymeVik.Common.Core.DetailTables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Common.Core.Lookup;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	#region Class ChartDefinitionDAO
	/// <summary>
	/// This class handles the interface to the database for ChartDefinition objects. 
	/// </summary>
	public static class ChartDefinitionDAO
	{
		#region Internal Class LinqQuery
		/// <summary>
		/// Compiled Linq queries for the class.
		/// </summary>
		private static class LinqQuery
		{
			/// <summary>
			/// SingleOrDefault yields null when no row has the id and throws if more than one
			/// matches; the expression is handed to CompiledQueryExecutor rather than run directly.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, ChartDefinition>> GetByKey =
				(context, chartDefinitionId) => context.ChartDefinition.SingleOrDefault(d => d.ChartDefinitionId == chartDefinitionId);

			/// <summary>
			/// The inner join with Code exists to sort by the code name, so a definition whose
			/// CodeId has no Code row is left out of the result. Each row is projected into a
			/// ChartDefinitionForDisplay built from the whole entity.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<ChartDefinitionForDisplay>>> GetListByWorkspaceId =
				(context, workspaceId) => (from d in context.ChartDefinition
										   join c in context.Code on d.CodeId equals c.CodeId
										   where d.WorkspaceId == workspaceId
										   orderby c.Name
										   select new ChartDefinitionForDisplay(d));

			/// <summary>
			/// Produces one mapping element per definition in the workspace, each carrying the
			/// definition id and a HasData flag of false; GetListWithHasData pairs these with the
			/// display list.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData =
				(context, workspaceId) => (from d in context.ChartDefinition
										   where d.WorkspaceId == workspaceId
										   select new HasDataMappingElement(d.ChartDefinitionId, false));

			/// <summary>
			/// Reports the owning workspace as the parent that uses this chart definition, tagging
			/// parent and child with their EntityType codes; an id with no row gives an empty
			/// result.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsedQuery =
				(context, chartDefinitionId) => (from d in context.ChartDefinition 
												where d.ChartDefinitionId == chartDefinitionId 
												select new UsingEntityWithParent(d.WorkspaceId, (byte)EntityType.Workspace, (byte)EntityType.ChartDefinition));
		}
		#endregion
		#region Methods: Custom Save

		/// <summary>
		/// Deletes through the dbo.ChartDefinitionDelete stored procedure in a context with no
		/// explicit transaction; ExecuteCommand sends the {0} placeholder as a SQL parameter, not
		/// as text spliced into the command. The result is true once the command returns without
		/// throwing.
		/// </summary>
		private static bool DeleteCustom(int chartDefinitionId)
		{
			using (var context = GetDataContextForUpdate())
			{
				context.ExecuteCommand("EXEC dbo.ChartDefinitionDelete @ChartDefinitionId={0}", chartDefinitionId);
			}
			return true;
		}
		#endregion

		#region Methods: GetDataLoadOptions
		private static System.Data.Linq.DataLoadOptions GetLoadOptions(string sourceMethod, Int32 childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		private static System.Data.Linq.DataLoadOptions GetDefaultLoadOptions(Int32 childDepth)
		{
			// Depth is clamped to 4 so every larger request, such as Int32.MaxValue from the
			// internal GetByKey, shares one cache entry; the deepest LoadWith below sits at level
			// 3, so depth 4 loads the same graph as depth 3.
			if (childDepth >= 4)
			{
				childDepth = 4;
			}

			// Options are cached per name and depth. A depth of 0 or below also reaches this point
			// and gets an options object with no LoadWith, cached under its own key.
			DataLoadOptions loadOptions = LoadOptionsCache.Get("ChartDefinitionDAO", childDepth);
			if (loadOptions != null)
			{
				return loadOptions;
			}
			loadOptions = new DataLoadOptions();

			// The ifs are cumulative: a depth of 2 runs the level 1 and level 2 blocks, loading a
			// definition with its axes, display properties, items and value labels, plus their
			// fonts, frame, legend and item groups, but not legend fonts or group values.
			if (childDepth >= 1)
			{
				loadOptions.LoadWith<ChartDefinition>(level1 => level1.AxisDefinitionList);
				loadOptions.LoadWith<ChartDefinition>(level1 => level1.ChartDisplayProperties);
				loadOptions.LoadWith<ChartDefinition>(level1 => level1.ChartItemDefinitionList);
				loadOptions.LoadWith<ChartDefinition>(level1 => level1.ChartValueLabelsDefinition);
			}

			if (childDepth >= 2)
			{
				loadOptions.LoadWith<AxisDefinition>(level2 => level2.FontInfo);
				loadOptions.LoadWith<ChartDisplayProperties>(level2 => level2.ChartFrame);
				loadOptions.LoadWith<ChartDisplayProperties>(level2 => level2.FontInfo);
				loadOptions.LoadWith<ChartDisplayProperties>(level2 => level2.LegendDefinition);
				loadOptions.LoadWith<ChartItemDefinition>(level2 => level2.ChartItemGroupDefinitionList);
			}

			if (childDepth >= 3)
			{
				loadOptions.LoadWith<LegendDefinition>(level3 => level3.FontInfo);
				loadOptions.LoadWith<ChartItemGroupDefinition>(level3 => level3.ChartItemGroupValueList);
			}

			// What is returned is the value LoadOptionsCache.Add hands back, not the local object
			// as such.
			loadOptions = LoadOptionsCache.Add("ChartDefinitionDAO", childDepth, loadOptions);
			return loadOptions;
		}
		#endregion
		#region Methods: GetDataContext

		/// <summary>
		/// Used for writes: with deferred loading off, touching a navigation property never
		/// triggers a query, so the save and delete walks see only the children already on the
		/// object.
		/// </summary>
		private static WorkspaceDataContext GetDataContextForUpdate()
		{
			WorkspaceDataContext context = new WorkspaceDataContext();
			context.DeferredLoadingEnabled = false;
			return context;
		}

		/// <summary>
		/// Binds to the caller's connection and transaction so that every statement from this
		/// context joins that transaction; the caller opens, commits and closes them.
		/// </summary>
		private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
		{
			WorkspaceDataContext context = new WorkspaceDataContext(connection);
			context.Transaction = transaction;
			context.DeferredLoadingEnabled = false;
			return context;
		}

		/// <summary>
		/// Read-only context: with object tracking off, LINQ to SQL also turns off deferred
		/// loading, so children arrive only through the LoadOptions a caller sets before running a
		/// query.
		/// </summary>
		private static WorkspaceDataContext GetDataContextForSelect()
		{
			WorkspaceDataContext context = new WorkspaceDataContext();
			context.ObjectTrackingEnabled = false;
			return context;
		}

		private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
		{
			WorkspaceDataContext context = new WorkspaceDataContext(connection);
			// A null transaction is allowed here, letting a reader share a connection without
			// joining a transaction.
			if (transaction != null)
			{
				context.Transaction = transaction;
			}
			context.ObjectTrackingEnabled = false;
			return context;
		}
		#endregion

		#region Methods: Private save strategies.
		/// <summary>
		/// Stages a definition graph on a context the caller owns; nothing is submitted here, so
		/// the caller must call SubmitChanges.
		/// </summary>
		internal static void SaveForCopy(WorkspaceDataContext context, ChartDefinition definition)
		{
			SaveChartDefinition(context, definition, new List<PersistenceBase>(0));
		}

		/// <summary>
		/// Performs the whole save: the duplicate-code check, inserts and updates, then deletions,
		/// all in one serializable transaction, so rows read by the check cannot change or gain new
		/// matches until commit.
		/// </summary>
		private static bool SaveCustom(ChartDefinition definition)
		{
			// Delete strategy.
			var deletedEntityList = new List<PersistenceBase>();

			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.Serializable);

			try
			{
				using (var context = GetDataContextForUpdate(connection, transaction))
				{
					// The code uniqueness check runs only for new or modified definitions; an
					// unchanged definition skips the query.
					if (definition.IsInsert() || definition.IsModified)
					{
						WorkspaceDAO.ThrowExceptionIfCodeExists(context, definition.WorkspaceId, WorkspaceEntityType.ChartDefinition, definition.Code, definition.ChartDefinitionId);
					}
					// SubmitChanges sends the staged inserts and updates first; only then are the
					// entities gathered in deletedEntityList removed, one SubmitChanges per
					// entity, all still inside the transaction.
					SaveChartDefinition(context, definition, deletedEntityList);
					context.SubmitChanges();
					DeleteEntityList(context, deletedEntityList);
				}
				// Commit the transaction.
				transaction.Commit();
				// Reset runs only after Commit succeeds, so a failed save leaves the object's
				// state flags as they were.
				definition.Reset();
			}
			catch (Exception ex)
			{
				// Any failure rolls back the whole graph. A ChangeConflictException, raised when a
				// row changed since it was read, is first passed to SqlUtil.HandleSqlException;
				// throw; then rethrows the original with its stack trace, unless that call threw
				// first.
				transaction.Rollback();
				if (ex is System.Data.Linq.ChangeConflictException)
				{
					SqlUtil.HandleSqlException(ex as System.Data.Linq.ChangeConflictException);
				}
				throw;
			}
			finally
			{
				// The connection is closed on every path, including after a rethrow.
				connection.Close();
			}
			return true;
		}
		#endregion


		#region Methods: Public static insert methods
		#region GetByKey()
		/// <summary>
		/// Selects a single ChartDefinition object by its primary key.
		/// </summary>
		/// <param name="chartDefinitionId">Chart Definition Id</param>
		/// <param name="childDepth">The number of levels to search for child objects.</param>
		///	<returns>The ChartDefinition.</returns>
		public static ChartDefinition GetByKey(int chartDefinitionId, int childDepth)
		{
			// LoadOptions must be set before the first query on a context, so it is assigned right
			// after creation.
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, chartDefinitionId);
			}
		}

		internal static ChartDefinition GetByKey(SqlConnection connection, SqlTransaction transaction, int chartDefinitionId)
		{
			using (WorkspaceDataContext context = GetDataContextForSelect(connection, transaction))
			{
				// Int32.MaxValue asks for the deepest graph, which GetDefaultLoadOptions clamps to
				// depth 4.
				context.LoadOptions = GetLoadOptions("GetByKey", Int32.MaxValue);
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, chartDefinitionId);
			}
		}
		#endregion


		#region GetListForPickListMode()
		public static List<ChartDefinitionForDisplay> GetListWithHasData(int workspaceId)
		{
			List<ChartDefinitionForDisplay> chartDefinitionForDisplayList;
			List<HasDataMappingElement> hasDataMappingElements = null;
			using (var context = GetDataContextForSelect())
			{
				// Both queries run while the context is open, and ToList materializes each before
				// the context is disposed.
				chartDefinitionForDisplayList = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
				// The HasData query runs only when the workspace has definitions; otherwise
				// hasDataMappingElements stays null and that null is what AddHasData receives.
				if (chartDefinitionForDisplayList.Count > 0)
				{
					hasDataMappingElements = CompiledQueryExecutor.Execute(context, LinqQuery.GetHasData, workspaceId).ToList();
				}
			}
			// AddHasData takes a List<ICodedEntity>, so the display items are cast into a new
			// list; Cast throws InvalidCastException for an item that does not implement
			// ICodedEntity.
			var iCodedEntityWithHasDataList = chartDefinitionForDisplayList.Cast<ICodedEntity>().ToList();
			EntityUtils.AddHasData(iCodedEntityWithHasDataList, hasDataMappingElements);
			return chartDefinitionForDisplayList;
		}
		
		internal static List<ChartDefinitionForDisplay> GetListWithoutHasData(SqlConnection connection, SqlTransaction transaction, int workspaceId)
		{
			// A null connection means the caller has none to share, so a fresh context with its
			// own connection is used; otherwise the query joins the caller's connection and, when
			// not null, its transaction.
			if(connection == null)
			{
				using (var context = GetDataContextForSelect())
				{
					return CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
				}
			}
			using (var context = GetDataContextForSelect(connection, transaction))
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
			}
		}
		#endregion

		internal static List<UsingEntityWithParent> GetWhereUsed(int chartDefinitionId)
		{
			// Returns the workspace holding the definition as its single user; an unknown id
			// yields an empty list.
			using (var context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsedQuery, chartDefinitionId).ToList();
			}
		}
		#region Delete()
		/// <summary>
		/// Deletes a single ChartDefinition object by its primary key.
		/// </summary>
		/// <param name="chartDefinitionId">The Chart Definition Id.</param>
		public static void Delete(int chartDefinitionId)
		{
			// DeleteCustom removes the definition through the stored procedure and returns true,
			// and that result decides whether the method returns here.
			if (DeleteCustom(chartDefinitionId))
			{
				// Deleted by custom code.
				return;
			}

			ChartDefinition obj = GetByKey(chartDefinitionId, Int32.MaxValue);
			if (obj == null)
			{
				return;
			}
			var deletedEntityList = new List<PersistenceBase>();
			ChartDefinitionDAO.DeleteChartDefinition(obj, deletedEntityList);
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction();

			try
			{
				using (var context = GetDataContextForUpdate(connection, transaction))
				{
					DeleteEntityList(context, deletedEntityList);
				}
				transaction.Commit();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				if (ex is System.Data.Linq.ChangeConflictException)
				{
					SqlUtil.HandleSqlException(ex as System.Data.Linq.ChangeConflictException);
				}
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Removes a definition graph the caller already holds. The entities are gathered into
		/// deletedEntityList before any connection opens, children ahead of the entities that hold
		/// them. They are then deleted in that order under one transaction at the default isolation
		/// level.
		/// </summary>
		public static void Delete(ChartDefinition obj)
		{
			var deletedEntityList = new List<PersistenceBase>();
			DeleteChartDefinition(obj, deletedEntityList);
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction();

			try
			{
				using (var context = GetDataContextForUpdate(connection, transaction))
				{
					DeleteEntityList(context, deletedEntityList);
				}
				transaction.Commit();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				if (ex is System.Data.Linq.ChangeConflictException)
				{
					SqlUtil.HandleSqlException(ex as System.Data.Linq.ChangeConflictException);
				}
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		#endregion


		#region Save()
		/// <summary>
		/// Saves a ChartDefinition to the database.
		/// </summary>
		/// <param name="obj">The ChartDefinition to save.</param>
		public static void Save(ChartDefinition obj)
		{
			// SaveCustom commits the save itself and returns true, which is the condition for
			// returning here.
			if (SaveCustom(obj))
			{
				// Saved by custom code.
				return;
			}

			var deletedEntityList = new List<PersistenceBase>();
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction();

			try
			{
				using (var context = GetDataContextForUpdate(connection, transaction))
				{
					SaveChartDefinition(context, obj, deletedEntityList);
					context.SubmitChanges();
					DeleteEntityList(context, deletedEntityList);
				}
				transaction.Commit();
				obj.Reset();
			}
			catch (Exception ex)
			{
				transaction.Rollback();
				if (ex is System.Data.Linq.ChangeConflictException)
				{
					SqlUtil.HandleSqlException(ex as System.Data.Linq.ChangeConflictException);
				}
				throw;
			}
			finally
			{
				connection.Close();
			}
		}
		#endregion
		#endregion
		#region Methods: Entity collections

		/// <summary>
		/// Runs DeleteChartDefinition over every item of the set, gathering all their entities into
		/// one shared list for a later DeleteEntityList.
		/// </summary>
		public static void DeleteChartDefinitionList(WorkspaceDataContext context, EntitySet<ChartDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartDefinition obj in list)
			{
				DeleteChartDefinition(obj, deletedEntities);
			}
		}
		/// <summary>
		/// Stages every definition of the set on the context through SaveChartDefinition; nothing
		/// is submitted here.
		/// </summary>
		public static void SaveChartDefinitionList(WorkspaceDataContext context, EntitySet<ChartDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartDefinition obj in list)
			{
				SaveChartDefinition(context, obj, deletedEntities);
			}
		}

		#endregion
		#region Methods: Internal persistence helpers


		/// <summary>
		/// Gathers the definition's whole graph for deletion, covering both the current child lists
		/// and the Deleted lists of children already removed from the object; each child is added
		/// before the definition, so DeleteEntityList removes the children first.
		/// </summary>
		internal static void DeleteChartDefinition(ChartDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteAxisDefinitionList(obj.DeletedAxisDefinitionList, deletedEntities);
			DeleteAxisDefinitionList(obj.AxisDefinitionList, deletedEntities);
			DeleteChartDisplayProperties(obj.ChartDisplayProperties, deletedEntities);
			DeleteChartItemDefinitionList(obj.DeletedChartItemDefinitionList, deletedEntities);
			DeleteChartItemDefinitionList(obj.ChartItemDefinitionList, deletedEntities);
			DeleteChartValueLabelsDefinition(obj.ChartValueLabelsDefinition, deletedEntities);

			deletedEntities.Add(obj);
		}

		/// <summary>
		/// New entities are queued for insert. Existing ones are attached: Attach(obj, true) marks
		/// the entity modified so SubmitChanges writes an UPDATE, while false attaches it
		/// unchanged. ChartDisplayProperties and ChartValueLabelsDefinition are read without a null
		/// check, so both are expected to be set.
		/// </summary>
		internal static void SaveChartDefinition(WorkspaceDataContext context, ChartDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartDefinition.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartDefinition.Attach(obj, obj.IsModified);
			}

			// Current children are staged for save, while those in the Deleted lists are only
			// added to deletedEntities; they are not removed until the caller runs
			// DeleteEntityList after SubmitChanges.
			SaveAxisDefinitionList(context, obj.AxisDefinitionList, deletedEntities);
			foreach (AxisDefinition deletedObj in obj.DeletedAxisDefinitionList)
			{
				DeleteAxisDefinition(deletedObj, deletedEntities);
			}
			SaveChartDisplayProperties(context, obj.ChartDisplayProperties, deletedEntities);
			SaveChartItemDefinitionList(context, obj.ChartItemDefinitionList, deletedEntities);
			foreach (ChartItemDefinition deletedObj in obj.DeletedChartItemDefinitionList)
			{
				DeleteChartItemDefinition(deletedObj, deletedEntities);
			}
			SaveChartValueLabelsDefinition(context, obj.ChartValueLabelsDefinition, deletedEntities);
		}


		/// <summary>
		/// The axis font is added ahead of the axis itself, keeping the child-first order of the
		/// list.
		/// </summary>
		internal static void DeleteAxisDefinition(AxisDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteFontInfo(obj.FontInfo, deletedEntities);

			deletedEntities.Add(obj);
		}

		internal static void SaveAxisDefinition(WorkspaceDataContext context, AxisDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.AxisDefinition.InsertOnSubmit(obj);
			}
			else
			{
				context.AxisDefinition.Attach(obj, obj.IsModified);
			}

			SaveFontInfo(context, obj.FontInfo, deletedEntities);
		}

		/// <summary>
		/// Each list helper here walks its list in enumeration order, so the order of entries in
		/// deletedEntities follows the order of the lists.
		/// </summary>
		internal static void DeleteAxisDefinitionList(IEnumerable<AxisDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (AxisDefinition obj in list)
			{
				DeleteAxisDefinition(obj, deletedEntities);
			}
		}
		internal static void SaveAxisDefinitionList(WorkspaceDataContext context, IEnumerable<AxisDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (AxisDefinition obj in list)
			{
				SaveAxisDefinition(context, obj, deletedEntities);
			}
		}


		/// <summary>
		/// Frame, font and legend (with the legend's own font, via DeleteLegendDefinition) are
		/// added before the properties row.
		/// </summary>
		internal static void DeleteChartDisplayProperties(ChartDisplayProperties obj, List<PersistenceBase> deletedEntities)
		{
			DeleteChartFrame(obj.ChartFrame, deletedEntities);
			DeleteFontInfo(obj.FontInfo, deletedEntities);
			DeleteLegendDefinition(obj.LegendDefinition, deletedEntities);


			deletedEntities.Add(obj);
		}

		/// <summary>
		/// Frame, font and legend are saved with no null check, so each must be present on the
		/// properties.
		/// </summary>
		internal static void SaveChartDisplayProperties(WorkspaceDataContext context, ChartDisplayProperties obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartDisplayProperties.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartDisplayProperties.Attach(obj, obj.IsModified);
			}

			SaveChartFrame(context, obj.ChartFrame, deletedEntities);
			SaveFontInfo(context, obj.FontInfo, deletedEntities);
			SaveLegendDefinition(context, obj.LegendDefinition, deletedEntities);
		}


		internal static void DeleteChartFrame(ChartFrame obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}

		internal static void SaveChartFrame(WorkspaceDataContext context, ChartFrame obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartFrame.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartFrame.Attach(obj, obj.IsModified);
			}
		}

		/// <summary>
		/// Item groups, both current and already removed, are gathered along with their values
		/// before the item itself.
		/// </summary>
		internal static void DeleteChartItemDefinition(ChartItemDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteChartItemGroupDefinitionList(obj.DeletedChartItemGroupDefinitionList, deletedEntities);
			DeleteChartItemGroupDefinitionList(obj.ChartItemGroupDefinitionList, deletedEntities);

			deletedEntities.Add(obj);
		}

		/// <summary>
		/// Mirrors SaveChartDefinition one level down: the item is inserted or attached, current
		/// groups are staged, and removed groups are only gathered for later deletion.
		/// </summary>
		internal static void SaveChartItemDefinition(WorkspaceDataContext context, ChartItemDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartItemDefinition.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartItemDefinition.Attach(obj, obj.IsModified);
			}

			SaveChartItemGroupDefinitionList(context, obj.ChartItemGroupDefinitionList, deletedEntities);
			foreach (ChartItemGroupDefinition deletedObj in obj.DeletedChartItemGroupDefinitionList)
			{
				DeleteChartItemGroupDefinition(deletedObj, deletedEntities);
			}
		}


		internal static void DeleteChartItemDefinitionList(IEnumerable<ChartItemDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartItemDefinition obj in list)
			{
				DeleteChartItemDefinition(obj, deletedEntities);
			}
		}
		internal static void SaveChartItemDefinitionList(WorkspaceDataContext context, IEnumerable<ChartItemDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartItemDefinition obj in list)
			{
				SaveChartItemDefinition(context, obj, deletedEntities);
			}
		}

		/// <summary>
		/// Group values, current and removed, are added before their group.
		/// </summary>
		internal static void DeleteChartItemGroupDefinition(ChartItemGroupDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteChartItemGroupValueList(obj.DeletedChartItemGroupValueList, deletedEntities);
			DeleteChartItemGroupValueList(obj.ChartItemGroupValueList, deletedEntities);

			deletedEntities.Add(obj);
		}

		/// <summary>
		/// The group is inserted or attached, its current values are staged, and its removed values
		/// are only added to deletedEntities.
		/// </summary>
		internal static void SaveChartItemGroupDefinition(WorkspaceDataContext context, ChartItemGroupDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartItemGroupDefinition.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartItemGroupDefinition.Attach(obj, obj.IsModified);
			}

			SaveChartItemGroupValueList(context, obj.ChartItemGroupValueList, deletedEntities);
			foreach (ChartItemGroupValue deletedObj in obj.DeletedChartItemGroupValueList)
			{
				DeleteChartItemGroupValue(deletedObj, deletedEntities);
			}
		}


		internal static void DeleteChartItemGroupDefinitionList(IEnumerable<ChartItemGroupDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartItemGroupDefinition obj in list)
			{
				DeleteChartItemGroupDefinition(obj, deletedEntities);
			}
		}
		internal static void SaveChartItemGroupDefinitionList(WorkspaceDataContext context, IEnumerable<ChartItemGroupDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartItemGroupDefinition obj in list)
			{
				SaveChartItemGroupDefinition(context, obj, deletedEntities);
			}
		}

		/// <summary>
		/// A group value has no children here, so only the value itself is added.
		/// </summary>
		internal static void DeleteChartItemGroupValue(ChartItemGroupValue obj, List<PersistenceBase> deletedEntities)
		{

			deletedEntities.Add(obj);
		}

		internal static void SaveChartItemGroupValue(WorkspaceDataContext context, ChartItemGroupValue obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartItemGroupValue.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartItemGroupValue.Attach(obj, obj.IsModified);
			}
		}

		internal static void DeleteChartItemGroupValueList(IEnumerable<ChartItemGroupValue> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartItemGroupValue obj in list)
			{
				DeleteChartItemGroupValue(obj, deletedEntities);
			}
		}
		internal static void SaveChartItemGroupValueList(WorkspaceDataContext context, IEnumerable<ChartItemGroupValue> list, List<PersistenceBase> deletedEntities)
		{
			foreach (ChartItemGroupValue obj in list)
			{
				SaveChartItemGroupValue(context, obj, deletedEntities);
			}
		}

		/// <summary>
		/// Value labels have no children here, so only the entity is added.
		/// </summary>
		internal static void DeleteChartValueLabelsDefinition(ChartValueLabelsDefinition obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}

		internal static void SaveChartValueLabelsDefinition(WorkspaceDataContext context, ChartValueLabelsDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.ChartValueLabelsDefinition.InsertOnSubmit(obj);
			}
			else
			{
				context.ChartValueLabelsDefinition.Attach(obj, obj.IsModified);
			}
		}

		/// <summary>
		/// FontInfo is reached from axes, display properties and legends, and each reference is
		/// added where the walk finds it.
		/// </summary>
		internal static void DeleteFontInfo(FontInfo obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}

		internal static void SaveFontInfo(WorkspaceDataContext context, FontInfo obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.FontInfo.InsertOnSubmit(obj);
			}
			else
			{
				context.FontInfo.Attach(obj, obj.IsModified);
			}
		}

		/// <summary>
		/// The legend's font is added before the legend.
		/// </summary>
		internal static void DeleteLegendDefinition(LegendDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteFontInfo(obj.FontInfo, deletedEntities);

			deletedEntities.Add(obj);
		}

		/// <summary>
		/// Saves the legend and then its font; SaveChartDisplayProperties reaches this for the
		/// legend it holds.
		/// </summary>
		internal static void SaveLegendDefinition(WorkspaceDataContext context, LegendDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.LegendDefinition.InsertOnSubmit(obj);
			}
			else
			{
				context.LegendDefinition.Attach(obj, obj.IsModified);
			}

			SaveFontInfo(context, obj.FontInfo, deletedEntities);
		}



		/// <summary>
		/// Attempts to call DeleteOnSubmit() on a list of PersistenceBase objects from their entity type.
		/// </summary>
		internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
		{
			// Each entity is attached, unmodified, to the table for its runtime entity type,
			// because LINQ to SQL can only delete an entity the context knows. DeleteOnSubmit then
			// queues the DELETE and SubmitChanges sends it at once, so deletions go one per round
			// trip in list order. A failure part way leaves the earlier deletes in the open
			// transaction for the caller to roll back.
			foreach (PersistenceBase entity in deletedEntities)
			{
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				context.SubmitChanges();
			}
		}
		#endregion
	}
	#endregion

} // End of namespace
