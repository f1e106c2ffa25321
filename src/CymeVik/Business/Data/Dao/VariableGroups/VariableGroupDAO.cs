/*
 * Saves, deletes and loads single VariableGroup rows through LINQ to SQL. Delete and Save first
 * call a hook that can take over, then gather entities into a deletion list. They wrap the
 * caller's SqlContext in a new one, open an update context on its connection and transaction, and
 * pass any exception to HandleException. Select contexts turn off object tracking, so loaded
 * entities must be attached to an update context before they can be written. Update contexts turn
 * off deferred loading.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using NLog;

using CymeVik.Business.Core;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.VariableGroups
{
    public static partial class VariableGroupDAO
    {

	
#region Delete Methods

        /// <summary>
        /// Returns without error when DeleteCustom handles the request or no row has the identity.
        /// The row is loaded inside the caller's context, so a row inserted earlier in the same
        /// transaction can still be deleted.
        /// </summary>
        public static void Delete(int variableGroupIdentity, CymeVik.Data.Core.SqlContext context = null)
        {
            // custom DAO can implement a method named "DeleteCustom"
            if (DeleteCustom(variableGroupIdentity, context) )
                return;
            
            // int.MaxValue as childDepth is reduced to 0 by GetDefaultLoadOptions.
            VariableGroup entity = GetByKeyInContext(variableGroupIdentity, int.MaxValue, context);
            if( entity == null)
                return;
				
            List< PersistenceBase > deletedEntities = new List< PersistenceBase >();
            // DeleteVariableGroup only queues the entity. Nothing reaches the database until
            // DeleteEntityList runs.
            DeleteVariableGroup(entity, deletedEntities);
            
            using (CymeVik.Data.Core.SqlContext cntx = new CymeVik.Data.Core.SqlContext(context))
            {
                try
                {
                    using (var db = GetDataContextForUpdate(cntx))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }
                }
                catch (Exception e)
                {
                    cntx.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Skips both the DeleteCustom hook and the existence lookup. The passed entity is attached
        /// as-is and deleted by its key.
        /// </summary>
        public static void Delete(VariableGroup entity, CymeVik.Data.Core.SqlContext context = null)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteVariableGroup(entity, deletedEntities);

            using (CymeVik.Data.Core.SqlContext cntx = new CymeVik.Data.Core.SqlContext(context))
            {
                try
                {
                    using (var db = GetDataContextForUpdate(cntx))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }
                }
                catch (Exception e)
                {
                    cntx.HandleException(e);
                }
            }
        }

        #region Informal Children Delete Methods
        
        
        internal static void DeleteVariableGroupList( IEnumerable<VariableGroup> list , List<PersistenceBase> deletedEntities)
        {
		    foreach (VariableGroup item in list)
		    {
    		    
				DeleteVariableGroup(item, deletedEntities);
			}
        }
        
		
    	internal static void DeleteVariableGroup(VariableGroup entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}
		#endregion
		
		#endregion
		
#region Save Methods
		
		
		/// <summary>
		/// The sequence is: insert or attach, SubmitChanges, then any queued deletes.
		/// SaveVariableGroup never adds to deletedEntities, so the delete step does nothing here.
		/// </summary>
		public static void Save(VariableGroup entity, CymeVik.Data.Core.SqlContext context = null)
		{
			if (SaveCustom(entity, context) )
				return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            using (CymeVik.Data.Core.SqlContext cntx = new CymeVik.Data.Core.SqlContext(context))
			{
				try
				{
					using (var db = GetDataContextForUpdate(cntx))
					{
						SaveVariableGroup(db, entity, deletedEntities);
						db.SubmitChanges();
						DeleteEntityList(db, deletedEntities);
					}
                    // Reset runs only if every submit succeeded. After an exception, the entity
                    // keeps its insert or modified state.
                    entity.Reset();
				}
				catch (Exception e)
				{
					cntx.HandleException(e);
				}
			}			
		}
		
		#region Informal Children Save Methods
        public static void SaveVariableGroupList(VariableGroupDataContext context, EntitySet<VariableGroup> list , List<PersistenceBase> deletedEntities)
        {
		    foreach (VariableGroup item in list)
		    {
    		    
				SaveVariableGroup(context, item , deletedEntities);
			}
        }
        
		
    	internal static void SaveVariableGroup(VariableGroupDataContext context, VariableGroup entity, List<PersistenceBase> deletedEntities)
		{
			// New entities are queued for insert. Existing ones are attached with IsModified as
			// the modified flag: true makes SubmitChanges issue an update of the row, and false
			// attaches it unchanged so nothing is written.
			if (entity.IsInsert())
				context.VariableGroup.InsertOnSubmit(entity);
			else
				context.VariableGroup.Attach(entity , entity.IsModified);
		}


		#endregion
		
        /// <summary>
        /// Each entity is attached as unchanged, marked for delete and submitted on its own. Three
        /// entities therefore mean three SubmitChanges calls. If one fails, the later ones are not
        /// attempted, while the earlier ones have already been sent.
        /// </summary>
        internal static void DeleteEntityList(VariableGroupDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase pb in deletedEntities)
            {
                // GetTable by runtime type lets the list hold entities of any mapped type, not
                // only VariableGroup.
                context.GetTable(pb.GetEntityType()).Attach(pb, false);
                context.GetTable(pb.GetEntityType()).DeleteOnSubmit(pb);
                context.SubmitChanges();
            }
        }
		
		#endregion
		
#region Select Methods

        public static VariableGroup GetByKey( int variableGroupIdentity, int childDepth)
        {
			using (var db = GetDataContextForSelect())
			{
				// Load options come from the shared cache by depth. With no explicit transaction,
				// this reads on a new connection.
				db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				// SingleOrDefault returns null when no row matches and throws when more than one
				// row has the identity.
				return CompiledQueryExecutor.Execute<VariableGroupDataContext , int , VariableGroup>( db , LinqQuery.GetByKey , variableGroupIdentity);
			}
        }

        private static VariableGroup GetByKeyInContext( int variableGroupIdentity, int childDepth, SqlContext context)
        {
			using (var db = GetDataContextForSelect(context))
			{
				db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute<VariableGroupDataContext , int , VariableGroup>( db , LinqQuery.GetByKey , variableGroupIdentity);
			}
        }

        #endregion
        
        
#region Extended Properties

        /// <summary>
        /// Any positive depth collapses to 0, so 1, 5 and int.MaxValue all share cache entry 0.
        /// Zero and negative depths keep their own entries. On a cache miss, an empty
        /// DataLoadOptions is stored and returned.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth > 0)
            {
                childDepth = 0; // 0 is all with one look up but this could cause a lot of overhead
            }

            DataLoadOptions options = LoadOptionsCache.Get("VariableGroupDAO", childDepth);
            if (options != null)
                return options;

            options = new DataLoadOptions();

		
            return LoadOptionsCache.Add("VariableGroupDAO", childDepth, options);
        }
        
        private static VariableGroupDataContext GetDataContextForUpdate()
        {
			// DeferredLoadingEnabled is false, so related entities are not loaded lazily while
			// saving.
			return new VariableGroupDataContext() { DeferredLoadingEnabled = false };
        }
        
        private static VariableGroupDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            // Without a caller context, the update runs on a new connection outside any caller
            // transaction.
            if (sqlContext == null)
                return GetDataContextForUpdate();
			return new VariableGroupDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, DeferredLoadingEnabled = false };
        }
        
		private static VariableGroupDataContext GetDataContextForSelect()
		{
			// ObjectTrackingEnabled is false, so entities read here are not tracked and need
			// Attach before an update.
			return new VariableGroupDataContext() {ObjectTrackingEnabled = false};
		}
		
        private static VariableGroupDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForSelect();
            return new VariableGroupDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };
        }

        #endregion

#region Compiled Linq Queries

        private static partial class LinqQuery
        {
		    internal static readonly Expression<Func<VariableGroupDataContext , int , VariableGroup>> GetByKey =
		        ( db, variableGroupIdentity) =>
					db.VariableGroup.SingleOrDefault(alias => alias.VariableGroupIdentity == variableGroupIdentity);

        }

        #endregion
        
		#region Overridable Methods

		// Hook for Delete that runs before the default logic; returning true skips the default
        private static bool DeleteCustom(int variableGroupIdentity, SqlContext context)
        {
            // Always false here, so Delete always goes on to the lookup and the default deletion.
            return false;
        }

		// Hook for Save that runs before the default logic; returning true skips the default
        private static bool SaveCustom(VariableGroup obj, SqlContext context)
        {
            // Always false here, so Save always performs the default insert or attach.
            return false;
        }

        #endregion
        
        /// <summary>
        /// sourceMethod is ignored, so every caller gets the depth-based defaults.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
	        return GetDefaultLoadOptions(childDepth);
        }

    }
}
