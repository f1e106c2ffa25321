/*
 * Reads and writes TangoConfiguration rows through LINQ to SQL data contexts that are built for
 * each call, either on their own connection or on the connection and transaction of a given
 * SqlContext. Reads use contexts with object tracking off and run the expression queries in
 * LinqQuery through CompiledQueryExecutor. Writes use contexts with deferred loading off. Save
 * inserts or attaches the entity and then submits, while Delete gathers entities into a list that
 * DeleteEntityList removes one at a time. Write errors are passed to the HandleException of a
 * SqlContext that wraps the caller's context.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Rewards;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Rewards
{
    public static class TangoConfigurationDAO
    {
        /// <summary>
        /// Returns false, so Delete(int) always goes on to the generic lookup and delete; a true
        /// result would make it return without touching the database.
        /// </summary>
        private static bool DeleteCustom(int tangoConfigurationId, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// SingleOrDefault yields null when no row has the id and throws if more than one row
        /// matches.
        /// </summary>
        public static TangoConfiguration Get(int tangoConfigurationId, SqlContext context)
        {
            using (SecurityDataContext db = GetDataContextForSelect(context))
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetQuery, tangoConfigurationId);
            }
        }

        /// <summary>
        /// ToList runs inside the using block so the rows are read before the context is disposed;
        /// a lazy result enumerated later would hit a disposed context.
        /// </summary>
        public static IList<TangoConfiguration> GetList(SqlContext context)
        {
            using (SecurityDataContext db = GetDataContextForSelect(context))
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetListQuery).ToList();
            }
        }

        private static bool SaveCustom(TangoConfiguration entity, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// sourceMethod is ignored, so every caller gets the default options for the given depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// The lookup goes through GetByKey, which opens its own context outside the caller's
        /// connection and transaction; Int32.MaxValue is clamped to depth 0 there. A missing row
        /// makes this return without error.
        /// </summary>
        public static void Delete(int tangoConfigurationId, SqlContext context = null)
        {
            if (DeleteCustom(tangoConfigurationId, context)) return;
            TangoConfiguration entity = GetByKey(tangoConfigurationId, Int32.MaxValue);

            if (entity == null) return;
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteTangoConfiguration(entity, deletedEntities);
            // The wrapping SqlContext is disposed when the block ends, and any failure in the
            // delete is passed to its HandleException instead of escaping the try.
            using (SqlContext sqlContext = new SqlContext(context))
            {
                try
                {
                    using (SecurityDataContext db = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }
                }
                catch (Exception exception)
                {
                    sqlContext.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Unlike Delete(int), this does not check that the row exists first; the entity is
        /// attached as it stands and then deleted.
        /// </summary>
        public static void Delete(TangoConfiguration entity, SqlContext context = null)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteTangoConfiguration(entity, deletedEntities);
            using (SqlContext sqlContext = new SqlContext(context))
            {
                try
                {
                    using (SecurityDataContext db = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }
                }
                catch (Exception exception)
                {
                    sqlContext.HandleException(exception);
                }
            }
        }

        internal static void DeleteTangoConfigurationList(IEnumerable<TangoConfiguration> list, List<PersistenceBase> deletedEntities)
        {
            foreach (TangoConfiguration entity in list)
            {
                DeleteTangoConfiguration(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Only records the entity; nothing reaches the database until DeleteEntityList runs, and
        /// deletions follow list order.
        /// </summary>
        internal static void DeleteTangoConfiguration(TangoConfiguration entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }

        /// <summary>
        /// Order matters: the entity is queued and submitted first, then the collected deletions
        /// run. SaveTangoConfiguration adds nothing to deletedEntities, so here that list stays
        /// empty.
        /// </summary>
        public static void Save(TangoConfiguration entity, SqlContext context = null)
        {
            if (SaveCustom(entity, context)) return;
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            using (SqlContext sqlContext = new SqlContext(context))
            {
                try
                {
                    using (SecurityDataContext db = GetDataContextForUpdate(sqlContext))
                    {
                        SaveTangoConfiguration(db, entity, deletedEntities);
                        db.SubmitChanges();
                        DeleteEntityList(db, deletedEntities);
                    }

                    // Reset runs only after both submit steps succeed; if either throws, the
                    // entity keeps the state it had before the call.
                    entity.Reset();
                }
                catch (Exception exception)
                {
                    sqlContext.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Only queues each entity on the given context; the caller must call SubmitChanges for
        /// anything to be written.
        /// </summary>
        public static void SaveTangoConfigurationList(SecurityDataContext context, EntitySet<TangoConfiguration> list, List<PersistenceBase> deletedEntities)
        {
            foreach (TangoConfiguration entity in list)
            {
                SaveTangoConfiguration(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// New entities are queued for insert. Existing ones are attached with IsModified as the
        /// flag: true makes LINQ to SQL treat the whole entity as changed, and false attaches it
        /// unchanged, so no update is sent for it.
        /// </summary>
        internal static void SaveTangoConfiguration(SecurityDataContext context, TangoConfiguration entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.TangoConfiguration.InsertOnSubmit(entity);
            }
            else
            {
                context.TangoConfiguration.Attach(entity, entity.IsModified);
            }
        }

        /// <summary>
        /// Each entity's table is chosen by its runtime type and attached as unchanged so it can be
        /// marked for deletion. SubmitChanges runs per item, so with entities A and B, A's delete
        /// is sent before B is attached; if B fails, A stays deleted unless a surrounding
        /// transaction is rolled back.
        /// </summary>
        internal static void DeleteEntityList(SecurityDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        public static TangoConfiguration GetByKey(int tangoConfigurationId, int childDepth)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetByKey, tangoConfigurationId);
            }
        }

        /// <summary>
        /// Positive depths collapse to 0 and negative ones pass through, so Int32.MaxValue maps to
        /// 0 and -1 stays -1. Options are cached per class name and depth, and the result of Add is
        /// what gets returned. A new DataLoadOptions has no LoadWith rules, so no related rows are
        /// loaded eagerly.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth > 0) childDepth = 0;
            DataLoadOptions loadOptions = LoadOptionsCache.Get("TangoConfigurationDAO", childDepth);
            if (loadOptions != null) return loadOptions;
            loadOptions = new DataLoadOptions();
            loadOptions = LoadOptionsCache.Add("TangoConfigurationDAO", childDepth, loadOptions);
            return loadOptions;
        }

        /// <summary>
        /// Without a SqlContext the update context uses its default connection and no transaction.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate()
        {
            return new SecurityDataContext { DeferredLoadingEnabled = false }; 
        }

        private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            // A null context falls back to a standalone context instead of joining a connection
            // and transaction.
            if (sqlContext ==  null) return GetDataContextForUpdate();
            return new SecurityDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false
            };
        }

        /// <summary>
        /// With object tracking off the context is read-only, so the entities it returns can later
        /// be attached to an update context.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext { ObjectTrackingEnabled = false };
        }

        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext ==  null) return GetDataContextForSelect();
            return new SecurityDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false
            };
        }
    
        /// <summary>
        /// These expressions are handed to CompiledQueryExecutor instead of being queried directly.
        /// GetQuery and GetByKey filter on the same id.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<SecurityDataContext, int, TangoConfiguration>> GetQuery = ((SecurityDataContext db, int tangoConfigurationId) => db.TangoConfiguration.SingleOrDefault(c => c.TangoConfigurationId == tangoConfigurationId));
            
            /// <summary>
            /// The identity Select returns every row with no filter.
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, IQueryable<TangoConfiguration>>> GetListQuery = ((SecurityDataContext db) => db.TangoConfiguration.Select(alias => alias));

            internal static readonly Expression<Func<SecurityDataContext, int, TangoConfiguration>> GetByKey = ((SecurityDataContext db, int tangoConfigurationId) => db.TangoConfiguration.SingleOrDefault(alias => alias.TangoConfigurationId == tangoConfigurationId));
        }
    }
}
