/*
 * Deletes, saves and fetches single ReportDefinitionUser rows keyed by report definition id and
 * user id. Each call creates its own LINQ to SQL WorkspaceDataContext and disposes it at the end.
 * Reads use a context with object tracking off, and writes use a context with deferred loading
 * off. Both kinds of context bind to the caller's SqlContext connection and transaction when one
 * is passed. Deletions are first gathered into a list of PersistenceBase entities, and
 * DeleteEntityList then attaches and deletes them one at a time. Save and Delete skip their
 * standard path only when the matching Custom hook returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.Linq;
using System.Linq.Expressions;
using CymeVik.Data.Core;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Global;
using CymeVik.Business.Workspaces;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class ReportDefinitionUserDAO
    {
        /// <summary>
        /// Returns false, so the key-based Delete always goes on to its own lookup and delete.
        /// </summary>
        private static bool DeleteCustom(int reportDefinitionId , int userId , SqlContext context)
        {
            return false; 
        }

        /// <summary>
        /// Returns false, so Save always goes on to the standard insert or attach path.
        /// </summary>
        private static bool SaveCustom(ReportDefinitionUser entity , SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// The options depend only on childDepth through GetDefaultLoadOptions, and sourceMethod
        /// does not change the result.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }
        
        public static void Delete(int reportDefinitionId, int userId , SqlContext context = null)
        {
            if (DeleteCustom(reportDefinitionId, userId , context))
            {
                return ;
            };


            // The row is read on a select context with tracking off, on the caller's connection and
            // transaction when one is passed, so it reaches the update context detached and can be
            // attached there. Int32.MaxValue as depth is clamped to 0 by GetDefaultLoadOptions.
            ReportDefinitionUser entity;
            using (var lookupContext = GetDataContextForSelect(context))
            {
                lookupContext.LoadOptions = GetLoadOptions("GetByKey", Int32.MaxValue);
                entity = CompiledQueryExecutor.Execute(lookupContext, LinqQuery.GetByKey, reportDefinitionId, userId);
            }
            // When no row has both keys, Delete does nothing: it opens no update context and
            // submits nothing.
            if (entity == null) return ;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteReportDefinitionUser(entity, deletedEntities);
            
            // sqlContext has just been constructed, so it is never null here. The call therefore
            // binds to sqlContext.Connection and sqlContext.Transaction instead of opening a
            // standalone context.
            var sqlContext = new SqlContext(context, true);
            try
            {
                using (var db = GetDataContextForUpdate(sqlContext))
                {
                    DeleteEntityList(db, deletedEntities);
                }

                
            }
            catch (Exception e)
            {
                // Any failure from opening the context or from any SubmitChanges inside
                // DeleteEntityList lands here. What happens next is left to
                // SqlContext.HandleException.
                sqlContext.HandleException(e);

            }
            finally
            {
                if (sqlContext !=  null) {
                          sqlContext.Dispose();    
                      }
                

                      }

        }
        
        /// <summary>
        /// Deletes the given instance without a lookup and without calling DeleteCustom, so the
        /// entity must already carry its ReportDefinitionId and UserId. It is attached as unchanged
        /// on a new update context and then queued with DeleteOnSubmit.
        /// </summary>
        public static void Delete(ReportDefinitionUser entity , SqlContext context = null)
        {
                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
                DeleteReportDefinitionUser(entity, deletedEntities);
                
                var sqlContext = new SqlContext(context, true);
                try
                {
                    using (var db = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }

                    
                }
                catch (Exception e)
                {
                    sqlContext.HandleException(e);

                }
                finally
                {
                    if (sqlContext !=  null) {
                              sqlContext.Dispose();    
                          }
                    

                          }


            
        }
        
        /// <summary>
        /// Only collects entities into the list. Nothing reaches the database until a caller passes
        /// the list to DeleteEntityList.
        /// </summary>
        internal static void DeleteReportDefinitionUserList(IEnumerable<ReportDefinitionUser> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteReportDefinitionUser(entity, deletedEntities);
            }
        }
        
        internal static void DeleteReportDefinitionUser(ReportDefinitionUser entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
            
        }
        
        public static void Save(ReportDefinitionUser entity , SqlContext context = null)
        {
                // Handle any special saving if necessary
            if (SaveCustom(entity , context))
            {
                        return ;
            }

            // SaveReportDefinitionUser never adds to this list, so DeleteEntityList below iterates
            // an empty list.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            
            var sqlContext = new SqlContext(context, true);
            try
            {
                using (var db = GetDataContextForUpdate(sqlContext))
                {
                    SaveReportDefinitionUser(db, entity, deletedEntities);
                    // A single SubmitChanges sends the INSERT for a new entity, or the UPDATE for
                    // an attached modified one.
                    db.SubmitChanges();

                    DeleteEntityList(db, deletedEntities);
                }

                // Reached only when every submit succeeded. A failure jumps to the catch block,
                // and Reset is then skipped.
                entity.Reset();
            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);

            }
            finally
            {
                if (sqlContext !=  null) {
                          sqlContext.Dispose();    
                      }
                

                      }
        }
        
        /// <summary>
        /// Queues each entity in the set on the given context without submitting anything. The
        /// caller owns the context and must call SubmitChanges.
        /// </summary>
        public static void SaveReportDefinitionUserList(WorkspaceDataContext context, EntitySet<ReportDefinitionUser> list, List<PersistenceBase> deletedEntities) 
        {
            foreach (var entity in list)
            {
                SaveReportDefinitionUser(context , entity, deletedEntities);
            }
        }
        
        internal static void SaveReportDefinitionUser(WorkspaceDataContext context,  ReportDefinitionUser entity, List<PersistenceBase> deletedEntities) {
            // IsInsert selects InsertOnSubmit. Otherwise Attach with IsModified true marks the row
            // for an UPDATE on the next SubmitChanges, while false tracks it as unchanged and
            // sends no statement for it.
            if (entity.IsInsert())
                {
                    context.ReportDefinitionUser.InsertOnSubmit(entity);
                }
                else
                {
                    context.ReportDefinitionUser.Attach(entity, entity.IsModified);
                    
                }
            
        }

        /// <summary>
        /// Each entity is attached as unmodified, queued for delete and submitted on its own, so
        /// three entities mean three SubmitChanges calls. If the second submit throws, the first
        /// delete has already been sent on this connection. The table is chosen at run time from
        /// GetEntityType, so the list may hold entities of different types.
        /// </summary>
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var persistedEntity in deletedEntities)
            {
                context.GetTable(persistedEntity.GetEntityType()).Attach(persistedEntity, false);
                context.GetTable(persistedEntity.GetEntityType()).DeleteOnSubmit(persistedEntity);
                context.SubmitChanges(); 
            }
        }
        
        /// <summary>
        /// Opens its own select context and never joins a caller's transaction. The returned entity
        /// is untracked after the context is disposed. SingleOrDefault returns null when no row has
        /// both keys and throws when more than one does.
        /// </summary>
        public static ReportDefinitionUser GetByKey(int reportDefinitionId, int userId , int childDepth)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, 	reportDefinitionId, 	userId);
            }
        }
        
        static class LinqQuery
        {
            /// <summary>
            /// Held as an expression tree, so CompiledQueryExecutor receives the context and both
            /// key values as parameters.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, ReportDefinitionUser>> GetByKey =
            (db, 	reportDefinitionId, 	userId)=>
                db.ReportDefinitionUser.SingleOrDefault(alias => alias.ReportDefinitionId == reportDefinitionId && alias.UserId == userId);
        }

        
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any positive depth becomes 0, so depths 1, 5 and Int32.MaxValue all share the cache
            // entry for 0. Negative values pass through unchanged, match no case, and get an empty
            // options object cached under their own key.
            if (childDepth > 0) //  can not setup child entities

            {
                childDepth = 0;
            }

            var loadOptions = LoadOptionsCache.Get("ReportDefinitionUserDAO" , childDepth );

            if (loadOptions != null) {
                return loadOptions;
            }

            loadOptions  = new DataLoadOptions();

            switch (childDepth)
            {
                case 0:
                    // Don't need any child objects 
                break;

            }

            // Callers receive whatever LoadOptionsCache.Add returns, which need not be the
            // instance built above.
            loadOptions = LoadOptionsCache.Add("ReportDefinitionUserDAO" , childDepth, loadOptions );

            return loadOptions;
        }
        


        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            WorkspaceDataContext db = new WorkspaceDataContext();
            db.DeferredLoadingEnabled = false;
            /* This is important, because it means serialized objects can't get into a < $primarykey > where the reference is null, but there are child objects, 
             * but it still must be able to save child relationships 
             */

            return db;

        }

        private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }

            // Binding to the caller's connection and transaction puts every statement submitted
            // here inside the same transaction as other work on that SqlContext.
            WorkspaceDataContext db = new WorkspaceDataContext(sqlContext.Connection);
            db.Transaction = sqlContext.Transaction;

            /* This is important, because it means serialized objects can't get into a < $primarykey > where the reference is null, but there are child objects, 
             * but it still must be able to save child relationships 
             */

            db.DeferredLoadingEnabled = false;

            return db;

        }

        private static WorkspaceDataContext GetDataContextForSelect()
        {
            WorkspaceDataContext db = new WorkspaceDataContext();
            // With tracking off the context is read-only. SubmitChanges cannot be used, and
            // deferred loading is also off, so related entities load only through LoadOptions.
            db.ObjectTrackingEnabled = false;

            return db;

        }
        private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            WorkspaceDataContext db = new WorkspaceDataContext(sqlContext.Connection);
            db.Transaction = sqlContext.Transaction;
            

            db.ObjectTrackingEnabled = false;

            return db;
        }

    }
}
