using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.DataContexts;

namespace CymeVik.Business.Data.Dao.Workspaces
{

    //------------------------------------------------------------------------------
    //
    //   Workspace Data Access Object
    //
    //   Insert here any customized methods for the Workspace business Object.
    // 
    //------------------------------------------------------------------------------
    public static class WorkspaceDAO
    {
        #region GetByKey

        //------------------------------------------------------------------------------
        // <summary>
        // Called from DaoBase to get one Entity by its Id(s)
        // </summary>
        // <param name="workspaceId"></param>
        // <returns>Workspace</returns>
        //------------------------------------------------------------------------------
        internal static Workspace GetByKey(SqlConnection connection, SqlTransaction transaction, int workspaceId)
        {
            using (var context = GetDataContextForSelect(connection, transaction))
            {
                // Int32.MaxValue asks for the deepest load, but GetDefaultLoadOptions clamps any
                // depth of 1 or more to 1.
                context.LoadOptions = GetLoadOptions("GetByKey", Int32.MaxValue);
                return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, Workspace>(
                    context, LinqQuery.GetByKey, workspaceId);
            }
        }

        #endregion Get

        #region List

        //------------------------------------------------------------------------------
        // <summary>
        // Called from DaoBase to get all Entities
        // </summary>
        // <param name="userId"></param>
        // <param name="customerId"></param>
        // 
        // <returns>List of Workspace objects</returns>
        //------------------------------------------------------------------------------
        public static List<Workspace> GetList(int userId, int customerId)
        {
            using (var context = GetDataContextForSelect())
            {
                // A workspace is listed only if it belongs to the customer and either the user is
                // a member of it, or it is public and the user holds the DATASET_MANAGEMENT role.
                // The list is ordered by name.
                return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, int, IQueryable<Workspace>>(
                    context, LinqQuery.GetEntityByCustomerId, userId, customerId).ToList();
            }
        }

        #endregion List

        #region Copy

        //------------------------------------------------------------------------------
        // <summary>
        // Calls the WorkspaceCopier method to copy the specified workspace.
        // </summary>
        // 
        // <param name="userId">User Id</param>
        // <param name="workspaceId">Id of the workspace to copy</param>
        // <param name="copyTasks">Whether or not to copy tasks</param>
        // <param name="copyUsers">Whether or not to copy users</param>
        // 
        // <returns>Id of the new copy of the workspace</returns>
        //------------------------------------------------------------------------------
        public static int Copy(int userId, int workspaceId, bool copyTasks, bool copyUsers)
        {
            // The copier is built before any connection is opened, so constructing it touches no
            // database state.
            var copier = new WorkspaceCopier(userId, workspaceId, copyTasks, copyUsers);

            var connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                using (var context = GetDataContextForUpdate(connection, transaction))
                {
                    // The copier gets the same connection and transaction as the context, so
                    // everything it writes commits or rolls back as one unit.
                    copier.Copy(context, connection, transaction);
                }

                transaction.Commit();

                // The new id is read only after Commit succeeds. A failed copy never returns an
                // id.
                return copier.NewWorkspaceId;
            }
            catch (Exception ex)
            {
                // Any failure during the copy undoes all rows written so far, then the exception
                // is rethrown.
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                // The connection is closed on every path, including after a successful commit.
                connection.Close();
            }
        }
        #endregion Copy

        #region DataSet List

        //------------------------------------------------------------------------------
        // <summary>
        // Returns a data context for performing selects
        // </summary>
        // <returns>Data context</returns>
        //------------------------------------------------------------------------------
        internal static WorkspaceDataContext GetWorkspaceDataContextForSelect()
        {
            // This hands out the same read-only, non-tracking context used by the selects in this
            // class. The caller must dispose it.
            return GetDataContextForSelect();
        }

        //------------------------------------------------------------------------------
        // <summary>
        // Returns the list of data sets for the workspace
        // </summary>
        // <param name="workspaceId">Workspace id</param>
        // <returns>dataset list</returns>
        //------------------------------------------------------------------------------
        public static List<WorkspaceDataSet> GetDataSetList(int workspaceId)
        {
            using (var context = GetDataContextForSelect())
            {
                // Each data set is joined to its project, so a data set whose ProjectId matches no
                // project is left out. The final flag is true when any data view definition uses
                // the data set.
                return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<WorkspaceDataSet>>(
                    context, LinqQuery.GetWorkspaceDataSetList, workspaceId).ToList();
            }
        }
        #endregion DataSet List

        #region Get Data Set Where Used
        /// <summary>
        /// Gets a dataset used by a dataview
        /// </summary>
        /// <param name="dataSetId"></param>
        /// <returns></returns>
        internal static List<CymeVik.Common.Core.Entities.UsingEntityWithParent> GetDataSetWhereUsed(int dataSetId)
        {
            using (var context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<CymeVik.Common.Core.Entities.UsingEntityWithParent>>(
                    context, LinqQuery.GetWhereUsed, dataSetId).ToList();
            }
        }

        #endregion

        #region Get Entity By Code
        /// <summary>
        /// Gets an entity of any type in the workspace
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static WorkspaceEntity GetWorkspaceEntityByCode(int workspaceId, string code)
        {
            using (var context = GetDataContextForSelect())
            {
                // The private overload runs on the context opened here. ThrowExceptionIfCodeExists
                // uses the same query on a caller's context.
                return GetWorkspaceEntityByCode(context, workspaceId, code);
            }
        }
        #endregion

        #region Is Code Used
        /// <summary>
        /// Checks to see of the code is used
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        internal static bool IsCodeUsed(int workspaceId, string code)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.WorkspaceIsCodeUsed");
            // The parameters are not nullable, and the code is sent as varchar of size 80.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("WorkspaceId", workspaceId, false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 80, code, false));
            // IsUsed is an output tinyint that starts as null. It is read back as a bool after
            // execution.
            cmd.Parameters.Add(SqlUtil.CreateTinyIntParam("IsUsed", SqlByte.Null, true));

            var cn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = cn;
            // The connection is opened only after the command is fully built, and it is closed in
            // finally even if the procedure throws.
            cn.Open();
            try
            {
                cmd.ExecuteNonQuery();
                return SqlUtil.GetBoolFromOutputParameter(cmd, "IsUsed");
            }
            finally
            {
                cn.Close();
            }
        }
        #endregion

        #region Throw Exception If Code Exists
        //------------------------------------------------------------------------------
        // <summary>
        // Checks the workspace to see if the code exists for anothe entity.
        // If the entity exists and it is for a different entity, it throws an exception.
        // </summary>
        // <param name="context"></param>
        // <param name="workspaceId"></param>
        // <param name="workspaceEntityType"></param>
        // <param name="code"></param>
        // <param name="currentEntitysId"></param>
        //------------------------------------------------------------------------------
        internal static void ThrowExceptionIfCodeExists(WorkspaceDataContext context, int workspaceId,
            WorkspaceEntityType workspaceEntityType, string code, int currentEntitysId)
        {
            // A match in any of the four entity types counts, not just in workspaceEntityType.
            var found = GetWorkspaceEntityByCode(context, workspaceId, code);

            //No entity with that code - don't throw an exception
            if (found == null) return;

            //If both the id and the type is the same, don't throw an exception
            //The user changed the name but clicked Edit - which executes validation along with the save
            if (found.EntityId == currentEntitysId && found.Type == workspaceEntityType) return;

            //Throw an exception
            var message = string.Format("Code '{0}' is already used by a {1} in this workspace", code, workspaceEntityType);
            // The main message names the type being saved, while the detail names the existing
            // entity found under the code.
            var detailMessage = string.Format("a {0} named {1}", workspaceEntityType, found.Name);
            // The validation key "WorkspaceCodeExists" takes the code and the detail text as its
            // arguments, in that order.
            var validationMessage = new ValidationMessage("WorkspaceCodeExists", new object[] { code, detailMessage });
            throw new CymeVikException(message, validationMessage);
        }
        #endregion

        #region Delete

        //------------------------------------------------------------------------------
        // <summary>
        // This method does the Delete processing for custom business entities. The
        // normal/standard processing as defined in the Data Dictionary can of course
        // be modified as needed in this method.
        // will be called instead of DeleteProcessor(), which is the default
        // method generated for Delete methods.
        // Return value:
        //    This return value should be: 
        //       True: if Delete processing is complete and 
        //             the DeleteProcessor() method should not be executed.
        //       False: if the DeleteProcessor() method should then execute.
        // </summary>
        // <returns>True if custom processing complete.</returns>
        //------------------------------------------------------------------------------
        private static bool DeleteCustom(int workspaceId)
        {
            // This context opens its own connection, so the procedure runs outside any transaction
            // started in this class.
            using (var context = GetDataContextForUpdate())
            {
                // ExecuteCommand sends {0} as a SQL parameter, not as formatted text.
                var command = "EXEC dbo.WorkspaceDelete @WorkspaceId={0}";
                context.ExecuteCommand(command, workspaceId);
            }
            // Returning true makes Delete(int) stop right after the stored procedure.
            return true;
        }

        #endregion Delete

        #region Static GetLoadOptions

        //------------------------------------------------------------------------------
        // <summary>
        // Return Linq CompiledQuery for fetching objects of this type.
        // </summary>
        // 
        // <param name="sourceMethod">Method requesting the load options - used for CompiledQueries</param>
        // <param name="childDepth">Depth to child entities</param>
        // <returns></returns>
        //------------------------------------------------------------------------------
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            // sourceMethod is not used in choosing options. Only childDepth matters.
            return GetDefaultLoadOptions(childDepth);
        }
        #endregion Static GetLoadOptions

        #region Save

        //------------------------------------------------------------------------------
        // <summary>
        // Saves the workspace along with any associated rows if it is new.
        // </summary>
        // 
        // <param name="userId">User id</param>
        // <param name="workspace">Workspace</param>
        //------------------------------------------------------------------------------
        public static void Save(int userId, Workspace workspace)
        {
            //See if the record is new and exists after the save occurs (true for some inserts)
            var isNewRow = workspace.IsInsert();

            //Go to the database and see what was created, modified or changed
            var deletedEntities = new List<PersistenceBase>(0);

            var connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                using (var context = GetDataContextForUpdate(connection, transaction))
                {
                    //Save the workspace
                    SaveWorkspace(context, workspace, deletedEntities);
                    // The workspace is submitted first so its WorkspaceId is filled in before the
                    // WorkspaceUsers row below refers to it.
                    context.SubmitChanges();

                    //The workspace needs to exist before associated rows can be saved.
                    if (isNewRow)
                    {
                        //then add the user to the Workspace and save
                        var wu = new WorkspaceUsers();
                        // This reads the id produced by the submit above. Before that submit it
                        // would not yet hold the new key.
                        wu.WorkspaceId = workspace.WorkspaceId;
                        wu.UserId = userId;
                        WorkspaceUsersDAO.SaveWorkspaceUsers(context, wu, deletedEntities);
                        context.SubmitChanges();
                    }
                }
                transaction.Commit();
                // Reset runs only after Commit. A rolled-back save therefore keeps the insert and
                // modified flags, and a retry takes the same path.
                workspace.Reset(); //Indicate no modifications exist
            }
            catch (Exception ex)
            {
                // Rollback comes before the conflict is handled. The bare throw below then
                // rethrows the original exception with its stack trace, unless HandleSqlException
                // throws its own first.
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        //------------------------------------------------------------------------------
        // <summary>
        // Saves the workspace along with any associated rows if it is new during a copy.
        // </summary>
        // 
        // <param name="context">Workspace Context</param>
        // <param name="userId">User id</param>
        // <param name="workspace">Workspace</param>
        //------------------------------------------------------------------------------
        internal static void SaveForCopy(WorkspaceDataContext context, int userId, Workspace workspace)
        {
            //Go to the database and see what was created, modified or changed
            var deletedEntities = new List<PersistenceBase>(0);

            //Save the workspace
            SaveWorkspace(context, workspace, deletedEntities);
            // Nothing is committed here. The caller's context and transaction own the commit or
            // rollback. This is also why the WorkspaceUsers row is always added, with no new-row
            // check.
            context.SubmitChanges();

            //then add the user to the Workspace and save
            var wu = new WorkspaceUsers();
            wu.WorkspaceId = workspace.WorkspaceId;
            wu.UserId = userId;
            WorkspaceUsersDAO.SaveWorkspaceUsers(context, wu, deletedEntities);
            context.SubmitChanges();
        }

        //------------------------------------------------------------------------------
        // <summary>
        // This method does the Save processing for custom business entities. The
        // normal/standard processing as defined in the Data Dictionary can of course
        // be modified as needed in this method. This method should NOT
        // execute the standard Save processing - your custom method will be called 
        // instead of SaveProcessor().
        // 
        // Return value:
        //    This return value should be: 
        //       True: if Save processing is complete and 
        //             the SaveProcessor() method should not be executed.
        //       False: if the SaveProcessor() method should then execute.
        // </summary>
        // 
        // <param name="workspace"></param>
        // 
        // <returns>True if custom processing complete.</returns>
        //------------------------------------------------------------------------------
        private static bool SaveCustom(Workspace workspace)
        {
            // Save(int, Workspace) is the path that saves a workspace. This method throws on any
            // call.
            throw new Exception("This Save method should not be called");
        }
        #endregion Save

        #region Workspace Utility
        private static WorkspaceEntity GetWorkspaceEntityByCode(WorkspaceDataContext context, int workspaceId, string code)
        {
            // The four entity tables are concatenated in this order: chart, data view, file,
            // table. FirstOrDefault returns the first match in that order, or null when no table
            // holds the code in this workspace.
            return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, string, WorkspaceEntity>(
                context, LinqQuery.GetEntityByCode, workspaceId, code);

        }
        #endregion

        #region SimpleDelete
        //------------------------------------------------------------------------------
        // <summary>
        // Deletes the workspace along with associated children rows.
        // </summary>
        // <param name="workspaceId"></param>
        //------------------------------------------------------------------------------
        public static void Delete(int workspaceId)
        {
            //Remember to customize the DeleteCustom method if it is necessary to 
            //check for security before the delete executes
            if (DeleteCustom(workspaceId)) return; //Custom processing is complete

            //Go to the database and fetch the row with all of its children
            var obj = GetByKey(workspaceId, Int32.MaxValue);
            // A workspace id that does not exist is not an error.
            if (obj == null) return; //Simply return if row doesn't exist

            var deletedEntities = new List<PersistenceBase>();

            DeleteWorkspace(obj, deletedEntities);

            //Perform the database delete in a transaction
            var connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                using (var context = GetDataContextForUpdate(connection, transaction))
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
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                connection.Close();
            }
        }
        #endregion SimpleDelete

        #region Crud Methods

        #region Delete

        //------------------------------------------------------------------------------
        // <summary>
        // This is a simple delete method that does not have a Save cascade.  For more
        // complex delete scenarios, see the object's Save method.
        // </summary>
        // <param name="obj"></param>
        //------------------------------------------------------------------------------
        public static void Delete(Workspace obj)
        {
            var deletedEntities = new List<PersistenceBase>();

            // The object is queued as given. DeleteEntityList attaches it, so it does not need to
            // come from a tracking context.
            DeleteWorkspace(obj, deletedEntities);

            //Perform the database delete in a transaction
            var connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                using (var context = GetDataContextForUpdate(connection, transaction))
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
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        //------------------------------------------------------------------------------
        // <summary>
        //    CascadeDelete method for WorkspaceList
        // </summary>
        // <param name="context">The database context.</param>
        // <param name="list">The list to process</param>
        // <param name="deletedEntities">List of deleted entities</param>
        //------------------------------------------------------------------------------
        public static void DeleteWorkspaceList(WorkspaceDataContext context, EntitySet<Workspace> list,
            List<PersistenceBase> deletedEntities)
        {
            foreach (var obj in list)
            {
                DeleteWorkspace(obj, deletedEntities);
            }
        }

        //------------------------------------------------------------------------------
        // <summary>
        // This is a CASCADE DELETE method that deletes this object and any
        // dependent children from LinqToSql. This object is added to the
        // list of deleted entities.
        // </summary>
        // <param name="obj">Workspace object to process</param>
        //------------------------------------------------------------------------------
        internal static void DeleteWorkspace(Workspace obj, List<PersistenceBase> deletedEntities)
        {
            // Nothing is deleted here. The object is only queued, and DeleteEntityList removes it
            // later inside the caller's transaction.
            deletedEntities.Add(obj);
        }
        #endregion Delete

        #region Save
        //------------------------------------------------------------------------------
        // <summary>
        // Saves the entity and any dependent children, taking into account the
        // new/deleted/modified state. However the root entity is NOT
        // automatically checked for new/modification, as knowledge of the
        // insert/modify state must be known by the calling method, and then passed
        // into this method.
        // </summary>
        // 
        // <param name="obj">Workspace object</param>
        //------------------------------------------------------------------------------
        public static void Save(Workspace obj)
        {
            //Save-Workspace is a custom method that can co-exist with default code
            if (SaveCustom(obj)) return; //Custom processing is complete

            //Go to the database and see what was created, modified or changed
            var deletedEntities = new List<PersistenceBase>();

            var connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            var transaction = connection.BeginTransaction();
            try
            {
                using (var context = GetDataContextForUpdate(connection, transaction))
                {
                    SaveWorkspace(context, obj, deletedEntities);
                    // The workspace is submitted before the queued deletes run, all inside the
                    // same transaction.
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedEntities);
                }

                transaction.Commit();
                // The flags are cleared only after a successful commit.
                obj.Reset(); //Indicate no modifications exist
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        //------------------------------------------------------------------------------
        // <summary>
        //    CascadeSave method for WorkspaceList
        // </summary>
        // <param name="context">The database context.</param>
        // <param name="list">The list to process</param>
        // <param name="deletedEntities">List of deleted entities</param>
        //------------------------------------------------------------------------------
        public static void SaveWorkspaceList(WorkspaceDataContext context, EntitySet<Workspace> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var obj in list)
            {
                SaveWorkspace(context, obj, deletedEntities);
            }
        }

        //------------------------------------------------------------------------------
        // <summary>
        // This is a CASCADE SAVE method that saves this object and any
        // dependent children taking into account the new/deleted/modified state
        // to LinqToSql.
        // </summary>
        // <param name="context">The database context.</param>
        // <param name="obj">Workspace to process</param>
        // <param name="deletedEntities">List of deleted entities</param>
        //------------------------------------------------------------------------------
        internal static void SaveWorkspace(WorkspaceDataContext context, Workspace obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                // A new workspace is inserted on the next SubmitChanges, which then fills in its
                // key.
                context.Workspace.InsertOnSubmit(obj);
            }
            else
            {
                // The second argument marks the object as modified. An unmodified object is
                // attached but produces no UPDATE.
                context.Workspace.Attach(obj, obj.IsModified);
            }
        }
        #endregion Save

        //------------------------------------------------------------------------------
        // <summary>
        // This method deletes a list of entities.  It doesn't simply call DataContext.DeleteAllOnSubmit
        // because that method fails if any objects in the list are not attached to the context.
        // This method attaches each object before performing the delete.
        // </summary>
        // <param name="context">The database context.</param>
        // <param name="deletedEntities">List of entities to delete.</param>
        //------------------------------------------------------------------------------
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var obj in deletedEntities)
            {
                // Attaching as unmodified lets objects loaded by another context, or built by
                // hand, be deleted. Without it, DeleteOnSubmit rejects objects that are not
                // attached.
                context.GetTable(obj.GetEntityType()).Attach(obj, false);
                context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
                // Each delete is submitted on its own, so rows go out in list order rather than in
                // the order the change processor would choose. If one fails, the exception leaves
                // the loop and the caller rolls back the whole transaction.
                context.SubmitChanges(); //Need to commit in non-sequential order
            }
        }
        #endregion Crud Methods

        #region Private Crud Methods

        #region GetByKey

        //------------------------------------------------------------------------------
        // <summary>
        // Called from DaoBase to get one Entity by its Id(s)
        // </summary>
        // <param name="workspaceId"></param>
        // <param name="childDepth">The level of child properties to fetch</param>
        // <returns>Workspace</returns>
        //------------------------------------------------------------------------------
        public static Workspace GetByKey(int workspaceId, int childDepth)
        {
            using (var context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, Workspace>(
                    context, LinqQuery.GetByKey, workspaceId);
            }
        }
        #endregion GetByKey

        #region static GetDefaultLoadOptions

        //------------------------------------------------------------------------------
        // <summary>
        // Returns LinqToSql LoadOptions based upon the childDepth parameter.
        // </summary>
        // 
        // <param name="childDepth">Depth to child entities</param>
        // <returns>LoadOptions for the select</returns>
        //------------------------------------------------------------------------------
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            //If the current depth is greater that the allowed depth, set it to the last level.
            if (childDepth >= 1)
                 childDepth = 1;

            //Fetch LoadOptions from cache first
            DataLoadOptions options = LoadOptionsCache.Get("WorkspaceDAO", childDepth);
            // The cache is keyed by the name "WorkspaceDAO" plus the depth after clamping. For
            // example, depths 1, 5 and Int32.MaxValue all share key 1, while 0 or a negative depth
            // each get their own entry.
            if (options != null)
            {
                return options;
            }

            //Return the load options
            options = new DataLoadOptions();
            
            //Add to cache
            options = LoadOptionsCache.Add("WorkspaceDAO", childDepth, options);
            // The instance returned by Add is the one used, not necessarily the one just created.
            return options;
        }
        #endregion

        #region GetDataContext

        //------------------------------------------------------------------------------
        // <summary>
        // Returns a WorkspaceDataContext object with ObjectTracking enabled and 
        // DeferredLoading disabled for performing updates.
        // </summary>
        // <returns>Data context</returns>
        //------------------------------------------------------------------------------
        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            // Tracking stays on so this context can submit changes. Deferred loading is off, so
            // navigation properties are not fetched on access.
            return new WorkspaceDataContext { DeferredLoadingEnabled = false };
        }

        //------------------------------------------------------------------------------
        // <summary>
        // Returns a WorkspaceDataContext object with ObjectTracking enabled and 
        // DeferredLoading disabled for performing updates.
        // </summary>
        // <param name="connection">Connection to use</param>
        // <param name="transaction">Transaction to use - can be null</param>
        // <returns>Data context</returns>
        //------------------------------------------------------------------------------
        private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            // The transaction is assigned even when null. Commands then run on the given
            // connection without an explicit transaction.
            return new WorkspaceDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
        }

        //------------------------------------------------------------------------------
        // <summary>
        // Returns a WorkspaceDataContext object with ObjectTracking disabled which is used
        // when performing selects instead of updates.
        // </summary>
        // <returns>Data context</returns>
        //------------------------------------------------------------------------------
        private static WorkspaceDataContext GetDataContextForSelect()
        {
            // With tracking off, this context can only read. SubmitChanges on it cannot persist
            // changes.
            return new WorkspaceDataContext { ObjectTrackingEnabled = false };
        }

        //------------------------------------------------------------------------------
        // <summary>
        // Returns a WorkspaceDataContext object with ObjectTracking disabled which is used
        // when performing selects instead of updates.
        // </summary>
        // <param name="connection">Connection to use</param>
        // <param name="transaction">Transaction to use - can be null</param>
        // <returns>Data context</returns>
        //------------------------------------------------------------------------------
        private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            var context = new WorkspaceDataContext(connection);
            // The transaction is set only when one is given.
            if (transaction != null) context.Transaction = transaction;
            // Tracking is turned off before any query runs.
            context.ObjectTrackingEnabled = false;
            return context;
        }

        #endregion GetDataContext

        #endregion Private Crud Methods

        #region Linq Compiled Queries
        /// <summary>
        /// These expressions are handed to CompiledQueryExecutor with a data context and
        /// parameters. Changing a lambda's parameter list means changing the matching Execute type
        /// arguments as well.
        /// </summary>
        private static class LinqQuery
        {
            //
            // Workspace.GetList results
            //
            internal static readonly System.Linq.Expressions.Expression<Func
                <WorkspaceDataContext, int, int, IQueryable<Workspace>>>
                    GetEntityByCustomerId =
                      (db, userId, customerId) =>
                         from w in db.Workspace
                         where w.CustomerId == customerId
                         && (db.WorkspaceUsers.Any(wu => wu.WorkspaceId == w.WorkspaceId && wu.UserId == userId)
                             || w.IsPublic && db.DoesUserHaveProjectSiteLevelRole
                                (userId, CymeVik.Common.Core.Enums.UserRoleEnum.DATASET_MANAGEMENT.IntValue, null, null) == 1)
                         orderby w.WorkspaceName
                         select w;

            //
            // Workspace.GetWorkspaceDataSetList results
            //
            internal static readonly System.Linq.Expressions.Expression<Func
                <WorkspaceDataContext, int, IQueryable<WorkspaceDataSet>>>
                    GetWorkspaceDataSetList =
                      (db, workspaceId) =>
                         from ds in db.DataSet
                         join p in db.Project 
                             on ds.ProjectId equals p.ProjectId
                         where ds.WorkspaceId == workspaceId
                         select new WorkspaceDataSet(
                            workspaceId,
                            ds.ProjectId,
                            ds.DataSetId, ds.DataSetName, ds.Description, p.ProjectName,
                               db.DataViewDefinition.Any(dvd => dvd.DataSetId == ds.DataSetId)
                         );

            /// <summary>
            /// Every row carries -1, an empty string and 0 as its first three arguments. Only the
            /// data view definition id and name vary, and the type is always DataViewDefinition.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func
                <WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>>
                    GetWhereUsed =
                      (db, dataSetId) =>
                         from dvd in db.DataViewDefinition
                         where dvd.DataSetId == dataSetId
                         select new UsingEntityWithParent
                             (-1,
                             "",
                             0,
                             dvd.DataViewDefinitionId,
                            dvd.DataViewDefinitionName, 
                            CymeVik.Common.Core.Enums.EntityType.DataViewDefinition 
                         );

            //
            // GetEntityByCode
            //
            internal static readonly System.Linq.Expressions.Expression<Func
                <WorkspaceDataContext, int, string, WorkspaceEntity>>
                    GetEntityByCode =
                      (db, workspaceId, code) =>
                         (from entity in db.ChartDefinition
                          where entity.Code == code && entity.WorkspaceId == workspaceId
                          select new WorkspaceEntity(entity.ChartDefinitionId,
                                WorkspaceEntityType.ChartDefinition, entity.Code, entity.ChartDefinitionName))

                          .Concat

                         (from entity in db.DataViewDefinition
                          where entity.Code == code && entity.WorkspaceId == workspaceId
                          select new WorkspaceEntity(entity.DataViewDefinitionId,
                                WorkspaceEntityType.DataViewDefinition, entity.Code, entity.DataViewDefinitionName))

                          .Concat

                         (from entity in db.FileDefinition
                          where entity.Code == code && entity.WorkspaceId == workspaceId
                          select new WorkspaceEntity(entity.FileDefinitionId,
                                WorkspaceEntityType.FileDefinition, entity.Code, entity.FileDefinitionName))

                          .Concat

                         (from entity in db.TableDefinition
                          where entity.Code == code && entity.WorkspaceId == workspaceId
                          select new WorkspaceEntity(entity.TableDefinitionId,
                                WorkspaceEntityType.TableDefinition, entity.Code, entity.TableDefinitionName))

                         .FirstOrDefault();

            //
            // Workspace.GetByKey results
            //
            internal static readonly System.Linq.Expressions.Expression<Func
                <WorkspaceDataContext, int, Workspace>>
                    GetByKey =
                      (db, workspaceId) =>
                         db.Workspace
                         .SingleOrDefault(alias => alias.WorkspaceId == workspaceId);
        }

        #endregion Linq Compiled Queries
    }
}
