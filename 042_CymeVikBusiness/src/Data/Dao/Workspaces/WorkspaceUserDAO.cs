/*
 * Manages WorkspaceUser rows, which link a workspace id to a user id, through short-lived LINQ to
 * SQL WorkspaceDataContext instances. Reads use untracked contexts and writes use contexts with
 * deferred loading off, and both bind to the caller's SqlContext connection and transaction when
 * one is given. The key-based Delete hands its work to DeleteCustom, which counts the workspace's
 * non-deleted users on the update context and refuses to remove the last one. Reads return one row
 * by key, a workspace's non-deleted users, or active customer users not yet linked to the
 * workspace, sorted by last name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Core;
using CymeVik.Business.Global;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class WorkspaceUserDAO
    {
        
        /// <summary>
        /// DeleteCustom returns true in each of its paths: no row found, delete done, or failure
        /// passed to HandleException. The outcome of this call is therefore decided inside
        /// DeleteCustom.
        /// </summary>
        public static void Delete(int workspaceId, int userId , SqlContext context = null)
        {
            if (DeleteCustom(workspaceId, userId , context))
            {
                return ;
            };


            var entity = GetByKey(workspaceId, userId, Int32.MaxValue);
            if (entity == null) return ;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteWorkspaceUser(entity, deletedEntities);
            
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
        /// Skips DeleteCustom and its last-user count, so this overload removes the row even when
        /// it is the workspace's only one. The entity must already carry WorkspaceId and UserId,
        /// because it is attached as unchanged before DeleteOnSubmit.
        /// </summary>
        public static void Delete(WorkspaceUser entity , SqlContext context = null)
        {
                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
                DeleteWorkspaceUser(entity, deletedEntities);
                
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
        /// Only collects entities into the list. Nothing touches the database until the list
        /// reaches DeleteEntityList.
        /// </summary>
        internal static void DeleteWorkspaceUserList(IEnumerable<WorkspaceUser> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteWorkspaceUser(entity, deletedEntities);
            }
        }
        
        internal static void DeleteWorkspaceUser(WorkspaceUser entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
            
        }
        
        public static void Save(WorkspaceUser entity , SqlContext context = null)
        {
                // Handle any special saving if necessary
            if (SaveCustom(entity , context))
            {
                        return ;
            }

            // SaveWorkspaceUser never adds to this list, so DeleteEntityList below iterates an
            // empty list.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            
            var sqlContext = new SqlContext(context, true);
            try
            {
                using (var db = GetDataContextForUpdate(sqlContext))
                {
                    SaveWorkspaceUser(db, entity, deletedEntities);
                    // A single SubmitChanges sends the INSERT for a new entity, or the UPDATE for
                    // an attached modified one.
                    db.SubmitChanges();

                    DeleteEntityList(db, deletedEntities);
                }

                // Reached only when the submit succeeded. On failure control goes to the catch
                // block, and Reset is skipped.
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
        /// Queues every entity in the set on the caller's context without submitting. The caller
        /// must call SubmitChanges on that context.
        /// </summary>
        public static void SaveWorkspaceUserList(WorkspaceDataContext context, EntitySet<WorkspaceUser> list, List<PersistenceBase> deletedEntities) 
        {
            foreach (var entity in list)
            {
                SaveWorkspaceUser(context , entity, deletedEntities);
            }
        }
        
        internal static void SaveWorkspaceUser(WorkspaceDataContext context,  WorkspaceUser entity, List<PersistenceBase> deletedEntities) {
            // IsInsert selects InsertOnSubmit. Otherwise Attach with IsModified true makes the
            // next SubmitChanges issue an UPDATE, and false tracks the row as unchanged so no
            // statement is sent.
            if (entity.IsInsert())
                {
                    context.WorkspaceUser.InsertOnSubmit(entity);
                }
                else
                {
                    context.WorkspaceUser.Attach(entity, entity.IsModified);
                    
                }
            
        }

        /// <summary>
        /// Attaches each entity as unmodified, queues it for delete and submits it on its own, so
        /// the number of SubmitChanges calls equals the list length. A failure partway leaves the
        /// earlier deletes already sent on this connection. GetEntityType picks the table for each
        /// entity, so mixed entity types are handled.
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
        /// Unlike the list and count queries, this lookup ignores Deleted, so a soft-deleted row is
        /// still returned. SingleOrDefault returns null when no row matches and throws when more
        /// than one does.
        /// </summary>
        public static WorkspaceUser GetByKey(int workspaceId, int userId , int childDepth)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, 	workspaceId, 	userId);
            }
        }
        
        static class LinqQuery
        {
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, WorkspaceUser>> GetByKey =
            (db, 	workspaceId, 	userId)=>
                db.WorkspaceUser.SingleOrDefault(alias => alias.WorkspaceId == workspaceId && alias.UserId == userId);
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceUser>>> GetListForWorkspace =
            (db, 	workspaceId)=>
                (from workspaceUsers in db.WorkspaceUser
                 where  workspaceUsers.Deleted == 0
                 where workspaceUsers.WorkspaceId == workspaceId 
                 select workspaceUsers);
            /// <summary>
            /// Uses the same filter as GetListForWorkspace. GetListWithoutWhereUsed runs it on the
            /// caller's connection and transaction when one is given.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceUser>>> GetListForWorkspaceNoWhereUsed =
            (db, 	workspaceId)=>
                (from workspaceUsers in db.WorkspaceUser
                 where  workspaceUsers.Deleted == 0
                 where workspaceUsers.WorkspaceId == workspaceId 
                select workspaceUsers );
            /// <summary>
            /// Counts only rows with Deleted == 0, so soft-deleted rows do not count toward the
            /// last-user rule in DeleteCustom.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int>> GetWorkspaceUserCount =
            (db, 	workspaceId)=>
                (from workspace in db.WorkspaceUser
                 where workspace.Deleted == 0
                 where workspace.WorkspaceId == workspaceId
                 select workspace
                  ).Count();
            
            /// <summary>
            /// Keeps the customer's users with Deleted == 0 and Status == 1 whose UserId has no
            /// WorkspaceUser row for the workspace. The subquery does not check Deleted, so a user
            /// whose link row is soft-deleted is still left out.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<WorkspaceDisplayUser>>> GetPotentialWorkspaceUsersQuery =
            (db, 	customerId,	workspaceId)=>
                 (from user in db.User
             where
                 user.Deleted == 0
                 where user.CustomerId == customerId
                 where user.Status == 1
                 where
                 (from w in db.WorkspaceUser where w.WorkspaceId == workspaceId select w.UserId)
                     .Contains(user.UserId)
                     == false
                 select new WorkspaceDisplayUser
                 {
                     UserId = user.UserId,
                     FirstName = user.FirstName,
                     LastName = user.LastName,
                     BundledFirstLastName = user.FirstName + " " + user.LastName,
                     ReverseBundledFirstLastName = user.LastName + ", " + user.FirstName
                 })
                 .OrderBy(s => s.ReverseBundledFirstLastName);
        }

        

        /// <summary>
        /// Uses a standalone select context, so the query never sees uncommitted changes in a
        /// caller's transaction. ToList runs the query before the context is disposed.
        /// </summary>
        public static List<WorkspaceUser> GetList(int workspaceId )
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspace, workspaceId).ToList();
            }

        }
        
        /// <summary>
        /// A null sqlContext falls back to a standalone select context.
        /// </summary>
        internal static List<WorkspaceUser> GetListWithoutWhereUsed(SqlContext sqlContext, int workspaceId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext))
            {
                return
                    CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspaceNoWhereUsed, workspaceId)
                        .ToList();
            }
        }


        /// <summary>
        /// ToList must run inside the using block, because enumerating the query after the context
        /// is disposed fails.
        /// </summary>
        public static List<WorkspaceDisplayUser> GetPotentialWorkspaceUsers(int customerId, int workspaceId)
        {
            using (var db = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetPotentialWorkspaceUsersQuery, customerId, workspaceId).ToList();
            }
        }
        
        /// <summary>
        /// Queues the entity on the caller's context with an empty delete list and does not submit.
        /// The caller's SubmitChanges writes it, together with anything else queued for the copy.
        /// </summary>
        internal static void SaveForCopy(WorkspaceDataContext context, WorkspaceUser workspaceUser)
        {
            SaveWorkspaceUser(context , workspaceUser, new List<PersistenceBase>(0));
        }



        /// <summary>
        /// Returns true both when no row matches and after the delete attempt, so the calling
        /// Delete never runs its own path.
        /// </summary>
        private static bool DeleteCustom(int workspaceId, int userId, SqlContext context)
        {
            // The lookup runs on its own context outside the caller's transaction and ignores
            // Deleted, so a soft-deleted row is still found and removed.
            var workspaceUser = GetByKey(workspaceId, userId, int.MaxValue);

            if (workspaceUser == null) return true;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteWorkspaceUser(workspaceUser, deletedEntities);
            
            var sqlContext = new SqlContext(context, true);
            try
            {
                using (var db = GetDataContextForUpdate(sqlContext))
                {
                    // The count runs on the update context and so sees the caller's transaction.
                    // With two active users the count is 2 and the delete goes ahead; with exactly
                    // one it is 1 and the exception below stops it. A count of 0, for example when
                    // the only remaining row is soft-deleted, also lets the delete go ahead.
                    var count = CompiledQueryExecutor.Execute(db, LinqQuery.GetWorkspaceUserCount, workspaceId);

                    if (count == 1)
                    {
                        // Thrown inside the try block, so it reaches HandleException like any
                        // database failure and DeleteEntityList is never called.
                        throw new Exception("Cannot delete the last Workspace User");
                    }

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

            return true;
        }

        /// <summary>
        /// The options depend only on childDepth, and sourceMethod does not change the result.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Returns false, so Save always continues with the standard insert or attach path.
        /// </summary>
        private static bool SaveCustom(WorkspaceUser obj, SqlContext context)
        {
            return false; 
        
        }

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any positive depth becomes 0, so GetByKey with int.MaxValue shares the cache entry
            // for 0. A negative depth stays as it is and caches an empty options object under its
            // own key.
            if (childDepth > 0) //  can not setup child entities

            {
                childDepth = 0;
            }

            var loadOptions = LoadOptionsCache.Get("WorkspaceUserDAO" , childDepth );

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
            loadOptions = LoadOptionsCache.Add("WorkspaceUserDAO" , childDepth, loadOptions );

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

            // Binding to the caller's connection and transaction makes the count and the deletes
            // in DeleteCustom part of the same transaction.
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
            // With tracking off the context is read-only, deferred loading is off as well, and
            // SubmitChanges cannot be used on it.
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

       

       
        /// <summary>
        /// Sets User to the given WorkspaceDisplayUser and returns the same WorkspaceUser instance
        /// it was passed.
        /// </summary>
        private static WorkspaceUser AddDisplayUser(WorkspaceUser workspaceUsers, WorkspaceDisplayUser user)
        {
            workspaceUsers.User = user;
            return workspaceUsers;
        }
    }
    
}
