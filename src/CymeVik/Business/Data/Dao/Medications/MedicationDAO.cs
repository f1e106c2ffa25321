/*
 * Loads, saves and deletes Medication rows through LINQ to SQL data contexts. Reads use
 * non-tracking contexts and writes use contexts with deferred loading off. Each context can be
 * bound to an optional SqlContext's connection and transaction. Deletes collect entities into a
 * list first; Save and Delete then open a SqlContext, attach or insert the entities in an update
 * context and submit. Any exception is handed to that SqlContext. Save and Delete(int) first call
 * custom hooks that can handle the work and skip the default path. Load options are cached per
 * clamped depth.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Customers;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Medications;
using CymeVik.Data.Core;
using CompiledQueryExecutor = CymeVik.Business.Data.Core.CompiledQueryExecutor;

namespace CymeVik.Business.Data.Dao.Medications
{
    /// <summary>
    /// Provides the ability to insert, update and delete the Medication entity.
    /// </summary>
    public static class MedicationDAO
    {

        #region Delete Routines
        /// <summary>
        /// Attempts to delete from data source the Medication entity identified
        /// by the provided child entity key.
        /// </summary>
        public static void Delete(int medicationId, SqlContext context = null)
        {
            // DeleteCustom currently returns false, so the lookup-and-delete path below always
            // runs.
            if (DeleteCustom(medicationId, context))
                return;

            // Loads with int.MaxValue as depth, but GetDefaultLoadOptions turns any positive depth
            // into 0, so no related rows are loaded. The lookup runs inside the caller's
            // transaction when a SqlContext is provided.
            Medication entity;
            // The select context has object tracking off, so the loaded entity is not held by this
            // context and can later be attached to the separate update context.
            using (MedicationDataContext selectContext = GetDataContextForSelect(context))
            {
                selectContext.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
                entity = CompiledQueryExecutor.Execute(selectContext, LinqQuery.GetByKey, medicationId);
            }

            // A missing row is treated as already deleted, so no exception is raised and nothing
            // is submitted.
            if (entity == null)
                return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            // Only the root entity is queued; DeleteMedication adds nothing for children.
            DeleteMedication(entity, deletedEntities);
            using (SqlContext sqlContext = new SqlContext(context, true))
            {
                try
                {
                    using (MedicationDataContext dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        // The deletes run on a context bound to the SqlContext's connection and
                        // transaction, so they share the caller's transaction when one was passed.
                        DeleteEntityList(dataContext, deletedEntities);
                        
                    }
                }
                catch (Exception ex)
                {
                    // Errors are not rethrown here directly; whether the caller sees them depends
                    // on HandleException.
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Attempts to delete from data source the Medication entity represented by the
        /// provided domain double.
        /// </summary>
        /// <param name="entity">
        /// The domain entity to be deleted.
        /// </param>
        public static void Delete(Medication entity, SqlContext context = null)
        {
            // Unlike Delete(int), this overload skips both the existence check and DeleteCustom
            // and trusts the caller's entity to match an existing row.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteMedication(entity, deletedEntities);
            using (SqlContext sqlContext = new SqlContext(context, true))
            {
                try
                {
                    using (MedicationDataContext dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(dataContext, deletedEntities);
                        
                    }
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Each item is queued in enumeration order; nothing is sent to the database until
        /// DeleteEntityList runs.
        /// </summary>
        internal static void DeleteMedicationList(IEnumerable<Medication> list, List<PersistenceBase> deletedEntities)
        {
            foreach (Medication entity in list)
            {
                DeleteMedication(entity, deletedEntities);
            }
        }

        internal static void DeleteMedication(Medication entity, List<PersistenceBase> deletedEntities)
        {
            // Duplicates are not filtered, so queuing the same entity twice makes DeleteEntityList
            // attach it twice.
            deletedEntities.Add(entity);
        }

        #endregion

        #region Insert/Update Routines
        /// <summary>
        /// Attempts to save Medication through the context provided.
        /// </summary>
        /// <param name="entity">
        /// An instance of the Medication that is to be saved.
        /// </param>
        public static void Save(Medication entity, SqlContext context = null)
        {                    
            
            // SaveCustom currently returns false, so the default insert/attach path always runs.
            if (SaveCustom(entity, context))
                return;
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            using (SqlContext sqlContext = new SqlContext(context, true))
            {
                try
                {
                    using (MedicationDataContext dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        // SaveMedication never adds to deletedEntities, so with the shown code the
                        // DeleteEntityList call below has nothing to delete.
                        SaveMedication(dataContext, entity, deletedEntities);
                        // Inserts and updates are submitted before any queued deletes, so the
                        // deletes run in their own later submits.
                        dataContext.SubmitChanges();
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                    // Reset runs only after the submits succeed; if they throw, the catch is
                    // reached first and the entity keeps its pending state.
                    entity.Reset();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Each item is routed through SaveMedication, which only registers the insert or attach;
        /// the caller must call SubmitChanges on the same context.
        /// </summary>
        public static void SaveMedicationList(MedicationDataContext context, EntitySet<Medication> list, List<PersistenceBase> deletedEntities)
        {
            foreach (Medication item in list)
            {
                SaveMedication(context, item, deletedEntities);
            }
        }

        internal static void SaveMedication(MedicationDataContext context, Medication entity, List<PersistenceBase> deletedEntities)
        {
            // IsInsert chooses between the two paths. A new entity is queued as an INSERT. Any
            // other entity is attached so the context can issue an UPDATE when IsModified is true,
            // or treat it as unchanged when false.
            if (entity.IsInsert())
            {
                context.Medication.InsertOnSubmit(entity);
            }
            else
            {
                context.Medication.Attach(entity, entity.IsModified);
            }
        }

        #endregion


        #region Private Routines

        /// <summary>
        /// Each entity is attached as unmodified, then marked for deletion, and its delete is
        /// submitted before the next entity. So n queued entities cause n separate SubmitChanges
        /// calls, in list order.
        /// </summary>
        internal static void DeleteEntityList(MedicationDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase persistenceBaseEntity in deletedEntities)
            {
                // GetEntityType picks the table, so entities of any mapped type in the list go to
                // their own table rather than to Medication.
                context.GetTable(persistenceBaseEntity.GetEntityType()).Attach(persistenceBaseEntity, false);
                context.GetTable(persistenceBaseEntity.GetEntityType()).DeleteOnSubmit(persistenceBaseEntity);
                context.SubmitChanges();
            }            
        }
        #endregion

        #region GetByKey Methods

        /// <summary>
        /// Gets the Medication instance from the data source that matches the provided identity keys.
        /// </summary>
        /// <returns>
        /// If a match is found a domain double for the Medication will be returned,
        /// otherwise a null will be returned.
        /// </returns>
        public static Medication GetByKey(int medicationId, int childDepth)
        {
            // This overload takes no SqlContext, so the read always uses a fresh context outside
            // any caller transaction.
            using (MedicationDataContext dataContext = GetDataContextForSelect())
            {
                // LoadOptions must be set before the context runs a query, which is why it comes
                // before Execute.
                dataContext.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetByKey, medicationId);
            }            
        }

        #endregion

        #region GetAll Methods

        /// <summary>
        /// Gets all Medication instances that belong to the provided customer.
        /// </summary>
        public static List<Medication> GetAllForCustomer(int customerId, SqlContext context = null)
        {
            using (MedicationDataContext dataContext = GetDataContextForSelect(context))
            {
                // ToList runs the query before the using block disposes the context; returning the
                // IQueryable unmaterialized would fail once the context is gone.
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetAllInCustomer, customerId).ToList();
            }
        }

        #endregion

        #region DataLoadOptions and Context Methods

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Positive depths collapse to 0 while zero and negative values pass through unchanged.
            // For example, depths 5 and int.MaxValue both use cache key 0, but -1 stays -1.
            if(childDepth > 0)
                childDepth = 0;

            DataLoadOptions loadOptions = LoadOptionsCache.Get("MedicationDAO", childDepth);

            if (loadOptions != null) return loadOptions;
            
            loadOptions = new DataLoadOptions();

            // The value returned by Add is used instead of the newly built instance, so the caller
            // gets whatever the cache hands back for this key.
            loadOptions = LoadOptionsCache.Add("MedicationDAO", childDepth, loadOptions);
            return loadOptions;
        }

        private static MedicationDataContext GetDataContextForUpdate()
        {
            // Deferred loading is off so attached entities do not lazily pull related rows during
            // updates.
            return new MedicationDataContext { DeferredLoadingEnabled = false };
        }

        private static MedicationDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForUpdate();

            return new MedicationDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, DeferredLoadingEnabled = false };
        }

        private static MedicationDataContext GetDataContextForSelect()
        {
            // Tracking is off because these contexts only read; entities they return are not tied
            // to the context.
            return new MedicationDataContext { ObjectTrackingEnabled = false };
        }

        private static MedicationDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForSelect();

            return new MedicationDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };

        }

        #endregion

        private static class LinqQuery
        {
            #region Select Queries
            /// <summary>
            /// Stored as expressions and passed to CompiledQueryExecutor along with the data
            /// context and the key value. SingleOrDefault yields null when no row matches and
            /// throws if more than one does.
            /// </summary>
            internal static readonly Expression<Func<MedicationDataContext, int
                , Medication>>                    GetByKey
                     = (db, medicationId)
                      => db.Medication.SingleOrDefault(alias => alias.MedicationId == medicationId);

            internal static readonly Expression<Func<MedicationDataContext, int
                , IQueryable<Medication>>>                    GetAllInCustomer
                     = (db, customerId)
                      => db.Medication.Where(m => m.CustomerId == customerId);
            #endregion

        }

        

        #region Custom Partial Methods
        /// <summary>
        /// The shown body always returns false; a true result would make Delete(int) return without
        /// loading or deleting anything.
        /// </summary>
        private static bool DeleteCustom(int medicationId, SqlContext context)
        {


            return false;
        }



        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            // sourceMethod is ignored here, so every caller gets the same options for a given
            // clamped depth.
            return GetDefaultLoadOptions(childDepth);

        }


        /// <summary>
        /// The shown body always returns false; returning true would make Save skip the default
        /// submit and the entity's Reset.
        /// </summary>
        private static bool SaveCustom(Medication obj, SqlContext context)
        {

            return false;
        }

        #endregion


    }
}
