/**
 * DAO: data access object. These methods save and retrieve entities in the database.
 */

using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces {
    public static class WorkspaceUserDAO {

        #region Interface methods

        #region 6 Interface Delete Methods

        /// <summary>
        /// Delete the entity with the specified values. The optional sqlContext
        /// argument, if provided, will be used as the database Transaction for
        /// this operation.
        /// </summary>
        public static void Delete(int workspaceId, int userId, SqlContext context = null) {
            
            // Give the custom method a chance to do its own delete. The custom method will
            // return true if it did the delete itself.
            if (DeleteCustom(workspaceId, userId, context))
                return;

            // Load the original entity as of now.
            WorkspaceUser entity = GetByKey(workspaceId, userId, int.MaxValue);
            if (entity == null)
                return;

            // Create a list to hold all the entities that will be deleted.
            var deletedEntities = new List<PersistenceBase>();

            // Post-order traversal of object graph. First delete all the grandchildren,
            // then the children, then the parent.
            DeleteWorkspaceUser(entity, deletedEntities);
            
            // Access the database.
            SqlContext sqlContext = new SqlContext(context, true);
            try {

                // Create the DataContext.
                using (WorkspaceDataContext dataContext = GetDataContextForUpdate(sqlContext)) {

                    // Delete all the entities in the list.
                    DeleteEntityList(dataContext, deletedEntities);
                }

            } catch (Exception x) {
                sqlContext.HandleException(x);

            } finally {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
        }

        /// <summary>
        /// Delete the entity. If an error occurs, throws an exception. The optional sqlContext
        /// argument, if provided, will be used as the database Transaction for this
        /// operation.
        /// </summary>
        public static void Delete(WorkspaceUser entity, SqlContext context = null) {
            
            // Create a list to hold all the entities that will be deleted.
            var deletedEntities = new List<PersistenceBase>();

            // Post-order traversal of object graph. First delete all the grandchildren,
            // then the children, then the parent.
            DeleteWorkspaceUser(entity, deletedEntities);
            
            // Access the database.
            SqlContext sqlContext = new SqlContext(context, true);
            try {

                // Create the DataContext.
                using (WorkspaceDataContext dataContext = GetDataContextForUpdate(sqlContext)) {

                    // Delete all the entities in the list.
                    DeleteEntityList(dataContext, deletedEntities);
                }

            } catch (Exception x) {
                sqlContext.HandleException(x);

            } finally {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
        }

        /// <summary>
        /// Recursively call Delete methods to delete entire object graph.
        /// </summary>
        internal static void DeleteWorkspaceUserList(IEnumerable<WorkspaceUser> list, List<PersistenceBase> deletedEntities) {
            
            foreach (WorkspaceUser entity in list)
            {
                DeleteWorkspaceUser(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Recursively call Delete methods to delete entire object graph.
        /// </summary>
        internal static void DeleteWorkspaceUser(WorkspaceUser entity, List<PersistenceBase> deletedEntities) {
            
            // Add the parent after the children.
            deletedEntities.Add(entity);
        }

        #endregion

        #region 6 Interface Save Methods

        /// <summary>
        /// Save the entity. Insert if this is a new entity, update if this was
        /// loaded from the database. The optional sqlContext
        /// argument, if provided, will be used as the database Transaction for this
        /// operation.
        /// </summary>
        public static void Save(WorkspaceUser entity, SqlContext context = null) {
            
            // Give the custom method a chance to do its own save. The custom method will
            // return true if it did the save itself.
            if (SaveCustom(entity, context))
                return;

            var deletedEntities = new List<PersistenceBase>();
            
            // Access the database.
            SqlContext sqlContext = new SqlContext(context, true);
            try {

                    // Create the DataContext.
                    using (WorkspaceDataContext dataContext = GetDataContextForUpdate(sqlContext)) {

                       SaveWorkspaceUser(dataContext, entity, deletedEntities);

                       dataContext.SubmitChanges();

                       DeleteEntityList(dataContext, deletedEntities);
                    }
                
                entity.Reset();

            } catch (Exception x) {
                sqlContext.HandleException(x);

            } finally {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
        }

        public static void SaveWorkspaceUserList(WorkspaceDataContext context, EntitySet<WorkspaceUser> list, List<PersistenceBase> deletedEntities) {
            foreach (WorkspaceUser workspaceUser in list) {
                SaveWorkspaceUser(context, workspaceUser, deletedEntities);
            }
        }

        internal static void SaveWorkspaceUser(WorkspaceDataContext context, WorkspaceUser entity, List<PersistenceBase> deletedEntities) {
            if (entity.IsInsert())
                context.WorkspaceUser.InsertOnSubmit(entity);
            else
                context.WorkspaceUser.Attach(entity, entity.IsModified);
        }

        #endregion

        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities) {
            foreach (PersistenceBase entity in deletedEntities) {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        #region 6 Interface GetByKey Methods

        /// <summary>
        /// Gets the entity from the database using the specified values. 
        /// </summary>
        public static WorkspaceUser GetByKey(int workspaceId, int userId, int childDepth) {
                using (WorkspaceDataContext dataContext = GetDataContextForSelect()) {
                    dataContext.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                    return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetByKey, workspaceId, userId);
                }
        }

        #endregion

        #endregion

        #region Helper Methods

        /// <summary>
        /// Create and cache a DataLoadOptions object containing the appropiate
        /// options for loading.
        /// </summary>
        static DataLoadOptions GetDefaultLoadOptions(int childDepth) {

            // We hard code these values to prevent a runaway process.
            if (childDepth > 0)
                childDepth = 0;

            // Use "WorkspaceUserDAO" as a key to get the cached DataLoadOptions object.
            DataLoadOptions loadOptions = LoadOptionsCache.Get("WorkspaceUserDAO", childDepth);

            if (loadOptions != null)
                return loadOptions;
            
            // We are going to cache a new DataLoadOptions object, so create it, configure it,
            // and do it.
            loadOptions = new DataLoadOptions();
            loadOptions = LoadOptionsCache.Add("WorkspaceUserDAO", childDepth, loadOptions);

            return loadOptions;
        }

        /// <summary>
        /// Provide a WorkspaceDataContext with the correct options for doing updates.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForUpdate() {
            return new WorkspaceDataContext() { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// Provide a WorkspaceDataContext with the correct options for doing updates
        /// in the given transaction context.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext) {
            if (sqlContext == null)
                return GetDataContextForUpdate();

            return new WorkspaceDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// Provide a WorkspaceDataContext with the correct options for doing inquiries.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect() {
            return new WorkspaceDataContext() { ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// Provide a WorkspaceDataContext with the correct options for doing inquries
        /// in the given transaction context.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext) {
            if (sqlContext == null)
                return GetDataContextForSelect();

            return new WorkspaceDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };
        }
        
        private static class LinqQuery {
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, WorkspaceUser>> GetByKey = (WorkspaceDataContext dataContext, int workspaceId, int userId) =>
                (from workspaceUser in dataContext.WorkspaceUser
                 where workspaceUser.UserId == userId
                       && workspaceUser.WorkspaceId == workspaceId
                 select workspaceUser).SingleOrDefault();

            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceUser>>> GetListForWorkspace = (WorkspaceDataContext dataContext, int workspaceId) =>
                from workspaceUser in dataContext.WorkspaceUser
                where workspaceUser.WorkspaceId == workspaceId
                orderby workspaceUser.WhereUsed, workspaceUser.WorkspaceId
                select workspaceUser;
            
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceUser>>> GetListForWorkspaceNoWhereUsed = (WorkspaceDataContext dataContext, int workspaceId) =>
                from workspaceUser in dataContext.WorkspaceUser
                where workspaceUser.WorkspaceId == workspaceId && !workspaceUser.WhereUsed.StartsWith("S000")
                orderby workspaceUser.WhereUsed, workspaceUser.WorkspaceId
                select workspaceUser;

            internal static readonly Expression<Func<WorkspaceDataContext, int, int>> GetWorkspaceUserCount = (WorkspaceDataContext dataContext, int workspaceId) =>
                (from workspaceUser in dataContext.WorkspaceUser
                 where workspaceUser.WorkspaceId == workspaceId
                 select workspaceUser).Count();

            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<WorkspaceDisplayUser>>> GetPotentialWorkspaceUsersQuery = (WorkspaceDataContext dataContext, int customerId, int workspaceId) =>
                from user in dataContext.User
                where user.PrimaryCustomerId == customerId && user.UserTypeId == (int)CymeVik.Common.Core.Enums.UserType.Normal && !dataContext.WorkspaceUser.Any(wu => wu.WorkspaceId == workspaceId && wu.UserId == user.UserId)
                orderby user.LastName descending, user.FirstName descending
                select new WorkspaceDisplayUser(user.UserId, user.Username, user.FirstName, user.MiddleInitial, user.LastName, user.EmailAddress, null);
        }
        #endregion

        #region Custom Methods

        public static void AddUserAssignment(int userId, int workspaceId) {
            SqlContext sqlContext = new SqlContext(false);
            try {
                using (WorkspaceDataContext dataContext = GetDataContextForUpdate(sqlContext)) {
                    WorkspaceUser workSpaceUser = new WorkspaceUser();
                    workSpaceUser.WorkspaceId = workspaceId;
                    workSpaceUser.UserId = userId;
                    SaveWorkspaceUser(dataContext, workSpaceUser, null);
                 
                    
                    dataContext.SubmitChanges();
                }
            }catch(Exception x) {
                sqlContext.HandleException(x);
            }finally {
                if(sqlContext != null) {
                    sqlContext.Dispose();
                }
            }

            


        }

        public static List<WorkspaceUser> GetList(int workspaceId) {
            using (WorkspaceDataContext context = GetDataContextForSelect()) {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspace, workspaceId).ToList<WorkspaceUser>();
            }
        }

        /// <summary>
        /// remove 'S000' system default assignments before calls to Copy() which prevents save from throwing duplicate key error
        /// </summary>
        internal static List<WorkspaceUser> GetListWithoutWhereUsed(SqlContext sqlContext, int workspaceId) {
            using (WorkspaceDataContext context = GetDataContextForSelect(sqlContext)) {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspaceNoWhereUsed, workspaceId).ToList<WorkspaceUser>();
            }
        }

        ///<summary>
        ///Get potential workspace user
        ///</summary>
        public static List<WorkspaceDisplayUser> GetPotentialWorkspaceUsers(int customerId, int workspaceId) {
            using (WorkspaceDataContext dataContext = GetDataContextForSelect()) {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetPotentialWorkspaceUsersQuery, customerId, workspaceId).ToList<WorkspaceDisplayUser>();
            }
        }

        /// <summary>
        /// Saves each *WorkspaceUser* in *list* without concern for where it is used or
        /// whether it has been deleted.
        /// We need to allow for reuse of each workspaceUser in order to AddTo multiple Workspaces
        /// </summary>
        /// <param name="context"></param>
        /// <param name="workspaceUser"></param>
        internal static void SaveForCopy(WorkspaceDataContext context, WorkspaceUser workspaceUser)
        {
            SaveWorkspaceUser(context, workspaceUser, new List<PersistenceBase>(0));
        }

        /// <summary>
        /// You may perform any processing that was not put in the child tier of the entity.
        /// </summary>
        private static bool DeleteCustom(int workspaceId, int userId, SqlContext context) {

            WorkspaceUser entity = GetByKey(workspaceId, userId, int.MaxValue);
            if (entity == null)
                return true;

            var deletedEntities = new List<PersistenceBase>();

            // Post-order traversal of object graph. First delete all the grandchildren,
            // then the children, then the parent.
            DeleteWorkspaceUser(entity, deletedEntities);

            // Access the database.
            SqlContext sqlContext = new SqlContext(context, true);
            try {

                // Create the DataContext.
                using (WorkspaceDataContext dataContext = GetDataContextForUpdate(sqlContext)) {
                    if (CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetWorkspaceUserCount, workspaceId) == 1)
                        throw new Exception("Cannot delete the last Workspace User");

                    // Delete all the entities in the list.
                    DeleteEntityList(dataContext, deletedEntities);
                    
                }

            } catch (Exception x) {
                sqlContext.HandleException(x);

            } finally {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }

            return true;
        }
        
        /// <param name="childDepth">Will be used if the sourceMethod is customized to use it.</param>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth) {
            
            DataLoadOptions loadOptions = null;

            // Always just return the default load options.
            loadOptions = GetDefaultLoadOptions(childDepth);

            return loadOptions;
        }

        /// <summary>
        /// You may perform any processing that was not put in the child tier of the entity.
        /// </summary>
        private static bool SaveCustom(WorkspaceUser obj, SqlContext context) {
            return false;
        }

        private static WorkspaceUser AddDisplayUser(WorkspaceUser workspaceUsers, WorkspaceDisplayUser user)
        {
            workspaceUsers.User = user;
            return workspaceUsers;
        }
        #endregion

    }
}
