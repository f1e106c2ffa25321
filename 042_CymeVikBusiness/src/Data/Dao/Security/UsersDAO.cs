/*
 * Reads and writes Users rows through LINQ to SQL SecurityDataContext instances that are created
 * per call. Queries use contexts with object tracking off; writes use contexts bound to a
 * connection and transaction that this class opens. Each write follows one pattern: queue or
 * register entities, open the factory connection, begin a transaction, submit through a context
 * built on that connection, then commit, or roll back and rethrow, and close the connection in a
 * finally block. The query expressions live in the nested LinqQuery class and run through
 * CompiledQueryExecutor, and every list result is materialized before its context is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Core.Settings;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Extensions;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    /// <summary>
    /// The public entry points create and dispose their own context, while the list and internal
    /// helpers work on state the caller passes in.
    /// </summary>
    public static class UsersDAO
    {
        /// <summary>
        /// Read once when the class is initialized; GetSubjectManagementUsersQuery filters on this
        /// role id.
        /// </summary>
        private static readonly int SubjectManagementRoleId = UserRoleEnum.SUBJECT_MANAGEMENT.IntValue;

        #region Custom Methods
        /// <summary>
        /// Delete(int) checks this hook first, and a true result would skip the default delete
        /// entirely. It returns false, so Delete(int) always continues.
        /// </summary>
        private static bool DeleteCustom(int userId)
        {
            return false;
        }

        #endregion

        #region DataLoadOptions Factory Methods

        /// <summary>
        /// sourceMethod is not used, so every caller gets the default options for the given depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Caps the depth at 1, so GetByKey(id, int.MaxValue) and GetByKey(id, 1) share one
            // cache entry. Zero or negative depths are passed to the cache unchanged.
            if (childDepth >= 1) childDepth = 1;

            DataLoadOptions loOptions = LoadOptionsCache.Get("UsersDAO", childDepth);
            if (loOptions != null) return loOptions;

            // The new options carry no LoadWith rules, so no related rows are eagerly loaded at
            // any depth.
            loOptions = new DataLoadOptions();

            // The value returned by Add is used rather than the local instance, so callers share
            // whatever the cache hands back.
            loOptions = LoadOptionsCache.Add("UsersDAO", childDepth, loOptions);
            return loOptions;
        }

        #endregion

        #region DataContext Factory Methods

        /// <summary>
        /// Object tracking keeps its default here, which Attach, InsertOnSubmit and DeleteOnSubmit
        /// need. Deferred loading is off, so touching an association issues no lazy query.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate()
        {
            return new SecurityDataContext
            {
                DeferredLoadingEnabled = false
            };
        }

        /// <summary>
        /// Binds the context to the caller's open connection and transaction, so every
        /// SubmitChanges on it joins that transaction and commits or rolls back with it.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return new SecurityDataContext(connection)
            {
                Transaction = transaction,
                DeferredLoadingEnabled = false
            };
        }


        /// <summary>
        /// With object tracking off the context is read-only, and entities loaded through it cannot
        /// be submitted through it.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext
            {
                ObjectTrackingEnabled = false
            };
        }

        private static SecurityDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            var context = new SecurityDataContext(connection);

            // When the transaction is null it is left unset, and the context runs its queries
            // outside any explicit transaction.
            if (transaction != null)
            {
                context.Transaction = transaction;
            }

            context.ObjectTrackingEnabled = false;

            return context;
        }

        #endregion

        public static void Delete(int userId)
        {
            if (DeleteCustom(userId)) return;

            // A depth of int.MaxValue is clamped to 1 by GetDefaultLoadOptions. The entity comes
            // from a non-tracking context and is attached to the update context later.
            Users p = GetByKey(userId, int.MaxValue);

            // An unknown id is a silent no-op: no connection is opened and no exception is raised.
            if (p == null)
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            // DeleteUsers only queues the entity. Nothing reaches the database until
            // DeleteEntityList runs inside the transaction.
            DeleteUsers(p, deletedEntities);

            // Save Changes

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {
                // The context is disposed before Commit. The transaction belongs to the
                // connection, not the context, so committing afterward still applies the submitted
                // deletes.
                using (SecurityDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }

                transaction.Commit();
            }
            catch(Exception e)
            {
                // Rollback runs before any other handling, so the work is undone even if
                // HandleSqlException throws.
                transaction.Rollback();

                // Change conflicts go through SqlUtil first. If that call returns normally, throw;
                // rethrows the original exception with its stack trace intact.
                if (e is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)e);
                }

                throw;
            }
            finally
            {
                // Runs on both success and failure, so the connection opened above is always
                // closed again.
                connection.Close();
            }
        }

        /// <summary>
        /// Uses the same transaction flow as Delete(int), but takes the entity as given: there is
        /// no lookup and no DeleteCustom check. DeleteEntityList attaches the entity as unmodified,
        /// and a ChangeConflictException from the delete is handled by the catch below.
        /// </summary>
        public static void Delete(Users obj)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            DeleteUsers(obj, deletedEntities);

            // Save Changes

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {
                using (SecurityDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }

                transaction.Commit();
            }
            catch(Exception e)
            {
                transaction.Rollback();

                if (e is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)e);
                }

                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The context parameter is not used. Each item is only added to deletedEntities, ready for
        /// a later DeleteEntityList call on some context.
        /// </summary>
        public static void DeleteUsersList(SecurityDataContext context,
                        EntitySet<Users> list, List<PersistenceBase> deletedEntities)
        {
            foreach (Users obj in list)
            {
                DeleteUsers(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Queues just this entity. Related rows are not queued here.
        /// </summary>
        internal static void DeleteUsers(Users obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }

        public static void Save(Users obj)
        {
            // SaveCustom returns false, so the default path always runs.
            if (SaveCustom(obj)) return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {
                using (SecurityDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    // SaveUsers registers obj for insert or update, and the next SubmitChanges
                    // writes it. Any entities in deletedEntities are then deleted one by one, all
                    // inside the same transaction.
                    SaveUsers(context, obj, deletedEntities);

                    // Wire up insert events
                    context.SubmitChanges();

                    // Delete entities
                    DeleteEntityList(context, deletedEntities);
                }


                // Reset is reached only after a successful commit. On failure obj keeps the state
                // it had when Save was called.
                transaction.Commit();

                // Reset object so that it will load fresh
                obj.Reset();

            }
            catch(Exception e)
            {
                transaction.Rollback();

                if (e is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)e);
                }

                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Registers each entity on the caller's context. Nothing is written until that context's
        /// SubmitChanges runs.
        /// </summary>
        public static void SaveUsersList(SecurityDataContext context,
                EntitySet<Users> list, List<PersistenceBase> deletedEntities)
        {
            foreach (Users obj in list)
            {
                SaveUsers(context, obj, deletedEntities);
            }
        }

        internal static void SaveUsers(SecurityDataContext context, Users obj,
                        List<PersistenceBase> deletedEntities)
        {
            // IsInsert chooses between inserting the entity and attaching it for an update.
            if (obj.IsInsert())
            {
                context.Users.InsertOnSubmit(obj);
            }
            else
            {
                // Passing IsModified as asModified means an unmodified entity is attached with no
                // pending change, and SubmitChanges then issues no UPDATE for it.
                context.Users.Attach(obj, obj.IsModified);
            }
        }

        /// <summary>
        /// Each entity is attached as unmodified, marked for deletion and submitted on its own. If
        /// a later submit fails, the earlier deletes stay pending in the transaction until the
        /// caller rolls back. Looking up the table by each object's runtime entity type lets the
        /// list mix entity classes.
        /// </summary>
        internal static void DeleteEntityList(SecurityDataContext context,
                         List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase obj in deletedEntities)
            {
                context.GetTable(obj.GetEntityType()).Attach(obj, false);
                context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Returns null when no row has the id, and SingleOrDefault throws if more than one does.
        /// The context has tracking off, so the returned entity is not tracked by any context.
        /// </summary>
        public static Users GetByKey(int userId, int childDepth)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);

                var result = CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, Users>
                                    (context, UsersDAO.LinqQuery.GetByKey, userId);

                return result;
            }
        }

        /// <summary>
        /// Pairs each project of the customer with each user of the customer. A pair is kept when
        /// DoesUserHaveProjectSiteLevelRole returns 1 for both the caller and that user on that
        /// project. A user who shares two projects with the caller would appear twice, so Distinct
        /// collapses the duplicates. Only active, undeleted users with UserTypeId 1 qualify.
        /// </summary>
        public static List<DisplayUser> GetCustomerUsersInUsersProjects(int callersUserId, int customerId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                // ToList runs the query while the context is still open. Returning the IQueryable
                // instead would fail once the using block disposes the context.
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, int, IQueryable<DisplayUser>>
                                    (context, UsersDAO.LinqQuery.GetCustomerUsersInUsersProjectsQuery, callersUserId, customerId).ToList();
            }
        }

        /// <summary>
        /// A user qualifies by getting 1 from either the project-level or the project-site-level
        /// role function, both called with a null role. The customer, active, undeleted and
        /// UserTypeId 1 filters also apply, and results are ordered by last name, then first name.
        /// </summary>
        public static List<DisplayUser> GetProjectUsers(int customerId, int projectId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, int, IQueryable<DisplayUser>>
                                    (context, UsersDAO.LinqQuery.GetProjectUsersQuery, customerId, projectId).ToList();
            }
        }

        /// <summary>
        /// Keeps users for whom the project-site-level function returns 1 for SUBJECT_MANAGEMENT or
        /// SUBJECT_MANAGEMENT_READER on the project, with the site passed as null.
        /// </summary>
        public static List<DisplayUser> GetProjectSubjectUsers(int customerId, int projectId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, int, IQueryable<DisplayUser>>
                                    (context, UsersDAO.LinqQuery.GetProjectSubjectUsersQuery, customerId, projectId).ToList();
            }
        }

        /// <summary>
        /// Narrower than GetProjectSubjectUsers: only the SUBJECT_MANAGEMENT role counts, and
        /// siteId is passed to the function instead of null.
        /// </summary>
        public static List<DisplayUser> GetSubjectManagementUsers(int customerId, int projectId, int siteId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, int, int, IQueryable<DisplayUser>>
                                    (context, UsersDAO.LinqQuery.GetSubjectManagementUsersQuery,customerId, projectId, siteId).ToList();
            }
        }


        /// <summary>
        /// The complement of GetProjectUsers within the customer's active, undeleted UserTypeId 1
        /// users: both role functions must return something other than 1.
        /// </summary>
        public static List<DisplayUser> GetUsersNotInProject(int customerId, int projectId)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, int, IQueryable<DisplayUser>>
                                    (context, UsersDAO.LinqQuery.GetUsersNotInProjectQuery, customerId, projectId).ToList();
            }
        }

        /// <summary>
        /// Has no customer or IsActive filter. It returns every undeleted user with UserTypeId 1
        /// across all customers, in no set order.
        /// </summary>
        public static List<Users> GetAllUsersInSystem()
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, IQueryable<Users>>
                                    (context, UsersDAO.LinqQuery.GetAllUsersInSystemQuery).ToList();
            }
        }

        /// <summary>
        /// A null projectId drops the role check, so GetUsers(5, null, t) returns all undeleted
        /// users of customer 5 whose UserTypeId equals (int)t. Inactive users are included here,
        /// unlike in the DisplayUser queries.
        /// </summary>
        public static List<Users> GetUsers(int customerId, int? projectId, UserType userType)
        {
            using (SecurityDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor
                                .Execute<SecurityDataContext, int, int?, UserType, IQueryable<Users>>
                                    (context, UsersDAO.LinqQuery.GetUsersQuery, customerId, projectId, userType).ToList();
            }
        }

        /// <summary>
        /// Save checks this hook first, and a true result would skip all persistence. It returns
        /// false.
        /// </summary>
        private static bool SaveCustom(Users obj)
        {
            return false;
        }

        /// <summary>
        /// Holds each query as a static readonly expression tree that takes the context and the
        /// arguments. The DoesUserHave... calls on db are part of these trees, so they are
        /// translated with the query instead of running as C# code.
        /// </summary>
        private static class LinqQuery
        {

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, Users>> GetByKey =
                            (SecurityDataContext db, int userId) =>

                                db.Users
                                .Where(alias => alias.UserId == userId)
                                .SingleOrDefault();

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, int, IQueryable<DisplayUser>>> GetCustomerUsersInUsersProjectsQuery =
            (SecurityDataContext db, int callersUserId, int customerId) =>

                                                    (from p in db.Project
                                                        from u in db.Users
                                                        where p.CustomerId == customerId && db.DoesUserHaveProjectSiteLevelRole(callersUserId, null, p.ProjectId, null) == 1
                                                        && u.CustomerId == customerId && !u.IsDeleted && u.IsActive
                                                        && u.UserTypeId == 1 && db.DoesUserHaveProjectSiteLevelRole(u.UserId, null, p.ProjectId, null) == 1
                                                        orderby u.LastName, u.FirstName
                                                        select new DisplayUser(u.UserId, u.LoginName, u.FirstName, u.MiddleInitial, u.LastName))
                                                    .Distinct();

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, int, IQueryable<DisplayUser>>> GetProjectUsersQuery =
                            (SecurityDataContext db, int customerId, int projectId) =>

                                db.Users
                                .Where(
                                     u => 
                                     
                                     u.CustomerId == customerId 
                                     && !u.IsDeleted && u.IsActive
                                     && u.UserTypeId == 1 
                                     && (db.DoesUserHaveProjectLevelRole(u.UserId, null, projectId) == 1 || db.DoesUserHaveProjectSiteLevelRole(u.UserId, null, projectId, null) == 1)
                                 )
                                 .OrderBy(u => u.LastName)
                                .ThenBy(u => u.FirstName)
                                .Select(u => new DisplayUser(u.UserId, u.LoginName, u.FirstName, u.MiddleInitial, u.LastName));

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, int, IQueryable<DisplayUser>>> GetProjectSubjectUsersQuery =
                            (SecurityDataContext db, int customerId, int projectId) =>

                                db.Users
                                .Where(
                                     u =>

                                     u.CustomerId == customerId
                                     && !u.IsDeleted && u.IsActive
                                     && u.UserTypeId == 1
                                     && (db.DoesUserHaveProjectSiteLevelRole(u.UserId, UserRoleEnum.SUBJECT_MANAGEMENT.IntValue, projectId, null) == 1
                                            || db.DoesUserHaveProjectSiteLevelRole(u.UserId, UserRoleEnum.SUBJECT_MANAGEMENT_READER.IntValue, projectId, null) == 1)
                                 )
                                 .OrderBy(u => u.LastName)
                                .ThenBy(u => u.FirstName)
                                .Select(u => new DisplayUser(u.UserId, u.LoginName, u.FirstName, u.MiddleInitial, u.LastName));

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, int, int, IQueryable<DisplayUser>>> GetSubjectManagementUsersQuery =
                            (SecurityDataContext db, int customerId, int projectId, int siteId) =>

                                db.Users
                                .Where(
                                     u =>

                                     u.CustomerId == customerId
                                     && !u.IsDeleted && u.IsActive
                                     && u.UserTypeId == 1
                                     && db.DoesUserHaveProjectSiteLevelRole(u.UserId, SubjectManagementRoleId, projectId, siteId) == 1
                                 )
                                 .OrderBy(u => u.LastName)
                                .ThenBy(u => u.FirstName)
                                .Select(u => new DisplayUser(u.UserId, u.LoginName, u.FirstName, u.MiddleInitial, u.LastName));

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, int, IQueryable<DisplayUser>>> GetUsersNotInProjectQuery =
            (SecurityDataContext db, int customerId, int projectId) =>

                                    db.Users
                                .Where(
                                     u =>

                                     u.CustomerId == customerId
                                     && !u.IsDeleted && u.IsActive
                                     && u.UserTypeId == 1
                                     && db.DoesUserHaveProjectLevelRole(u.UserId, null, projectId) != 1
                                     && db.DoesUserHaveProjectSiteLevelRole(u.UserId, null, projectId, null) != 1
                                 )
                                 .OrderBy(u => u.LastName)
                                .ThenBy(u => u.FirstName)
                                .Select(u => new DisplayUser(u.UserId, u.LoginName, u.FirstName, u.MiddleInitial, u.LastName));

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, IQueryable<Users>>> GetAllUsersInSystemQuery =
                            (SecurityDataContext db) =>

                                db.Users
                                .Where(u => !u.IsDeleted && u.UserTypeId == 1);

            // ReSharper disable once InconsistentNaming
            internal static readonly Expression<Func<SecurityDataContext, int, int?, UserType, IQueryable<Users>>> GetUsersQuery =
                            (SecurityDataContext db, int customerId, int? projectId, UserType userType) =>

                                db.Users
                                .Where(
                                     u =>

                                     u.CustomerId == customerId
                                     && !u.IsDeleted
                                     && u.UserTypeId == (int)userType
                                     && (projectId == null || db.DoesUserHaveProjectLevelRole(u.UserId, null, projectId.Value) == 1 || db.DoesUserHaveProjectSiteLevelRole(u.UserId, null, projectId.Value, null) == 1)
                                 )
                                 .OrderBy(u => u.LastName)
                                .ThenBy(u => u.FirstName);
        }

    }
}
