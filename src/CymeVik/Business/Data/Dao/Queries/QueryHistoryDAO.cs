using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Queries;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using System.Linq.Expressions;
using CymeVik.Business.Medications;
using STS = CymeVik.Business;

namespace CymeVik.Business.Data.Dao.Queries
{
	/// <summary>
	/// Static data access for QueryHistory rows, which are keyed by the pair of query id and event
	/// date. Transaction handling and delete ordering follow the same pattern as the medication
	/// data access.
	/// </summary>
	public static class QueryHistoryDAO
	{
		
		#region Delete Methods

		private static bool DeleteCustom(Int32 queryId, DateTime eventDate)
		{

			return false;
		}

		#endregion

		#region Get Methods

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}
		#endregion

		#region Save Methods

		private static bool SaveCustom(QueryHistory obj)
		{

			return false;
		}

		#endregion

		#region Public Delete and Get Methods

		/// <summary>
		/// Delete Query History.
		/// </summary>
		/// <param name="queryId">Query Id.</param>
		/// <param name="eventDate">Event Date.</param>
		public static void Delete(Int32 queryId, DateTime eventDate)
		{

			// DeleteCustom always returns false, so deletion always goes through the transaction
			// below.
			if (DeleteCustom(queryId, eventDate))
			{
				return;
			}

			//create the object to delete
			QueryHistory obj = GetByKey(queryId, eventDate, Int32.MaxValue);

			//make sure object exists
			if (obj == null)
			{
				// A missing row returns quietly without an error.
				return;
			}

			//create list of objects to delete
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//add entities to deleted entities
			DeleteQueryHistory(obj, deletedEntities);

			//get a connection
			SqlConnection cxn = SqlConnectionFactory.Instance.Connection;
			cxn.Open();
			// The transaction belongs to the open connection and is given to the context so every
			// submit runs inside it.
			SqlTransaction trans = cxn.BeginTransaction();
			try
			{
				//update the database
				using (QueryDataContext context = GetDataContextForUpdate(cxn, trans))
				{
					//delete the list (must be last operation
					DeleteEntityList(context, deletedEntities);
				}
				//commit transaction
				trans.Commit();
			}
			catch (System.Exception ex)
			{
				//rollback transaction
				trans.Rollback();
				// A change conflict is passed to SqlUtil after rollback and before rethrow. Other
				// exceptions are only rethrown.
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				// Closing in finally covers both the commit path and a failing rollback.
				cxn.Close();
			}

		}

		/// <summary>
		/// Delete Query History.
		/// </summary>
		/// <param name="obj">Query History object.</param>
		public static void Delete(QueryHistory obj)
		{

			//create list of objects to delete
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//add entities to deleted entities
			DeleteQueryHistory(obj, deletedEntities);

			//get a connection
			SqlConnection cxn = SqlConnectionFactory.Instance.Connection;
			// No existence check is made. A row that is already gone fails in SubmitChanges and is
			// rolled back.
			cxn.Open();
			SqlTransaction trans = cxn.BeginTransaction();
			try
			{
				//update the database
				using (QueryDataContext context = GetDataContextForUpdate(cxn, trans))
				{
					//delete the list (must be last operation
					DeleteEntityList(context, deletedEntities);
				}
				//commit transaction
				trans.Commit();
			}
			catch (System.Exception ex)
			{
				//rollback transaction
				trans.Rollback();
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				cxn.Close();
			}

		}


		#endregion
	
		#region Public Collection Methods

		/// <summary>
		/// Delete Query History for an EntitySet.
		/// </summary>
		/// <param name="list">List of QueryHistory.</param>
		public static void DeleteQueryHistoryList
			(QueryDataContext context, EntitySet<QueryHistory> list, List<PersistenceBase> deletedEntities)
		{
			foreach (QueryHistory obj in list)
			{
				DeleteQueryHistory(obj, deletedEntities);
			}

		}	//end: DeleteQueryHistoryList

		#endregion


		#region Private/Internal Delete Methods
		
		internal static void DeleteQueryHistory(QueryHistory obj, List<PersistenceBase> deletedEntities)
		{

			// This only queues the entity. Deletion happens later in DeleteEntityList.
			deletedEntities.Add(obj);

		}	//end: DeleteQueryHistory

		#endregion
		
		#region Public Save and Get Methods

		/// <summary>
		/// Save Query History.
		/// </summary>
		/// <param name="obj">Query History object.</param>
		public static void Save(QueryHistory obj)
		{

			// SaveCustom always returns false, so the save always uses the transaction path.
			if (SaveCustom(obj))
			{
				return;
			}

			//list of entities to delete
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//get a connection
			SqlConnection cxn = SqlConnectionFactory.Instance.Connection;
			cxn.Open();
			SqlTransaction trans = cxn.BeginTransaction();
			try
			{
				//update the database
				using (QueryDataContext context = GetDataContextForUpdate(cxn, trans))
				{
					//save children
					SaveQueryHistory(context, obj, deletedEntities);

					//save
					context.SubmitChanges();

					//delete the list (must be last operation
					DeleteEntityList(context, deletedEntities);

				}
				//commit transaction
				trans.Commit();
				// Reset runs only after the commit succeeds. A failed save keeps the pending state
				// for a retry.
				obj.Reset();
			}
			catch (System.Exception ex)
			{
				//rollback transaction
				trans.Rollback();
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				cxn.Close();
			}
		
		}

		#endregion
	
		#region Public Collection Methods

		/// <summary>
		/// Save Query History for an EntitySet.
		/// </summary>
		/// <param name="list">List of QueryHistory.</param>
		public static void SaveQueryHistoryList
			(QueryDataContext context, EntitySet<QueryHistory> list, List<PersistenceBase> deletedEntities)
		{
			foreach (QueryHistory obj in list)
			{
				SaveQueryHistory(context, obj, deletedEntities);
			}

		}	//end: SaveQueryHistoryList

		#endregion

		#region Private/Interal Save Methods
		
		internal static void SaveQueryHistory
			(QueryDataContext context, QueryHistory obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.QueryHistory.InsertOnSubmit(obj);
			}
			else
			{
				// When IsModified is false the row is tracked but no UPDATE is generated.
				context.QueryHistory.Attach(obj, obj.IsModified);
			}

		}	//end: SaveQueryHistory

		#endregion

		#region Private Helper Methods

		internal static void DeleteEntityList(QueryDataContext context, List<PersistenceBase> deletedEntities)
		{
			// this must be done last
			foreach (PersistenceBase obj in deletedEntities)
			{
				// The entity is attached as unmodified first, because DeleteOnSubmit needs it
				// tracked by this context.
				context.GetTable(obj.GetEntityType()).Attach(obj, false);
				context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
				// Each delete is submitted separately. The surrounding transaction makes the whole
				// batch all or nothing.
				context.SubmitChanges();
			}
		}

		public static QueryHistory GetByKey(Int32 queryId, DateTime eventDate, Int32 childDepth)
		{
			using (QueryDataContext context = GetDataContextForSelect())
			{

				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);

				// With tracking off, the returned object is detached and can be attached to a
				// later update context.
				return CompiledQueryExecutor.Execute<QueryDataContext, Int32, DateTime, QueryHistory>(
					context, LinqQuery.GetByKey, queryId, eventDate);
			}
		}
		#endregion

		#region DataLoadOptions

		/// <summary>
		/// Return a data load options object for the given child depth limit.
		/// </summary>
		/// <param name="childDepth">Child levels to retrieve.</param>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{

			// Depths of 1 or more collapse to 1, while 0 and negative values are cached under
			// their own key.
			if (childDepth >= 1) childDepth = 1;

			DataLoadOptions options = LoadOptionsCache
				.Get("QueryHistoryDAO", childDepth);

			if (options != null)
			{
				return options;
			}

			else
			{
				options = new DataLoadOptions();


				//add to cache
				options = LoadOptionsCache
					.Add("QueryHistoryDAO", childDepth, options);
			}

			return options;

		}	//end: GetDefaultLoadOptions

		#endregion

		#region Context Methods

		/// <summary>
		/// Return the data context.
		/// </summary>
		private static QueryDataContext GetDataContextForUpdate()
		{
			return new QueryDataContext()
			{
				DeferredLoadingEnabled = false
			};

		}	//end: GetDataContext

		/// <summary>
		/// Return the data context for updates.
		/// </summary>
		/// <param name="connection">SqlConnection object.</param>
		/// <param name="transaction">SqlTransaction object.</param>	
		private static QueryDataContext GetDataContextForUpdate(SqlConnection
			connection, SqlTransaction transaction)
		{
			return new QueryDataContext(connection)
			{
				Transaction = transaction,
				DeferredLoadingEnabled = false
			};

		}	//end: GetDataContext

		/// <summary>
		/// Return the data context for selects.
		/// </summary>
		private static QueryDataContext GetDataContextForSelect()
		{
			return new QueryDataContext()
			{
				ObjectTrackingEnabled = false
			};

		}	//end: GetDataContextForSelect

		/// <summary>
		/// Return the data context for selects.
		/// </summary>
		/// <param name="connection">SqlConnection object.</param>
		/// <param name="transaction">SqlTransaction object.</param>	
		private static QueryDataContext GetDataContextForSelect(SqlConnection
			connection, SqlTransaction transaction)
		{
			QueryDataContext context = new QueryDataContext(connection);

			//if transaction is null, there may be no connection
			if (transaction != null) context.Transaction = transaction;
			context.ObjectTrackingEnabled = false;
			return context;

		}	//end: GetDataContextForSelect

		#endregion

		#region Compiled Linq Queries
		/// <summary>
		/// Container for all queries that we compile and then store in memory to
		/// pull data faster
		/// </summary>
		/// <remarks>
		/// These must return a new context for select
		/// If this is refactored into separate files (one for each Query)
		/// then make sure to specify the load optoins.
		/// </remarks>
		static class LinqQuery
		{
			internal static readonly Expression<Func<QueryDataContext, Int32, DateTime, QueryHistory>> GetByKey =
				(db, queryId, eventDate) =>
					db.QueryHistory
						.SingleOrDefault(alias => alias.QueryId == queryId && alias.EventDate == eventDate);

		}
		#endregion

	}	//end class QueryHistoryDAO

}	//end namespace CymeVik.Business.Data.Dao.Queries
