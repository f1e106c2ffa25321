/*
 * Persists VariableGroup entities through LINQ to SQL. Save and both Delete overloads open the
 * factory connection and start a transaction. They queue work through SaveVariableGroup or
 * DeleteVariableGroup, run it in an update context bound to that transaction, and then commit, or
 * roll back and rethrow. Reads use separate contexts with object tracking turned off and run the
 * expressions held in LinqQuery through CompiledQueryExecutor. DeleteCustom and SaveCustom are
 * checked first, and either can take over its whole operation by returning true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.SqlClient;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Business.Variables;


namespace CymeVik.Business.Data.Dao.VariableGroups
{
	public static class VariableGroupDAO
	{
		/// <summary>
		/// Loads the row first, so only an existing group is deleted; a missing key returns quietly
		/// before any connection is opened. Int32.MaxValue as the child depth is clamped to 1 by
		/// GetDefaultLoadOptions.
		/// </summary>
		public static void Delete(Int32 variableGroupIdentity)
		{
			if (DeleteCustom(variableGroupIdentity))
			{
				return;
			}
			VariableGroup entity = GetByKey(variableGroupIdentity, Int32.MaxValue);
			if (entity == null)
			{
				return;
			}
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteVariableGroup(entity, deletedEntities);
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction sqlTransaction = connection.BeginTransaction();
			try
			{
				// The context runs on the same connection and transaction, so the SubmitChanges
				// calls inside DeleteEntityList all roll back together on failure.
				using (VariableGroupDataContext context = GetDataContextForUpdate(connection,  sqlTransaction))
				{
					DeleteEntityList(context, deletedEntities);
				}
				sqlTransaction.Commit();
			}
			catch(Exception e)
			{
				sqlTransaction.Rollback();
				// Change conflicts are passed to SqlUtil.HandleSqlException first; if that
				// returns, the original exception is rethrown with its stack intact.
				if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException)e);
				throw;
			}
			finally
			{				
				connection.Close();
			}
		}

		/// <summary>
		/// Skips DeleteCustom and the existence check: the given object is queued as is, and
		/// DeleteEntityList attaches it as unmodified before deleting it.
		/// </summary>
		public static void Delete(VariableGroup obj)
		{
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteVariableGroup(obj, deletedEntities);
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction sqlTransaction = connection.BeginTransaction();
			try
			{
				using (VariableGroupDataContext context = GetDataContextForUpdate(connection,  sqlTransaction))
				{
					DeleteEntityList(context, deletedEntities);
				}
				sqlTransaction.Commit();
			}
			catch(Exception e)
			{
				sqlTransaction.Rollback();
				if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException)e);
				throw;
			}
			finally
			{				
				connection.Close();
			}
		}
		
		
		/// <summary>
		/// Only queues each item; nothing reaches the database until the caller passes
		/// deletedEntities to DeleteEntityList.
		/// </summary>
		public static void DeleteVariableGroupList(VariableGroupDataContext context, EntitySet<VariableGroup> list, List<PersistenceBase> deletedEntities)
		{
			foreach (VariableGroup item in list)
			{
				DeleteVariableGroup(item, deletedEntities);
			}		
		}
		
		
		/// <summary>
		/// Appends to the pending list; list order is the order in which DeleteEntityList later
		/// issues the deletes.
		/// </summary>
		internal static void DeleteVariableGroup(VariableGroup obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}
		

		public static void Save(VariableGroup obj)
		{
			if (SaveCustom(obj))
			{
				return;
			}
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			SqlTransaction sqlTransaction = connection.BeginTransaction();
			try
			{
				using (VariableGroupDataContext context = GetDataContextForUpdate(connection,  sqlTransaction))
				{
					SaveVariableGroup(context, obj, deletedEntities);
					// Submitted before DeleteEntityList, so the insert or update of obj runs ahead
					// of any queued deletes within the same transaction.
					context.SubmitChanges();
					DeleteEntityList(context, deletedEntities);
				}
				sqlTransaction.Commit();
				// Reset runs only after Commit, so a failed save leaves obj's change flags
				// untouched and the object can be saved again.
				obj.Reset();
			}
			catch(Exception e)
			{
				sqlTransaction.Rollback();
				if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException)e);
				throw;
			}
			finally
			{				
				connection.Close();
			}
		}
		
		
		public static void SaveVariableGroupList(VariableGroupDataContext context, EntitySet<VariableGroup> list, List<PersistenceBase> deletedEntities)
		{
			foreach (VariableGroup item in list)
			{
				SaveVariableGroup(context, item, deletedEntities);
			}		
		}
		
		
		/// <summary>
		/// New objects are queued for insert. Existing ones are attached: as modified when
		/// IsModified is true, so SubmitChanges writes an update, otherwise as unchanged, so no
		/// update is sent.
		/// </summary>
		internal static void SaveVariableGroup(VariableGroupDataContext context, VariableGroup obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.VariableGroup.InsertOnSubmit(obj);
			}
			else
			{
				context.VariableGroup.Attach(obj, obj.IsModified);
			}
		}
		
		
		/// <summary>
		/// Each entity is attached as unchanged to the table for its own runtime type, so one list
		/// can mix entity types. Each is then deleted and submitted separately; an empty list does
		/// nothing.
		/// </summary>
		internal static void DeleteEntityList(VariableGroupDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (PersistenceBase entity in deletedEntities)
			{
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				context.SubmitChanges();
			}
		}
		


		/// <summary>
		/// Returns null when no row matches; SingleOrDefault throws if more than one matches. The
		/// context is read-only, so the result comes back untracked.
		/// </summary>
		public static VariableGroup GetByKey(Int32 variableGroupIdentity, int childDepth)
		{			
			using (VariableGroupDataContext context = GetDataContextForSelect())
			{
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute<VariableGroupDataContext, Int32, VariableGroup>(context, LinqQuery.GetByKey, variableGroupIdentity);
			}
		}

		/// <summary>
		/// Any depth of 1 or more becomes 1, so 5 and Int32.MaxValue share the cache entry
		/// ("VariableGroupDAO", 1), while 0 and negatives keep keys of their own. On a miss an
		/// empty DataLoadOptions is added and whatever Add returns is used.
		/// </summary>
		static System.Data.Linq.DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			if (childDepth >= 1)
			{
				childDepth = 1;
			}
			DataLoadOptions dataLoadOptions = LoadOptionsCache.Get("VariableGroupDAO", childDepth);
			if (dataLoadOptions != null)
			{
				return dataLoadOptions;
			}

			dataLoadOptions = new DataLoadOptions();						
			dataLoadOptions = LoadOptionsCache.Add("VariableGroupDAO", childDepth, dataLoadOptions);
			return dataLoadOptions;
		}
		
		/// <summary>
		/// Update contexts disable deferred loading, so navigation properties are not fetched
		/// lazily while changes are tracked.
		/// </summary>
		static VariableGroupDataContext GetDataContextForUpdate()
		{
			return new VariableGroupDataContext(){DeferredLoadingEnabled=false};
		}
		
		static VariableGroupDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
		{
			return new VariableGroupDataContext(connection){Transaction=transaction, DeferredLoadingEnabled=false};
		}
				
		/// <summary>
		/// With object tracking off, entities come back detached and this context cannot submit
		/// changes.
		/// </summary>
		static VariableGroupDataContext GetDataContextForSelect()
		{
			return new VariableGroupDataContext(){ObjectTrackingEnabled=false};
		}

		static VariableGroupDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
		{
			VariableGroupDataContext result = new VariableGroupDataContext(connection);
			if (transaction != null)
			{
				result.Transaction = transaction;
			}
			result.ObjectTrackingEnabled=false;
			return result;				
		}
		
		
		/// <summary>
		/// Returns groups that are not deleted, belong to the universal subject definition
		/// classification and have a CustomerId that is null or equals customerId, ordered by Name.
		/// ToList runs the query before the context is disposed.
		/// </summary>
		public static List<IVariableGroup> GetUniversalSubjectVariableGroups(Int32 customerId)
		{			
			using (VariableGroupDataContext context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute<VariableGroupDataContext, Int32, IQueryable<IVariableGroup>>(context, LinqQuery.GetUniversalSubjectVariableGroupsQuery, customerId).ToList();
			}
		}
		

		/// <summary>
		/// The Identity is cast to Int32 for the query; null is returned when no group has that
		/// key.
		/// </summary>
		public static String GetVariableGroupName(Identity variableGroupIdentity)
		{			
			using (VariableGroupDataContext context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute<VariableGroupDataContext, Int32, String>(context, LinqQuery.GetVariableGroupNameQuery, (Int32)variableGroupIdentity);
			}
		}

		

		internal static VariableGroupDataContext GetVariableGroupDataContextForSelect(SqlConnection connection)
		{
 			return GetDataContextForSelect(connection, null);
		}
		
		
		internal static VariableGroupDataContext GetVariableGroupDataContextForSelect()
        {
            return GetDataContextForSelect();
        }
		
		
		/// <summary>
		/// Returning true here would make Delete(Int32) stop before its default path; it returns
		/// false, so the default path runs.
		/// </summary>
		static bool DeleteCustom(Int32 variableGroupIdentity)
		{
			return false;
		}
		
		/// <summary>
		/// The options depend only on childDepth, through GetDefaultLoadOptions.
		/// </summary>
		static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}
		
		/// <summary>
		/// Returning true here would make Save return before opening a connection; it returns
		/// false.
		/// </summary>
		static bool SaveCustom(VariableGroup obj)
		{
			return false;
		}
		
		/// <summary>
		/// Query expressions are built once per type and resolved through
		/// CompiledQueryCache.CompiledQueryLookup. CompiledQueryExecutor then runs each one with a
		/// context and a single integer argument.
		/// </summary>
		static class LinqQuery
		{
        	internal static readonly System.Linq.Expressions.Expression<Func<VariableGroupDataContext, Int32, VariableGroup>> GetByKey = CompiledQueryCache.CompiledQueryLookup.Resolve((VariableGroupDataContext db, Int32 variableGroupIdentity) => 
	            db.VariableGroup.SingleOrDefault(p => p.VariableGroupIdentity == variableGroupIdentity));
	             	
			
        	internal static readonly System.Linq.Expressions.Expression<Func<VariableGroupDataContext, Int32, IQueryable<IVariableGroup>>> GetUniversalSubjectVariableGroupsQuery = CompiledQueryCache.CompiledQueryLookup.Resolve((VariableGroupDataContext db, Int32 customerId) =>
                from ug in db.VariableGroup
                where (!ug.IsDeleted) &&
                   ug.VariableGroupClassificationId == (int)VariableGroupClassification.UniversalSubjectDefinitionGroup &&
                   (ug.CustomerId == null || ug.CustomerId == customerId)
                orderby ug.Name
                select ug);
                
                
	        internal static readonly System.Linq.Expressions.Expression<Func<VariableGroupDataContext, Int32, String>> GetVariableGroupNameQuery = CompiledQueryCache.CompiledQueryLookup.Resolve((VariableGroupDataContext db, Int32 variableGroupIdentity) =>
                (from p in db.VariableGroup where p.VariableGroupIdentity == variableGroupIdentity select p.Name).SingleOrDefault());
		}
	}
}
