/*
 * Reads and writes WorkspaceUsers rows through LINQ to SQL contexts of type WorkspaceDataContext.
 * Reads use a non-tracking context on its own connection and run expressions from the nested
 * LinqQuery class through CompiledQueryExecutor. Writes gather their work first: inserts and
 * attaches are queued on a context, and deletions are collected in a List<PersistenceBase>. They
 * then open a connection from SqlConnectionFactory, submit inside one transaction and commit,
 * rolling back and rethrowing on any exception. Deleting by key goes through DeleteCustom, which
 * refuses to remove a workspace's last user.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;

#endregion

namespace CymeVik.Business.Data.Dao.Workspaces
{
    #region WorkspaceUsersDAO

    /// <summary>
    /// Provides data access methods for <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/>  instances.
    /// </summary>
    public static class WorkspaceUsersDAO
    {
        #region DeleteMethods

        /// <summary>
        /// Deletes the <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/> 
        /// instance with the specified primary key.
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <param name="userId"></param>
        public static void Delete(int workspaceId, int userId)
        {
            #region Custom - Pre Delete Handler

            // DeleteCustom returns true on every path that does not throw. It either has deleted
            // the row after the last-user check or has found no row for the key, so Delete ends
            // here.
            if (DeleteCustom(workspaceId, userId))
            {
                return;
            }

            #endregion	// Custom - Pre Delete Handler

            #region AutoGen

            var workspaceUser = GetByKey(workspaceId, userId, Int32.MaxValue);

            if (workspaceUser == null)
            {
                return;
            }

            var deletedEntities = new List<PersistenceBase>();
            DeleteWorkspaceUsers(workspaceUser, deletedEntities);

            var con = SqlConnectionFactory.Instance.Connection;
            try
            {
                con.Open();

                var transaction = con.BeginTransaction();

                try
                {
                    using (var context = GetDataContextForUpdate(con, transaction))
                    {
                        DeleteEntityList(context, deletedEntities);
                    }
                    transaction.Commit();

                }
                catch (Exception ex)
                {
                    transaction.Rollback();

                    if (ex is ChangeConflictException)
                    {
                        CymeVik.Data.Core.SqlUtil.HandleSqlException((ChangeConflictException)ex);
                    }

                    throw;
                }
            }
            finally
            {
                con.Close();
            }
            #endregion	// AutoGen
        }   // End of Delete

        /// <summary>
        /// Deletes the specified <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/> instance
        /// </summary>
        /// <param name="obj">The instance that should be deleted.</param>
        public static void Delete(WorkspaceUsers obj)
        {
            // Unlike the key-based overload, this one skips DeleteCustom and so has no last-user
            // check. obj needs its key values set, because DeleteEntityList attaches it as an
            // unchanged entity before deleting it.
            var deletedEntities = new List<PersistenceBase>();
            DeleteWorkspaceUsers(obj, deletedEntities);

            // The connection is opened here, and the finally block closes it whether the
            // transaction commits or fails.
            var con = SqlConnectionFactory.Instance.Connection;
            try
            {
                con.Open();

                // The context is bound to this transaction, so every SubmitChanges in
                // DeleteEntityList runs inside it and the commit makes all deletes permanent
                // together.
                var transaction = con.BeginTransaction();
                try
                {
                    using (var context = GetDataContextForUpdate(con, transaction))
                    {
                        DeleteEntityList(context, deletedEntities);
                    }
                    transaction.Commit();

                }
                catch (Exception ex)
                {
                    transaction.Rollback();

                    // LINQ to SQL raises ChangeConflictException when an update or delete does not
                    // match the expected row. It is passed to SqlUtil.HandleSqlException, and if
                    // that call returns, the bare throw rethrows the original exception with its
                    // stack trace.
                    if (ex is ChangeConflictException)
                    {
                        CymeVik.Data.Core.SqlUtil.HandleSqlException((ChangeConflictException)ex);
                    }

                    throw;
                }
            }
            finally
            {
                con.Close();
            }
        }   // End of Delete

        /// <summary>
        /// Only queues each member of the EntitySet into deletedEntities; nothing reaches the
        /// database until the list is given to DeleteEntityList.
        /// </summary>
        public static void DeleteWorkspaceUsersList(WorkspaceDataContext context, EntitySet<WorkspaceUsers> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var workspaceUsers in list)
            {
                DeleteWorkspaceUsers(workspaceUsers, deletedEntities);
            }
        }  // End of DeleteWorkspaceUsersList

        /// <summary>
        /// Adding to the list is the whole delete step here; list order becomes the order of the
        /// DELETE statements.
        /// </summary>
        internal static void DeleteWorkspaceUsers(WorkspaceUsers obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }  // End of DeleteWorkspaceUsers
        #endregion  // DeleteMethods

        #region SaveMethods
        /// <summary>
        /// Saves the specified <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/> instance
        /// </summary>
        /// <param name="obj">The instance that should be saved.</param>
        public static void Save(WorkspaceUsers obj)
        {
            #region Custom - Pre Save Handler

            // SaveCustom returns false, so Save always continues with the generic path below.
            if (SaveCustom(obj))
            {
                return;
            }
            #endregion	// Custom - Pre Save Handler

            #region AutoGen

            // Stays empty because SaveWorkspaceUsers never adds to it, so the later
            // DeleteEntityList call issues no deletes.
            var deletedEntities = new List<PersistenceBase>();

            var con = SqlConnectionFactory.Instance.Connection;
            try
            {
                con.Open();

                var transaction = con.BeginTransaction();
                try
                {
                    using (var context = GetDataContextForUpdate(con, transaction))
                    {
                        SaveWorkspaceUsers(context, obj, deletedEntities);
                        context.SubmitChanges();

                        DeleteEntityList(context, deletedEntities);
                    }

                    transaction.Commit();

                    // Reset is called only after a successful commit; a failed save skips it.
                    obj.Reset();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();

                    if (ex is ChangeConflictException)
                    {
                        CymeVik.Data.Core.SqlUtil.HandleSqlException((ChangeConflictException)ex);
                    }

                    throw;
                }
            }
            finally
            {
                con.Close();
            }

            #endregion	// AutoGen
        }   // End of Save

        public static void SaveWorkspaceUsersList(WorkspaceDataContext context, EntitySet<WorkspaceUsers> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var workspaceUsers in list)
            {
                SaveWorkspaceUsers(context, workspaceUsers, deletedEntities);
            }
        }   // End of SaveWorkspaceUsersList

        /// <summary>
        /// Chooses insert or update from the entity's own flags. IsInsert queues an INSERT.
        /// Otherwise the entity is attached: with IsModified true it is marked modified and
        /// SubmitChanges sends an UPDATE, and with false it is attached unchanged and nothing is
        /// written for it.
        /// </summary>
        internal static void SaveWorkspaceUsers(WorkspaceDataContext context, WorkspaceUsers obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.WorkspaceUsers.InsertOnSubmit(obj);
            }
            else
            {
                context.WorkspaceUsers.Attach(obj, obj.IsModified);
            }
        }   // End of SaveWorkspaceUsers
        #endregion  // SaveMethods

        #region DataContext Methods

        /// <summary>
        /// Each entity's table is found from its runtime type via GetEntityType, so one list can
        /// mix entity types. The entity is attached as unchanged first because DeleteOnSubmit works
        /// only on entities the context tracks. SubmitChanges runs once per entity, so deletes go
        /// out one at a time in list order, inside the context's transaction when one is set.
        /// </summary>
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }   // End of DeleteEntityList

        #endregion  // DataContext Methods

        #region DAO Methods

        #region GetByKey

        /// <summary>
        /// Returns an instance of the <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/>  type that has the specified primary key.
        /// </summary>
        /// <param name="childDepth">Specifies the depth of child elements that should be retrieved by this method.</param>
        /// <returns>An instance of the <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/>  class or null if no 
        /// match was found.</returns>
        public static WorkspaceUsers GetByKey(int workspaceId, int userId, int childDepth)
        {
            // The select context does not track objects, so the returned entity is not held by it
            // and can be attached to an update context later, as Delete does.
            using (var context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                // Returns null when no row matches both ids, because the expression ends in
                // FirstOrDefault.
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, workspaceId, userId);
            }
        }   // End of GetByKey

        #endregion  // GetByKey

        #region LoadOptions Methods

        /// <summary>
        /// Any childDepth of 1 or more is clamped to 1, so 1 and Int32.MaxValue share one cache
        /// entry, while zero and negative depths keep their own entries. On a cache miss an empty
        /// DataLoadOptions is built, so no related data is loaded eagerly at any depth. The value
        /// returned by LoadOptionsCache.Add is the one handed back.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth >= 1)
            {
                childDepth = 1;
            }

            var result = LoadOptionsCache.Get("WorkspaceUsersDAO", childDepth);

            if (result != null)
            {
                return result;
            }

            result = new DataLoadOptions();

            result = LoadOptionsCache.Add("WorkspaceUsersDAO", childDepth, result);

            return result;
        }   // End of GetDefaultLoadOptions

        #endregion // LoadOptions Methods

        #endregion  // DAO Methods

        #region DataContext Methods

        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            return new WorkspaceDataContext { DeferredLoadingEnabled = false };
        }   // End of GetDataContextForUpdate

        /// <summary>
        /// Wraps the caller's open connection and enlists the context in the transaction, so
        /// SubmitChanges runs inside it. Deferred loading is off, so navigation properties are not
        /// loaded lazily.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return
                    new WorkspaceDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };

        }   // End of GetDataContextForUpdate

        /// <summary>
        /// Object tracking is off, which makes this context read-only: results are not
        /// change-tracked and SubmitChanges cannot be used on it.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect()
        {
            return new WorkspaceDataContext { ObjectTrackingEnabled = false };
        }   // End of GetDataContextForSelect

        /// <summary>
        /// Reads over the caller's connection. A null transaction leaves the context outside any
        /// transaction, while a non-null one lets the read see the caller's uncommitted changes.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            var result = new WorkspaceDataContext(connection);

            if (transaction != null)
            {
                result.Transaction = transaction;
            }

            result.ObjectTrackingEnabled = false;

            return result;
        }   // End of GetDataContextForSelect

        #endregion  // DataContext Methods

        #region GetList


        /// <summary>
        /// Returns a <see cref="List&lt;T&gt;"/> of type 
        /// <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/> instances.
        /// </summary>
        /// <returns>An instance of a <see cref="List&lt;T&gt;"/> of type 
        ///    <see cref="CymeVik.Business.Workspaces.WorkspaceUsers"/> instances.</returns>
        public static List<WorkspaceUsers> GetList(int workspaceId)
        {
                // ToList runs the query before the using block disposes the context; a lazy query
                // returned from here could not run after disposal. A workspace with no users gives
                // an empty list.
                using (var context = GetDataContextForSelect())
                {
                    return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspace, workspaceId).ToList();
                }
        }   // End of GetList

        /// <summary>
        /// Uses the caller's connection and transaction and neither opens nor closes the connection
        /// itself.
        /// </summary>
        internal static List<WorkspaceUsers> GetListWithoutWhereUsed(SqlConnection connection, SqlTransaction transaction, int workspaceId)
        {
                using (var context = GetDataContextForSelect(connection, transaction))
                {
                    return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspaceNoWhereUsed, workspaceId).ToList();
                }

        }   // End of GetListWithoutWhereUsed
        #endregion  // GetList
        /// <summary>
        /// Returns the customer's users who have no WorkspaceUsers row for this workspace. Example:
        /// if a customer has users 1, 2 and 3 and only user 1 belongs to workspace 7, the result
        /// holds users 2 and 3.
        /// </summary>
        public static List<WorkspaceDisplayUser> GetPotentialWorkspaceUsers(int customerId, int workspaceId)
        {
            using (var context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetPotentialWorkspaceUsersQuery, customerId,
                                                     workspaceId).ToList();
            }
        }
        /// <summary>
        /// Queues the insert or attach on the caller's context with a throwaway list of capacity 0;
        /// the caller must call SubmitChanges.
        /// </summary>
        internal static void SaveForCopy(WorkspaceDataContext context, WorkspaceUsers workspaceUser)
        {
            SaveWorkspaceUsers(context, workspaceUser, new List<PersistenceBase>(0));
        }  // End of SaveForCopy

        #region Custom Methods

        /// <summary>
        /// Loads the row first through its own select context, outside the transaction. A missing
        /// row returns true, so Delete treats the request as done.
        /// </summary>
        private static bool DeleteCustom(int workspaceId, int userId)
        {
            var workspaceUser = GetByKey(workspaceId, userId, Int32.MaxValue);

            if (workspaceUser == null)
            {
                return true;
            }

            var deletedEntities = new List<PersistenceBase>();
            DeleteWorkspaceUsers(workspaceUser, deletedEntities);

            var con = SqlConnectionFactory.Instance.Connection;
            try
            {
                con.Open();

                var transaction = con.BeginTransaction();
                try
                {
                    using (var context = GetDataContextForUpdate(con, transaction))
                    {
                        // Counts every row of the workspace, including the one being removed,
                        // inside the transaction. With 3 users the count is 3 and the delete
                        // proceeds, leaving 2; with 1 user the count is 1 and the delete is
                        // refused.
                        var userCount = CompiledQueryExecutor.Execute(context, LinqQuery.GetWorkspaceUserCount, workspaceId);

                        if (userCount == 1)
                        {
                            // This plain Exception is caught below, where the transaction is
                            // rolled back before the exception is rethrown unchanged.
                            throw new Exception("Cannot delete the last Workspace User");
                        }

                        DeleteEntityList(context, deletedEntities);
                    }

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();

                    if (ex is ChangeConflictException)
                    {
                        CymeVik.Data.Core.SqlUtil.HandleSqlException((ChangeConflictException)ex);
                    }

                    throw;
                }
            }
            finally
            {
                con.Close();
            }

            return true;
        }   // End of DeleteCustom

        /// <summary>
        /// sourceMethod does not affect the result; every caller gets the default options for its
        /// depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        private static bool SaveCustom(WorkspaceUsers obj)
        {
            return false;
        }   // End of SaveCustom

        /// <summary>
        /// Sets User on the given instance and returns that same instance, not a copy.
        /// </summary>
        private static WorkspaceUsers AddDisplayUser(WorkspaceUsers workspaceUsers, WorkspaceDisplayUser user)
        {
            workspaceUsers.User = user;
            return workspaceUsers;
        }
        #endregion  // Custom Methods

        #region LinqQuery Methods

        /// <summary>
        /// Holds the expressions that CompiledQueryExecutor runs; each takes the data context
        /// first, then the query parameters.
        /// </summary>
        private static class LinqQuery
        {
            #region GetByKey

            /// <summary>
            /// FirstOrDefault yields null when no row matches both ids.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int,
                    WorkspaceUsers>> GetByKey =
                            (context, lworkspaceId, luserId) =>
                                    context.WorkspaceUsers.FirstOrDefault(p => p.WorkspaceId == lworkspaceId && p.UserId == luserId);

            #endregion // GetByKey
            #region GetList

            internal static readonly Expression<Func<WorkspaceDataContext, int,
                IQueryable<WorkspaceUsers>>> GetListForWorkspace =
                    (context, lworkspaceId) =>
                    context.WorkspaceUsers.Where(p => p.WorkspaceId == lworkspaceId);

            /// <summary>
            /// Same filter as GetListForWorkspace; GetListWithoutWhereUsed is the method that runs
            /// it.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int,
                IQueryable<WorkspaceUsers>>> GetListForWorkspaceNoWhereUsed =
                    (context, lworkspaceId) =>
                    context.WorkspaceUsers.Where(p => p.WorkspaceId == lworkspaceId);

            #endregion  // GetList

            #region GetWorkspaceUserCount

            /// <summary>
            /// Becomes a SQL COUNT; a workspace with no rows gives 0.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int>
                    > GetWorkspaceUserCount =
                            (context, lworkspaceId) =>
                                    context.WorkspaceUsers.Count(wu => wu.WorkspaceId == lworkspaceId);

            #endregion // GetWorkspaceUserCount

            #region GetPotentialWorkspaceUsersQuery
            /// <summary>
            /// The negated Any excludes users whose WorkspaceUsers association already has a row
            /// for this workspace. Select then projects each remaining user of the customer to a
            /// WorkspaceDisplayUser with id, login and name parts.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int,
                IQueryable<WorkspaceDisplayUser>>> GetPotentialWorkspaceUsersQuery =
                    (context, lcustomerId, lworkspaceId) =>
                    context.Users.Where(
                        u => u.CustomerId == lcustomerId && !u.WorkspaceUsers.Any(wu => wu.WorkspaceId == lworkspaceId)).
                            Select(u => new WorkspaceDisplayUser(u.UserId, u.LoginName, u.FirstName, u.MiddleInitial, u.LastName));
            
            #endregion // GetPotentialWorkspaceUsersQuery
        }   // End of LinqQuery
        #endregion  // LinqQuery Methods

    }   // End of Class
    #endregion
}
