/*
 * Generic persistence for CymeVikSystem rows, built on LINQ to SQL. Deletes and saves first offer
 * the work to DeleteCustom or SaveCustom. They then gather entities in a list and submit them
 * through an update data context, which can share a caller's SqlContext connection and
 * transaction. Reads go through select contexts with object tracking off, so the entities they
 * return are detached and must be inserted or attached again before saving. Load options come from
 * a cache keyed by this DAO's name and a child depth capped at zero.
 */
namespace CymeVik.Business.Data.Dao.Security
{
    #region USING DIRECTIVES

    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Linq;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using System.Resources;

    using CymeVik.Business.Core;
    using CymeVik.Business.Data.Core;
    using CymeVik.Business.Data.DataContexts;
    using CymeVik.Business.Security;
    using CymeVik.Business.Systems;

    using CymeVik.Common.Core.Utils;
    using CymeVik.Business.Config;

    #endregion USING DIRECTIVES

    public static partial class CymeVikSystemDAO
    {
        #region DELETE

        /// <summary>
        /// Deleting by key looks the row up first and returns quietly when it does not exist, so
        /// deleting an unknown attribute does not touch the database again.
        /// </summary>
        public static void Delete(string attribute, CymeVik.Data.Core.SqlContext context = null)
        {
            // Check for a custom method
            if (DeleteCustom(attribute, context))
            {
                return;
            }

            // The lookup runs on the caller's connection and transaction when one is passed, so
            // it sees rows inserted but not yet committed in that transaction.
            CymeVikSystem entity;
            using (var selectCtx = GetDataContextForSelect(context))
            {
                // int.MaxValue is reduced to depth 0 by GetDefaultLoadOptions, so this lookup
                // shares the cached options used by GetByKey.
                selectCtx.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
                entity = selectCtx.Execute(LinqQuery.GetByKey, attribute);
            }
            if (entity == null)
            {
                return;
            }
            var deletedEntities = new List<PersistenceBase>();
            DeleteCymeVikSystem(entity, deletedEntities);

            // Errors from the delete are passed to this SqlContext's HandleException rather than
            // leaving the try block directly.
            using var sqlContext = new CymeVik.Data.Core.SqlContext(context);
            try
            {
                using (var dbCtx = GetDataContextForUpdate(sqlContext))
                {
                    DeleteEntityList(dbCtx, deletedEntities);
                }
            }
                catch (Exception sqlex)
            {
                sqlContext.HandleException(sqlex);
            }
        }

        /// <summary>
        /// Unlike the key overload, this skips both DeleteCustom and the existence lookup, and the
        /// entity passed in is attached and deleted as given.
        /// </summary>
        public static void Delete(CymeVikSystem entity, CymeVik.Data.Core.SqlContext context = null)
        {
            var deletedEntities = new List<PersistenceBase>();
            DeleteCymeVikSystem(entity, deletedEntities);

            using var sqlContext = new CymeVik.Data.Core.SqlContext(context);
            try
            {
                using (var dbCtx = GetDataContextForUpdate(sqlContext))
                {
                    DeleteEntityList(dbCtx, deletedEntities);
                }
            }
                catch (Exception sqlex)
            {
                sqlContext.HandleException(sqlex);
            }
        }

        internal static void DeleteCymeVikSystemList(IEnumerable<CymeVikSystem> list, List<PersistenceBase> deletedEntities)
        {
            foreach (CymeVikSystem itm in list)
            {
                DeleteCymeVikSystem(itm, deletedEntities);
            }
        }

        /// <summary>
        /// CymeVikSystem has no child entities, so each call adds only the entity itself to the
        /// list.
        /// </summary>
        internal static void DeleteCymeVikSystem(CymeVikSystem entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }
        
        #endregion DELETE

        #region SAVE
        
        public static void Save(CymeVikSystem entity, CymeVik.Data.Core.SqlContext context = null)
        {
            // Check for a custom method
            if (SaveCustom(entity, context))
            {
                return;
            }

            // Create a list of entities to delete
            var deletedEntities = new List<PersistenceBase>();

            using var sqlContext = new CymeVik.Data.Core.SqlContext(context);
            // Changes are submitted before the pending deletes, and entity.Reset runs only when
            // both steps finish without throwing. SaveCymeVikSystem adds nothing to
            // deletedEntities, so the delete step has no work for this entity type.
            try
            {
                // Configure a transaction and open the connection if they are not already provided
                using (var dbCtx = GetDataContextForUpdate(sqlContext))
                {
                    // Save the entity and it's child classes
                    // NOTE: This children list will NOT containt he deleted items!
                    SaveCymeVikSystem(dbCtx, entity, deletedEntities);

                    // Submit the changes to the database
                    dbCtx.SubmitChanges();

                    // Now delete any entities pending deletion
                    DeleteEntityList(dbCtx, deletedEntities);
                }

                // Reset the modified and delete flags
                entity.Reset();
            }
                catch (Exception sqlex)
            {
                sqlContext.HandleException(sqlex);
            }
        }

        public static void SaveCymeVikSystemList(SecurityDataContext context, EntitySet<CymeVikSystem> list, List<PersistenceBase> deletedEntities)
        {
            foreach (CymeVikSystem itm in list)
            {
                SaveCymeVikSystem(context, itm, deletedEntities);
            }
        }

        /// <summary>
        /// New entities are queued for insert. Other entities are attached and marked modified only
        /// when IsModified is true, because entities from the select contexts are untracked.
        /// </summary>
        internal static void SaveCymeVikSystem(SecurityDataContext context, CymeVikSystem entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.CymeVikSystem.InsertOnSubmit(entity);
            }
            else
            {
                context.CymeVikSystem.Attach(entity, entity.IsModified);
            }
        }

        internal static void DeleteEntityList(SecurityDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
            {
                // Each entity is attached as unmodified before DeleteOnSubmit because the context
                // does not yet know it. SubmitChanges runs once per entity, so earlier deletes
                // have already been sent when a later one fails.
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        
        #endregion SAVE

        #region FETCH

        /// <summary>
        /// Uses a fresh context from the parameterless constructor, outside any caller transaction,
        /// and returns null for an unknown attribute.
        /// </summary>
        public static CymeVikSystem GetByKey(string attribute, Int32 childDepth)
        {
            using var context = GetDataContextForSelect();
            context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
            return context.Execute(LinqQuery.GetByKey, attribute);
        }


        #endregion FETCH

        #region * HELPER METHODS

        private static DataLoadOptions GetDefaultLoadOptions(Int32 childDepth)
        {
           
            //Cap the child depth at 0 since this entity has no children
            //this will help to prevent duplicate load options entries
            if (childDepth > 0) 
            {
               // Only positive depths are capped: 5 or int.MaxValue becomes 0 and reuses the
               // depth-0 cache entry, while a negative depth such as -1 keeps its own entry.
               childDepth = 0;
            }
            
            var options = LoadOptionsCache.Get("CymeVikSystemDAO", childDepth);
            if (options != null)
            {
                return options;
            }

            options = new DataLoadOptions();
            
            // The new options hold no LoadWith rules, and the method returns whatever
            // LoadOptionsCache.Add returns.
            return LoadOptionsCache.Add("CymeVikSystemDAO", childDepth, options);
        }

        static SecurityDataContext GetDataContextForUpdate()
        {
            var dataContext = new SecurityDataContext();
            // Deferred loading is off, so navigation properties on entities in this context are
            // not filled lazily.
            dataContext.DeferredLoadingEnabled = false;
            return dataContext;
        }

        static SecurityDataContext GetDataContextForUpdate(CymeVik.Data.Core.SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            // The data context joins the caller's connection and transaction, so its SubmitChanges
            // calls run inside that transaction.
            var dataContext = new SecurityDataContext(sqlContext.Connection);
            dataContext.Transaction = sqlContext.Transaction;
            dataContext.DeferredLoadingEnabled = false;
            return dataContext;
        }

        static SecurityDataContext GetDataContextForSelect()
        {
            var dataContext = new SecurityDataContext();
            // With object tracking off, entities read here cannot be saved through this context
            // and must be attached to an update context.
            dataContext.ObjectTrackingEnabled = false;
            return dataContext;
        }

        static SecurityDataContext GetDataContextForSelect(CymeVik.Data.Core.SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            var dataContext = new SecurityDataContext(sqlContext.Connection);
            dataContext.Transaction = sqlContext.Transaction;
            dataContext.ObjectTrackingEnabled = false;
            return dataContext;
        }
        #endregion * HELPER METHODS
    }
}
