/*
 * Static data access for NotificationLog rows through LINQ to SQL, with reads and writes on
 * separate kinds of BatchDataContext. Reads use a non-tracking context and run the expressions
 * held in the nested LinqQuery class through CompiledQueryExecutor. Writes open a SqlContext and
 * build a tracking context on its connection and transaction. They register inserts or attaches,
 * submit, and then delete the entities collected in a PersistenceBase list, submitting once per
 * entity. SaveCustom and DeleteCustom return false, so the default save and delete steps always
 * run. Load options are cached under one key, with the depth clamped to at most 0.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Batch;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Batch
{
    /// <summary>
    /// NotificationLog DAO
    /// </summary>
    public static class NotificationLogDAO
    {
        #region Public Static Methods
        /// <summary>
        /// Returns each log for referenceId whose CreateDate lies in the inclusive range
        /// fromDate..toDate, paired with its Notification. ToList runs inside the using block, so
        /// the rows are read before the context is disposed.
        /// </summary>
        public static List<NotificationLogResult> GetNotifications(string referenceId, DateTime fromDate, DateTime toDate)
        {
            using (var dcontext = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(dcontext, LinqQuery.FindNotificationsQuery, referenceId, fromDate, toDate).ToList();
            }
        }


        /// <summary>
        /// Returns false, so Delete always goes on to look up and remove the row itself.
        /// </summary>
        private static  bool DeleteCustom(int userId, int projectId, SqlContext context)
        {
            return false;
        }


        /// <summary>
        /// General Method to retrieve data load options
        /// </summary>
        /// <param name="sourceMethod"></param>
        /// <param name="childDepth"></param>
        /// <returns></returns>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            // The result depends only on childDepth, and sourceMethod does not change it.
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Returns false, so Save always goes on with the standard insert or attach path.
        /// </summary>
        private static bool SaveCustom(NotificationLog entity, SqlContext context)
        {
            return false;
        }
        #endregion Private Static Methods

        #region Public Static Methods
        /// <summary>
        /// Deletes a NotificationLog entity
        /// </summary>
        public static void Delete(int userId, int projectId, SqlContext context = null)
        {
            // Deletes by key: loads the row, queues it, then removes it inside the SqlContext.
            // When no row matches, it returns before any SqlContext is opened.
            if (DeleteCustom(userId, projectId, context))
            {
                return;
            }

            // Int32.MaxValue is clamped to 0 in GetDefaultLoadOptions. The lookup runs on a new
            // default select context, not on the passed context's connection or transaction.
            NotificationLog entity = GetByKey(userId, projectId, Int32.MaxValue);

            if (entity == null)
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            
            // This only appends the entity to the list, and the database is touched later in
            // DeleteEntityList.
            DeleteNotificationLog(entity, deletedEntities);
            
            // Any exception from building the context or from the deletes goes to
            // sqlc.HandleException.
            using (SqlContext sqlc = new SqlContext(context, true, null))
            {
                try
                {
                    using (BatchDataContext dbContext = GetDataContextForUpdate(sqlc))
                    {
                        DeleteEntityList(dbContext, deletedEntities);
                    }
                }
                catch (Exception ex)
                {
                    sqlc.HandleException(ex);
                }
            }
        }
        
        /// <summary>
        /// Unlike the key overload, this does no existence check. DeleteEntityList attaches the
        /// entity as unchanged before deleting it, so the entity must carry its key values.
        /// </summary>
        public static void Delete(NotificationLog entity, SqlContext context = null)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            
            DeleteNotificationLog(entity, deletedEntities);
            
            using (SqlContext sqlc = new SqlContext(context, true, null))
            {
                try
                {
                    using (BatchDataContext dbContext = GetDataContextForUpdate(sqlc))
                    {
                        DeleteEntityList(dbContext, deletedEntities);
                    }
                }
                catch (Exception ex)
                {
                    sqlc.HandleException(ex);
                }
            }
        }
        
        /// <summary>
        /// Queues every item in list for deletion, without any database call.
        /// </summary>
        internal static  void DeleteNotificationLogList(IEnumerable<NotificationLog> list, List<PersistenceBase> deletedEntities)
        
        {
            foreach (NotificationLog item in list)
            {
                DeleteNotificationLog(item, deletedEntities);
            }
        }
        
        /// <summary>
        /// Only records the entity. Callers pass the list to DeleteEntityList to issue the deletes.
        /// </summary>
        internal static  void DeleteNotificationLog(NotificationLog entity, List<PersistenceBase> deletedEntities)
        
        {
            deletedEntities.Add(entity);
        }
        


        /// <summary>
        /// Saves a NotificationLog entity, recursively saving any modified entities that it tracks
        /// </summary>
        public static void Save(NotificationLog entity, SqlContext context = null)
        {
            // Order matters: register the entity, SubmitChanges, then run the queued deletes
            // (still empty here), then Reset. Reset is reached only when no exception was thrown.
            if (SaveCustom(entity, context))
            {
                return;
            }

        
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            using (SqlContext sqlc = new SqlContext(context, true, null))
            {
                
                try
                {
                    using (BatchDataContext dbContext = GetDataContextForUpdate(sqlc))
                    {
                    
                        SaveNotificationLog(dbContext, entity, deletedEntities);
    						
                        // Inserts or updates are written before any delete is attempted.
                        dbContext.SubmitChanges();

                        DeleteEntityList(dbContext, deletedEntities);
                    }

                    // Reset runs after the context is disposed, so the entity's flags change only
                    // after a successful write.
                    entity.Reset();
                }
                catch (Exception ex)
                {
                    sqlc.HandleException(ex);
                }
            }
        }
        
        /// <summary>
        /// Registers each item with the context but does not submit. The caller must call
        /// SubmitChanges.
        /// </summary>
        public static void SaveNotificationLogList(BatchDataContext context, EntitySet<NotificationLog> list, List<PersistenceBase> deletedEntities)
        
        {
            foreach (NotificationLog item in list)
            {
                SaveNotificationLog(context, item, deletedEntities);
            }
        } 


        internal static void SaveNotificationLog(BatchDataContext context, NotificationLog entity, List<PersistenceBase> deletedEntities)
        
        {
            // New entities are queued for insert. Others are attached with asModified set to
            // IsModified: true updates their columns on submit, and false attaches them as
            // unchanged.
            if (entity.IsInsert())
            {
                context.NotificationLog.InsertOnSubmit(entity);
            }
            else
            {
            	//I do not see a significant performance boost by attaching the
            	//entity only if it is modified. 
                context.NotificationLog.Attach(entity, entity.IsModified);
            }
        } 


        /// <summary>
        /// For each entity, looks up the table by its runtime type, attaches it as unchanged, marks
        /// it deleted and submits. Three entities mean three SubmitChanges calls, and a failure
        /// stops the rest. An empty list submits nothing.
        /// </summary>
        internal static void DeleteEntityList(BatchDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }
        #endregion Public Static Methods

        #region Public Static Method Overloads

        #region GetByKey

        /// <summary>
        /// Yields null when no row has this UserId and ProjectId pair, and SingleOrDefault throws
        /// if more than one does. LoadOptions is set before the query runs, because LINQ to SQL
        /// does not allow changing it afterwards.
        /// </summary>
        public static NotificationLog GetByKey(int userId, int projectId, int childDepth)
        {
            using (BatchDataContext dcontext = GetDataContextForSelect())
            {
                dcontext.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(dcontext, LinqQuery.GetByKey, userId, projectId);
            }
        }
        #endregion GetByKey
        #endregion Public Static Method Overloads
        #region DataContext

        #region GetDefaultLoadOptions
        /// <summary>
        /// Any positive depth becomes 0, for example Int32.MaxValue -&gt; 0, while negative values
        /// pass through unchanged. A cache miss stores an empty DataLoadOptions, meaning no eager
        /// loading, and returns whatever LoadOptionsCache.Add hands back.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth > 0)
            {
                childDepth = 0;
            }

            DataLoadOptions loadOptions = LoadOptionsCache.Get("NotificationLogDAO", childDepth);
            if (loadOptions != null)
            {
                return loadOptions;
            }

            loadOptions = new DataLoadOptions();
            
            loadOptions = LoadOptionsCache.Add("NotificationLogDAO", childDepth, loadOptions);

            return loadOptions;
        }
        #endregion GetDefaultLoadOptions

        #region GetDataContextForUpdate
        /// <summary>
        /// Turning off deferred loading stops related entities from being lazily fetched after the
        /// save.
        /// </summary>
        private static BatchDataContext GetDataContextForUpdate()
        {
            BatchDataContext dbContext = new BatchDataContext();
            dbContext.DeferredLoadingEnabled = false;
            return dbContext;
        }
        
        /// <summary>
        /// With no SqlContext it falls back to a default context. Otherwise it shares the
        /// SqlContext's connection and transaction, so its writes commit or roll back with them.
        /// </summary>
        private static BatchDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            else
            {
                BatchDataContext dbContext = new BatchDataContext(sqlContext.Connection);
                dbContext.Transaction = sqlContext.Transaction;
                dbContext.DeferredLoadingEnabled = false;
                return dbContext;
            }
        }
        #endregion GetDataContextForUpdate

        #region GetDataContextForSelect
        /// <summary>
        /// With object tracking off, the context is read-only, and entities read through it cannot
        /// be submitted through it.
        /// </summary>
        private static BatchDataContext GetDataContextForSelect()
        {
            BatchDataContext dbContext = new BatchDataContext();
            dbContext.ObjectTrackingEnabled = false;
            return dbContext;
        }
        
        /// <summary>
        /// Like the overload above, but it reuses the SqlContext's connection and transaction when
        /// one is given.
        /// </summary>
        private static BatchDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            else
            {
                BatchDataContext dbContext = new BatchDataContext(sqlContext.Connection);
                dbContext.Transaction = sqlContext.Transaction;
                dbContext.ObjectTrackingEnabled = false;
                return dbContext;
            }
        }
        #endregion GetDataContextForSelect

        #endregion DataContext

        #region LinqQuery
        /// <summary>
        /// Holds the expression trees that the public methods pass to
        /// CompiledQueryExecutor.Execute.
        /// </summary>
        private static class LinqQuery
        {
            #region Query Expressions

            /// <summary>
            /// This is an inner join, so logs whose NotificationId has no matching Notification row
            /// are left out.
            /// </summary>
            internal static readonly Expression<Func<BatchDataContext, string, DateTime, DateTime, IQueryable<NotificationLogResult>>>
                FindNotificationsQuery =
                    (context, referenceId, fromDate, toDate) =>
                    (from n in context.NotificationLog
                     where n.ReferenceId == referenceId &&
                        n.CreateDate >= fromDate &&
                        n.CreateDate <= toDate
                     join t in context.Notification
                     on n.NotificationId equals t.Id
                     select new NotificationLogResult() { NotificationLog = n, Notification = t }
                     ); 

            /// <summary>
            /// UserId and ProjectId together form the lookup key.
            /// </summary>
            internal static readonly Expression<Func<BatchDataContext, int , int ,NotificationLog >>
                GetByKey =
                    
                    (context, userId, projectId) =>
                    
                     context.NotificationLog.SingleOrDefault(
                    
                    n => n.UserId == userId &&
                    n.ProjectId == projectId
                    
                    )
                    ;
                    
            #endregion Query Expressions
        }
        #endregion LinqQuery
    }
}
