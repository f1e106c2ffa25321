/*
 * Reads, saves and deletes data view definitions together with their item definitions, the items'
 * filter output variables and group-by output variables, using LINQ to SQL data contexts over a
 * SQL Server connection. Reads go through the precompiled queries in LinqQuery on contexts with
 * object tracking off, so child collections arrive only through the DataLoadOptions set before the
 * query runs. Saves walk the object graph on one update context, queueing new rows for insert and
 * attaching existing ones, while children found in the Deleted lists are gathered into a
 * deletedEntities list instead. The context first submits the inserts and updates, and then
 * DeleteEntityList removes the gathered rows one at a time inside the same transaction. The public
 * entry points that write open their own connection and transaction, roll back on any error and
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Data.Linq;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Common.Core.Util;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;
using CymeVik.Business.Data.DataContexts;

namespace CymeVik.Business.Data.Dao.Workspaces
{
	/// <summary>
	/// Answers requests for data about <c>DataViewDefinition</c> entities.
	/// </summary>
	public static class DataViewDefinitionDAO
	{
		#region LINQ

		#region make compiled queries

		/// <summary>
		/// Each query is a static readonly compiled expression, so it is built once when this
		/// nested class is first used and is then run through CompiledQueryExecutor with a context
		/// and one int argument.
		/// </summary>
		private static class LinqQuery
		{
			/// <summary>
			/// The anonymous objects are compared member by member. The first member is compared
			/// with itself, so in effect only rows whose WorkspaceId equals the argument pass, and
			/// they are sorted by Code.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<DataViewDefinitionForDisplay>>> GetListByWorkspaceId =
				CompiledQueryExecutor.Compile((WorkspaceDataContext context, int workspaceId) =>
					from el in context.DataViewDefinitionForDisplay
					where new { DataViewDefinitionId = el.DataViewDefinitionId, WorkspaceId = el.WorkspaceId } == new { DataViewDefinitionId = el.DataViewDefinitionId, WorkspaceId = workspaceId }
					orderby new { Code = el.Code }
					select el);
			/// <summary>
			/// Has-data rows for the definitions of a workspace, matched on the workspace of the
			/// mapped entity.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData =
				CompiledQueryExecutor.Compile((WorkspaceDataContext context, int workspaceId) =>
					from el in context.DataViewDefinitionHasDataMapping
					where el.EntityWorkspaceId == workspaceId
					select el);
			/// <summary>
			/// Has-data rows for the item definitions under one data view definition, matched on
			/// the parent entity id.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetDataViewItemHasData =
				CompiledQueryExecutor.Compile((WorkspaceDataContext context, int dataViewDefinitionId) =>
					from el in context.DataViewItemDefinitionHasDataMapping
					where el.ParentEntityId == dataViewDefinitionId
					select el);

		    /// <summary>
		    /// Group-by variables of one definition, sorted by Ordinal so they come back in their
		    /// stored sequence.
		    /// </summary>
		    internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<GroupByOutputVariable>>> GetGroupByVariables =
		        CompiledQueryExecutor.Compile((WorkspaceDataContext context, int dataViewDefinitionId) =>
		            from el in context.GroupByOutputVariable
		            where el.DataViewDefinitionId == dataViewDefinitionId
		            orderby new { Ordinal = el.Ordinal }
		            select el);
			// GetWhereUsed / GetDataViewItemWhereUsed
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsed =
				CompiledQueryExecutor.Compile((WorkspaceDataContext context, int dataViewDefinitionId) =>
					from x in context.WhereUsedDataViewDefinition(dataViewDefinitionId)
					select x);
			/// <summary>
			/// Works like GetWhereUsed but for a single item definition. Both wrap context
			/// functions that take the id and yield the using entities with their parents.
			/// </summary>
			internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetDataViewItemWhereUsed =
				CompiledQueryExecutor.Compile((WorkspaceDataContext context, int dataViewItemDefinitionId) =>
					from x in context.WhereUsedDataViewItemDefinition(dataViewItemDefinitionId)
					select x);
			// Get entities
			internal static readonly Expression<Func<WorkspaceDataContext, int, DataViewDefinition>> GetByKey =
				CompiledQueryExecutor.Compile((WorkspaceDataContext context, int dataViewDefinitionId) =>
					(from el in context.DataViewDefinition
					 where el.DataViewDefinitionId == dataViewDefinitionId
					 select el).Single());
		}

		#endregion

		#region get

		/// <summary>
		/// Reads a definition on a caller's connection and optional transaction. The caller keeps
		/// ownership of the connection, which is neither opened nor closed here.
		/// </summary>
		internal static DataViewDefinition GetDataViewDefintion(SqlConnection connection, SqlTransaction transaction, int dataViewDefinitionId)
		{
			using (WorkspaceDataContext context = GetDataContextForSelect(connection, transaction))
				return GetDataViewDefintion(context, dataViewDefinitionId);
		}

		/// <summary>
		/// Gets the dataViewDefinition with the given id, with its items and its group by variables.
		/// </summary>
		/// <param name="dataViewDefinitionId"></param>
		/// <returns></returns>
		public static DataViewDefinition GetDataViewDefintion(int dataViewDefinitionId)
		{
			// The connection is opened here and closed in the finally block even when the read
			// throws. A null transaction is passed because this is a plain read.
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			try
			{
				using (WorkspaceDataContext context = GetDataContextForSelect(connection, null))
					return GetDataViewDefintion(context, dataViewDefinitionId);
			}
			finally
			{
				connection.Close();
			}
		}

		#region custom

		/// <summary>
		/// Get the list of the dataViewDefinition for the given workspace containing the data.
		/// </summary>
		/// <param name="workspaceId"></param>
		/// <returns></returns>
		public static List<DataViewDefinitionForDisplay> GetListWithHasData(int workspaceId)
		{
			List<DataViewDefinitionForDisplay> result;
			List<HasDataMappingElement> hasList = null;
			// One context serves both queries. It is disposed before the flags are merged, which
			// works because both results were already copied into lists by ToList.
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
                result = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
				// The has-data query is skipped when the workspace has no definitions, which
				// leaves hasList null when it is handed to AddHasData.
				if (result.Count > 0)
					hasList = CompiledQueryExecutor.Execute(context, LinqQuery.GetHasData, workspaceId).ToList();
			}
			// Cast keeps the same object references. Whatever AddHasData sets through the
			// ICodedEntity list therefore shows on the objects returned in result.
			List<ICodedEntity> workingList = result.Cast<ICodedEntity>().ToList();
			EntityUtils.AddHasData(workingList, hasList);
			return result;
		}

        /// <summary>
        /// Get the list of the dataViewDefinition for the given workspace without the data.
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        internal static List<DataViewDefinitionForDisplay> GetListWithoutHasData(SqlConnection connection, SqlTransaction transaction, int workspaceId)
        {
            List<DataViewDefinitionForDisplay> result;
            // A null connection means the caller has none open, so a context with its default
            // connection is used. Otherwise the query runs on the caller's connection and
            // transaction, so it can see rows that this transaction wrote but has not yet
            // committed.
            if (connection == null)
            {
                using (WorkspaceDataContext context = GetDataContextForSelect())
                {
                    result = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
                }
            }
            else
            {
                using (WorkspaceDataContext context = GetDataContextForSelect(connection, transaction))
                {
                    result = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
                }
            }
            return result;
        }

		/// <summary>
		/// Returns the has-data rows of the items under the given definition, read on a fresh
		/// context that does no tracking.
		/// </summary>
		internal static List<HasDataMappingElement> GetDataViewItemDefinitionHasData(int dataViewDefinitionId)
		{
			List<HasDataMappingElement> result;
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				result = CompiledQueryExecutor.Execute(context, LinqQuery.GetDataViewItemHasData, dataViewDefinitionId).ToList();
			}
			return result;
		}
		
		/// <summary>
		/// Get the entities pointing to the given dataViewDefinition.
		/// </summary>
		/// <param name="dataViewDefinitionId"></param>
		/// <returns></returns>
		internal static List<UsingEntityWithParent> GetWhereUsed(int dataViewDefinitionId)
		{
			List<UsingEntityWithParent> result;
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				result = CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsed, dataViewDefinitionId).ToList();
			}
			return result;
		}

		/// <summary>
		/// Get the entities pointing to the given dataViewItemDefinition.
		/// </summary>
		/// <param name="dataViewItemDefinitionId"></param>
		/// <returns></returns>
		internal static List<UsingEntityWithParent> GetDataViewItemDefinitionWhereUsed(int dataViewItemDefinitionId)
		{
			List<UsingEntityWithParent> result;
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				result = CompiledQueryExecutor.Execute(context, LinqQuery.GetDataViewItemWhereUsed, dataViewItemDefinitionId).ToList();
			}
			return result;
		}

		private static DataViewDefinition GetDataViewDefintion(WorkspaceDataContext context, int dataViewDefinitionId)
		{
            // Load options must be set before the context runs its first query, so they are
            // assigned first. They bring the items and each item's filter output variables back in
            // the same read.
            context.LoadOptions = GetLoadOptionsForDataViewQuery();
			// GetByKey ends in Single, so the id is expected to match exactly one row.
			DataViewDefinition result = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, dataViewDefinitionId);
            // Group-by variables are not part of these load options. They come from a second
            // query, sorted by Ordinal, and are then handed to the entity.
            List<GroupByOutputVariable> groupByOutputVariableList = CompiledQueryExecutor.Execute(context, LinqQuery.GetGroupByVariables, dataViewDefinitionId).ToList();
            result.AddGroupByOutputVariableRetrievedFromTheDatabase(groupByOutputVariableList);
			return result;
		}

		#endregion

		#endregion

		#region save

		/// <summary>
		/// Queues the definition and its children on a caller's context for a copy. The deletion
		/// list is a fresh empty one that is thrown away afterwards, so nothing gathered into it is
		/// removed. The caller must call SubmitChanges itself.
		/// </summary>
		internal static void SaveForCopy(WorkspaceDataContext context, DataViewDefinition definition)
		{
			SaveDataViewDefinition(context, definition, new List<PersistenceBase>(0));
		}

		#region custom

		/// <summary>
		/// Removes the definition through the stored procedure in one command, on a context with
		/// its own connection, and then reports true, so Delete(int) returns right after this call.
		/// The id goes in through the {0} placeholder, which ExecuteCommand sends as a command
		/// parameter rather than as text.
		/// </summary>
		private static bool DeleteCustom(int dataViewDefinitionId)
		{
			using (WorkspaceDataContext context = GetDataContextForUpdate())
			{
				context.ExecuteCommand("EXEC dbo.DataViewDefinitionDelete @DataViewDefinitionId={0}", dataViewDefinitionId);
			}
			return true;
		}
        
        /// <summary>
        /// Builds the options for the full read once and stores them in LoadOptionsCache under a
        /// fixed key with depth 0, so later calls can take them from Get. Unlike
        /// GetDefaultLoadOptions, these leave out group-by variables, which the full read fetches
        /// with a separate sorted query.
        /// </summary>
        private static DataLoadOptions GetLoadOptionsForDataViewQuery()
        {
            DataLoadOptions result = LoadOptionsCache.Get("DataViewDefinitionDAO.CustomQuery", 0);
            if (result != null)
                return result;
            result = new DataLoadOptions();
            result.LoadWith<DataViewDefinition>(dv => dv.DataViewItemDefinitionList);
            result.LoadWith<DataViewItemDefinition>(dvi => dvi.DataViewItemDefinitionFilterOutputVariableList);
            return LoadOptionsCache.Add("DataViewDefinitionDAO.CustomQuery", 0, result);
        }


        /// <summary>
        /// The sourceMethod argument is not used. Every caller gets the default options for the
        /// given depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}
		#endregion

		/// <summary>
		/// Saves the whole graph in one transaction. It returns true on success and rethrows on
		/// failure, so Save returns straight after calling it.
		/// </summary>
		private static bool SaveCustom(DataViewDefinition definition)
		{
			// N.B.: this implementation can be used if no 'specific' code is necessary...
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>(); // nested objects that only can exist within an object we are deleting
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			// With serializable isolation, rows read by the code check stay locked against
			// conflicting changes until the transaction ends. The check and the writes that follow
			// therefore see one consistent state.
			SqlTransaction transaction = connection.BeginTransaction(System.Data.IsolationLevel.Serializable);
			try
			{
				using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
				{
					// Only new or changed definitions are checked against the codes already used
					// in the workspace. An exception from the check lands in the catch below and
					// rolls the transaction back.
					if (definition.IsInsert() || definition.IsModified)
					{
						WorkspaceDAO.ThrowExceptionIfCodeExists(context, definition.WorkspaceId, WorkspaceEntityType.DataViewDefinition,
								definition.Code, definition.DataViewDefinitionId);
					}
					SaveDataViewDefinition(context, definition, deletedEntities);
					// Inserts and updates are written first. Only after that are the gathered rows
					// deleted, each with its own submit, all within the same transaction.
					context.SubmitChanges();
					DeleteEntityList(context, deletedEntities);
				}
				transaction.Commit();
				// Reset runs only once the commit has succeeded, so whatever it clears on the
				// entity is kept when the save fails.
				definition.Reset();
				return true;
			}
			catch (Exception x)
			{
				// Any failure undoes every write of this save. A change conflict is passed to
				// SqlUtil.HandleSqlException first, and then the original exception is rethrown
				// with its stack trace intact.
				transaction.Rollback();
				if (x is ChangeConflictException)
					SqlUtil.HandleSqlException((ChangeConflictException) x);
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		#endregion

		#region delete

		/// <summary>
		/// Delete the dataViewDefinition with the given id and its children.
		/// </summary>
		/// <param name="dataViewDefinitionId"></param>
		public static void Delete(int dataViewDefinitionId)
		{
			if (DeleteCustom(dataViewDefinitionId))
				return;
			DataViewDefinition obj = GetByKey(dataViewDefinitionId, Int32.MaxValue);
			if (obj == null)
				return;
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>(); // nested objects that only can exist within an object we are deleting
			DeleteDataViewDefinition(obj, deletedEntities);
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction();
			try
			{
				using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
					DeleteEntityList(context, deletedEntities);
				transaction.Commit();
			}
			catch (Exception x)
			{
				transaction.Rollback();
				if (x is ChangeConflictException)
					SqlUtil.HandleSqlException((ChangeConflictException) x);
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

    /// <summary>
    /// Delete the given dataViewDefinition.
    /// </summary>
    /// <param name="obj"></param>
    public static void Delete(DataViewDefinition obj)
		{
			// The entity and all its descendants are gathered before a connection is opened, so no
			// connection is held while the graph is walked. Children end up ahead of their parent
			// in the list.
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>(); // nested objects that only can exist within an object we are deleting
			DeleteDataViewDefinition(obj, deletedEntities);
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction();
			try
			{
				// Only deletes are sent here. DeleteEntityList submits after each row, and the
				// commit makes all of them permanent together.
				using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
					DeleteEntityList(context, deletedEntities);
				transaction.Commit();
			}
			catch (Exception x)
			{
				transaction.Rollback();
				if (x is ChangeConflictException)
					SqlUtil.HandleSqlException((ChangeConflictException) x);
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Adds the given list of DataViewDefinition children to the list of entities to delete in the given data context.
		/// N.B.: this does not submit the delete.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="list"></param>
		/// <param name="deletedEntities">the entities to undelete in case of error</param>
		public static void DeleteDataViewDefinitionList(WorkspaceDataContext context, EntitySet<DataViewDefinition> list, List<PersistenceBase> deletedEntities)
		{
			// The context argument is not used. Entities are only gathered, not sent.
			foreach (DataViewDefinition el in list)
				DeleteDataViewDefinition(el, deletedEntities);
		}
		
		/// <summary>
		/// Walks depth first: the pending-deleted items, then the current items, then the
		/// pending-deleted and current group-by variables, and last the definition itself. Because
		/// each object is added after its children, DeleteEntityList removes child rows before the
		/// row that owns them. Example: a definition with one item that has two filter variables
		/// yields filter, filter, item, definition.
		/// </summary>
		internal static void DeleteDataViewDefinition(DataViewDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteDataViewItemDefinitionList(obj.DeletedDataViewItemDefinitionList, deletedEntities);
			DeleteDataViewItemDefinitionList(obj.DataViewItemDefinitionList, deletedEntities);
            DeleteGroupByOutputVariableList(obj.DeletedGroupByOutputVariableList, deletedEntities);
            DeleteGroupByOutputVariableList(obj.GroupByOutputVariableList, deletedEntities);
            deletedEntities.Add(obj);
		}
		
		/// <summary>
		/// An item follows the same order: its filter variables and group-by variables, both
		/// pending-deleted and current, and then the item itself.
		/// </summary>
		internal static void DeleteDataViewItemDefinition(DataViewItemDefinition obj, List<PersistenceBase> deletedEntities)
		{
			DeleteDataViewItemDefinitionFilterOutputVariableList(obj.DeletedDataViewItemDefinitionFilterOutputVariableList, deletedEntities);
			DeleteDataViewItemDefinitionFilterOutputVariableList(obj.DataViewItemDefinitionFilterOutputVariableList, deletedEntities);
            DeleteGroupByOutputVariableList(obj.DeletedGroupByOutputVariableList, deletedEntities);
            DeleteGroupByOutputVariableList(obj.GroupByOutputVariableList, deletedEntities);
            deletedEntities.Add(obj);
		}
		
		internal static void DeleteDataViewItemDefinitionList(IEnumerable<DataViewItemDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinition el in list)
				DeleteDataViewItemDefinition(el, deletedEntities);
		}

		internal static void DeleteDataViewItemDefinitionFilterOutputVariable(DataViewItemDefinitionFilterOutputVariable obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}

		internal static void DeleteDataViewItemDefinitionFilterOutputVariableList(IEnumerable<DataViewItemDefinitionFilterOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinitionFilterOutputVariable el in list)
				DeleteDataViewItemDefinitionFilterOutputVariable(el, deletedEntities);
		}

		internal static void DeleteGroupByOutputVariable(GroupByOutputVariable obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}

		internal static void DeleteGroupByOutputVariableList(IEnumerable<GroupByOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (GroupByOutputVariable el in list)
				DeleteGroupByOutputVariable(el, deletedEntities);
		}

		#endregion

		#region save

		/// <summary>
		/// Saves the given dataViewDefinition in the data base.
		/// All relations (and children) are saved.
		/// </summary>
		/// <param name="obj"></param>
		public static void Save(DataViewDefinition obj)
		{
			// SaveCustom performs the whole save in its own transaction.
			if (SaveCustom(obj))
				return;
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>(); // nested objects that only can exist within an object we are deleting
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction transaction = connection.BeginTransaction();
			try
			{
				using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
				{
					SaveDataViewDefinition(context, obj, deletedEntities);
					context.SubmitChanges();
					DeleteEntityList(context, deletedEntities);
				}
				transaction.Commit();
				obj.Reset();
			}
			catch (Exception x)
			{
				transaction.Rollback();
				if (x is ChangeConflictException)
					SqlUtil.HandleSqlException((ChangeConflictException) x);
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Adds or updates the given list of DataViewDefinition children (and their children) in the given data context.
		/// N.B.: This does not submit the update.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="list"></param>
		/// <param name="deletedEntities">the entities to undelete in case of error</param>
		public static void SaveDataViewDefinitionList(WorkspaceDataContext context, EntitySet<DataViewDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewDefinition el in list)
				SaveDataViewDefinition(context, el, deletedEntities);
		}

		/// <summary>
		/// Registers the definition with the context but writes nothing. A new definition is queued
		/// for insert. An existing one is attached and marked modified only when IsModified is
		/// true, so an unchanged row sends no UPDATE. Current children are saved recursively on the
		/// same context. Children in the Deleted lists go into deletedEntities instead, to be
		/// removed after the first SubmitChanges.
		/// </summary>
		internal static void SaveDataViewDefinition(WorkspaceDataContext context, DataViewDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
				context.DataViewDefinition.InsertOnSubmit(obj);
			else
				context.DataViewDefinition.Attach(obj, obj.IsModified);
			SaveDataViewItemDefinitionList(context, obj.DataViewItemDefinitionList, deletedEntities);
			foreach (DataViewItemDefinition el in obj.DeletedDataViewItemDefinitionList)
				DeleteDataViewItemDefinition(el, deletedEntities);
            SaveGroupByOutputVariableList(context, obj.GroupByOutputVariableList, deletedEntities);
            foreach (GroupByOutputVariable el in obj.DeletedGroupByOutputVariableList)
                DeleteGroupByOutputVariable(el, deletedEntities);
        }

        /// <summary>
        /// An item follows the same pattern one level down, with its filter variables and its
        /// group-by variables.
        /// </summary>
        internal static void SaveDataViewItemDefinition(WorkspaceDataContext context, DataViewItemDefinition obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
				context.DataViewItemDefinition.InsertOnSubmit(obj);
			else
				context.DataViewItemDefinition.Attach(obj, obj.IsModified);
			SaveDataViewItemDefinitionFilterOutputVariableList(context, obj.DataViewItemDefinitionFilterOutputVariableList, deletedEntities);
			foreach (DataViewItemDefinitionFilterOutputVariable el in obj.DeletedDataViewItemDefinitionFilterOutputVariableList)
				DeleteDataViewItemDefinitionFilterOutputVariable(el, deletedEntities);
            SaveGroupByOutputVariableList(context, obj.GroupByOutputVariableList, deletedEntities);
            foreach (GroupByOutputVariable el in obj.DeletedGroupByOutputVariableList)
                DeleteGroupByOutputVariable(el, deletedEntities);
        }

        internal static void SaveDataViewItemDefinitionList(WorkspaceDataContext context, IEnumerable<DataViewItemDefinition> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinition el in list)
				SaveDataViewItemDefinition(context, el, deletedEntities);
		}

		/// <summary>
		/// A leaf entity has no children, so deletedEntities is not used here or in the group-by
		/// variant below.
		/// </summary>
		internal static void SaveDataViewItemDefinitionFilterOutputVariable(WorkspaceDataContext context, DataViewItemDefinitionFilterOutputVariable obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
				context.DataViewItemDefinitionFilterOutputVariable.InsertOnSubmit(obj);
			else
				context.DataViewItemDefinitionFilterOutputVariable.Attach(obj, obj.IsModified);
		}

		internal static void SaveDataViewItemDefinitionFilterOutputVariableList(WorkspaceDataContext context, IEnumerable<DataViewItemDefinitionFilterOutputVariable> list, List<PersistenceBase> deletedEntities)
		{
			foreach (DataViewItemDefinitionFilterOutputVariable el in list)
				SaveDataViewItemDefinitionFilterOutputVariable(context, el, deletedEntities);
		}


		internal static void SaveGroupByOutputVariable(WorkspaceDataContext context, GroupByOutputVariable obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
                context.GroupByOutputVariable.InsertOnSubmit(obj);
            else
                context.GroupByOutputVariable.Attach(obj, obj.IsModified);
        }

        internal static void SaveGroupByOutputVariableList(WorkspaceDataContext context, IEnumerable<GroupByOutputVariable> list, List<PersistenceBase> deletedEntities)
        {
            foreach (GroupByOutputVariable el in list)
                SaveGroupByOutputVariable(context, el, deletedEntities);
        }


		/// <summary>
		/// Attach makes the context track each row as unchanged so that DeleteOnSubmit can mark it.
		/// SubmitChanges runs once per row, sending the deletes one at a time in list order, so
		/// children go before their parents. The first delete that fails throws and ends the loop,
		/// and the caller's transaction rolls back.
		/// </summary>
		internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (PersistenceBase el in deletedEntities)
			{
				context.GetTable(el.GetEntityType()).Attach(el, false);
				context.GetTable(el.GetEntityType()).DeleteOnSubmit(el);
				context.SubmitChanges();
			}
		}

		#endregion

		#endregion

		#region GetByKey

		#region Get

		/// <summary>
		/// Gets a dataViewDefinition with the given key.
		/// </summary>
		/// <param name="dataViewDefinitionId"></param>
		/// <param name="childDepth">the number of child levels you want to retrieve. Use 0 to get no children. Max is 3.</param>
		/// <returns></returns>
		/// <exception cref="System.Data.SqlClient.SqlException"/>
		/// <exception cref="System.TimeoutException"/>
		public static DataViewDefinition GetByKey(int dataViewDefinitionId, int childDepth)
		{
			DataViewDefinition result;
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
                // The child depth decides which collections come back in the same read. A select
                // context has object tracking off, so LINQ to SQL cannot load children lazily, and
                // anything left out of the options is not loaded later.
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				result = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, dataViewDefinitionId);
			}
			return result;
		}


        #endregion

		#region Get Load Options

		private static DataLoadOptions GetDefaultLoadOptions(int childDepth) // N.B.: we can define several versions of this method named GetLoadOptionsXYZ1(int childDepth), etc.
		{
			// Depths above 3 are clamped to 3, and each depth gets its own cached options. Depth 1
			// adds the definition's items and group-by variables. Depth 2 or more also adds each
			// item's filter and group-by variables. Depth 3 adds nothing more, so it loads the
			// same as 2. Example: childDepth 7 becomes 3, misses the cache once, gets all four
			// LoadWith calls and is stored under depth 3. A depth of 0 or below builds options
			// with no LoadWith.
			if (childDepth >= 3)
				childDepth = 3;
			DataLoadOptions result = LoadOptionsCache.Get("DataViewDefinitionDAO", childDepth);
			if (result != null)
				return result;
			result = new DataLoadOptions();
			if (childDepth >= 1)
			{
				result.LoadWith<DataViewDefinition>(level1 => level1.DataViewItemDefinitionList);
                result.LoadWith<DataViewDefinition>(level1 => level1.GroupByOutputVariableList);
            }
			if (childDepth >= 2)
			{
				result.LoadWith<DataViewItemDefinition>(level2 => level2.DataViewItemDefinitionFilterOutputVariableList);
				result.LoadWith<DataViewItemDefinition>(level2 => level2.GroupByOutputVariableList);
			}
			return LoadOptionsCache.Add("DataViewDefinitionDAO", childDepth, result);
		}

		#endregion
		#region Get Data Contexts

		/// <summary>
		/// Update contexts keep object tracking on so changes can be submitted. Deferred loading is
		/// off, so reaching a relation during a save never triggers an extra query.
		/// </summary>
		private static WorkspaceDataContext GetDataContextForUpdate()
		{
			return new WorkspaceDataContext {DeferredLoadingEnabled = false};
		}

		/// <summary>
		/// Because the context uses the caller's connection and transaction, its submits are part
		/// of that transaction.
		/// </summary>
		private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
		{
			return new WorkspaceDataContext(connection) {Transaction = transaction, DeferredLoadingEnabled = false};
		}

		/// <summary>
		/// Read-only contexts turn object tracking off, which in LINQ to SQL also turns off
		/// deferred loading. Children therefore come only through LoadOptions.
		/// </summary>
		private static WorkspaceDataContext GetDataContextForSelect()
		{
			return new WorkspaceDataContext {ObjectTrackingEnabled = false};
		}

		private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
		{
			WorkspaceDataContext result = new WorkspaceDataContext(connection);
			// The transaction is set only when one is given, so the same method serves reads
			// inside a caller's transaction and reads on a bare connection.
			if (transaction != null)
				result.Transaction = transaction;
			result.ObjectTrackingEnabled = false;
			return result;
		}

		#endregion
		#endregion
	}
}
