/*
 * Reads and writes TableDefinition rows through LINQ to SQL WorkspaceDataContext instances,
 * running the query expressions held in the nested LinqQuery class via CompiledQueryExecutor. Read
 * contexts have object tracking off, so the entities they return are detached and can later be
 * attached to an update context. Writes open a connection from SqlConnectionFactory and begin a
 * transaction. They register or queue entities, submit and commit; on any exception they roll back
 * and rethrow, and the connection is closed in every case. Save goes through SaveCustom, which
 * checks code uniqueness inside a serializable transaction before registering the entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Core.Entities;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Data.Core;
using System.Linq.Expressions;
using CymeVik.Business.Security;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class TableDefinitionDAO
    {
        /// <summary>
        /// Runs on the caller's connection and transaction. The requested depth of int.MaxValue is
        /// clamped to 1 by GetDefaultLoadOptions. Returns null when no row has the key.
        /// </summary>
        internal static TableDefinition GetByKey(SqlConnection connection, SqlTransaction transaction, int tableDefinitionId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect(connection, transaction))
            {
                context.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);

                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, tableDefinitionId);
            }
        }

        /// <summary>
        /// Loads the display rows for a workspace, then the per-row HasData flags, and merges the
        /// flags into the rows through EntityUtils.AddHasData.
        /// </summary>
        public static List<TableDefinitionForDisplay> GetListWithHasData(int workspaceId)
        {
            List<TableDefinitionForDisplay> results;
            List<HasDataMappingElement> hasData = null;

            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                results = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();

                // With no rows, the second query is skipped and hasData stays null when passed on.
                if (results.Count > 0)
                {
                    hasData = CompiledQueryExecutor.Execute(context, LinqQuery.GetHasData, workspaceId).ToList();
                }
            }

            // AddHasData works on ICodedEntity, so the rows are cast to that interface; the method
            // still returns the typed results list.
            List<ICodedEntity> list = results.Cast<ICodedEntity>().ToList();

            EntityUtils.AddHasData(list, hasData);

            return results;

        }
        /// <summary>
        /// Same query as GetListWithHasData, but on the caller's connection and transaction and
        /// without the HasData lookup.
        /// </summary>
        internal static List<TableDefinitionForDisplay> GetListWithoutHasData(SqlConnection connection, SqlTransaction transaction, int workspaceId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect(connection, transaction))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
            }

        }
        /// <summary>
        /// Yields one entry per TableDefinitionData row that references the id, so a definition
        /// with three data rows yields three entries.
        /// </summary>
        internal static List<UsingEntityWithParent> GetWhereUsed(int tableDefinitionId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsed, tableDefinitionId).ToList();
            }
        }
        private static bool DeleteCustom(int tableDefinitionId)
        {
            return false;
        }

        /// <summary>
        /// Forwards childDepth to GetDefaultLoadOptions, which produces the result.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }
        /// <summary>
        /// Checks code uniqueness, registers the definition and submits, all inside one
        /// serializable transaction. Returns true once committed; failures surface as exceptions
        /// rather than as false.
        /// </summary>
        private static bool SaveCustom(TableDefinition definition)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>(0);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            // Serializable isolation keeps the range read by the code check locked until commit,
            // so a concurrent save cannot insert the same code between the check and the insert.
            SqlTransaction transaction =
                connection.BeginTransaction(IsolationLevel.Serializable);

            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    // The code check runs only for new or modified definitions, passing the
                    // definition's own id alongside its code.
                    if (definition.IsInsert() || (definition.IsModified))
                    {
                        WorkspaceDAO.ThrowExceptionIfCodeExists(context, definition.WorkspaceId,
                            WorkspaceEntityType.TableDefinition, definition.Code, definition.TableDefinitionId);
                    }

                    SaveTableDefinition(context, definition, deletedEntities);

                    // Submitting inside the using block sends the INSERT or UPDATE within the open
                    // transaction; nothing is durable until Commit.
                    context.SubmitChanges();
                }
                transaction.Commit();
                // Reset runs only after a successful commit; a failed save skips it.
                definition.Reset();
            }
            catch (Exception ex)
            {
                transaction.Rollback();

                // Optimistic concurrency conflicts go to SqlUtil.HandleSqlException first. If that
                // call returns, the original exception is rethrown with its stack intact.
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                // Closing in finally releases the connection whether the commit succeeded or the
                // rollback ran.
                connection.Close();
            }

            return true;
        }

        /// <summary>
        /// Only registers the definition with the caller's context; the caller submits and owns the
        /// transaction. The throwaway list is needed only to satisfy the signature.
        /// </summary>
        internal static void SaveForCopy(WorkspaceDataContext context, TableDefinition definition)
        {
            SaveTableDefinition(context, definition, new List<PersistenceBase>(0));
        }
        /// <summary>
        /// When DeleteCustom reports false, the definition is loaded by key and then deleted in its
        /// own transaction.
        /// </summary>
        public static void Delete(int tableDefinitionId)
        {
            if (DeleteCustom(tableDefinitionId))
            {
                return;
            }
            // Loaded through a non-tracking context, so the entity is detached and can be attached
            // to the update context below.
            TableDefinition definition = GetByKey(tableDefinitionId, int.MaxValue);

            // An unknown id returns silently without opening a connection.
            if (definition == null)
            {
                return;
            }


            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            DeleteTableDefinition(definition, deletedEntities);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            // Uses the connection's default isolation level, unlike the serializable transaction
            // in SaveCustom.
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {

                using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    // DeleteEntityList submits each deletion itself, so no SubmitChanges call is
                    // needed here.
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

        /// <summary>
        /// Deletes without a lookup. obj must not be tracked by another DataContext, or the Attach
        /// in DeleteEntityList fails.
        /// </summary>
        public static void Delete(TableDefinition obj)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            DeleteTableDefinition(obj, deletedEntities);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {

                using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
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

        /// <summary>
        /// Queues every definition in the set; nothing touches the database until DeleteEntityList
        /// runs.
        /// </summary>
        public static void DeleteTableDefinitionList(WorkspaceDataContext context, EntitySet<TableDefinition> list, List<PersistenceBase> deletedEntities)
        {

            foreach (TableDefinition definition in list)
            {
                DeleteTableDefinition(definition, deletedEntities);
            }

        }
        /// <summary>
        /// Queues only the definition itself; no dependent rows are added to the list.
        /// </summary>
        internal static void DeleteTableDefinition(TableDefinition obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
            

        }
        /// <summary>
        /// Once SaveCustom commits and returns true, this method returns immediately.
        /// </summary>
        public static void Save(TableDefinition obj)
        {
            if (SaveCustom(obj))
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            SqlTransaction transaction = connection.BeginTransaction();

            try
            {

                using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    SaveTableDefinition(context, obj, deletedEntities);

                    context.SubmitChanges();

                    // Queued deletions run after the saves have been submitted, within the same
                    // transaction.
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
                obj.Reset();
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

        public static void SaveTableDefinitionList(WorkspaceDataContext context, EntitySet<TableDefinition> list, List<PersistenceBase> deletedEntities)
        {

            foreach (TableDefinition definition in list)
            {
                SaveTableDefinition(context, definition, deletedEntities);
            }

        }
        /// <summary>
        /// New definitions are queued for INSERT. Existing ones are attached: with IsModified true,
        /// SubmitChanges issues an UPDATE; with false, the entity is attached as unchanged and
        /// nothing is written.
        /// </summary>
        internal static void SaveTableDefinition(WorkspaceDataContext context, TableDefinition obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.TableDefinition.InsertOnSubmit(obj);
            }
            else
            {
                context.TableDefinition.Attach(obj, obj.IsModified);
            }


        }
        /// <summary>
        /// Each queued entity is attached as unchanged to the table for its runtime type, then
        /// marked for deletion and submitted on its own. Deletes therefore run in list order, and
        /// the first failure stops the loop, leaving rollback to the caller's transaction.
        /// </summary>
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase obj in deletedEntities)
            {
                context.GetTable(obj.GetEntityType()).Attach(obj, false);
                context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
                context.SubmitChanges();

            }
        }
        /// <summary>
        /// Opens its own connection. A childDepth of 1 or more is clamped to 1; the entity comes
        /// back detached, or null if the key is not found.
        /// </summary>
        public static TableDefinition GetByKey(int tableDefinitionId, int childDepth)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);

                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, tableDefinitionId);
            }
        }

        /// <summary>
        /// Example: childDepth int.MaxValue becomes 1, while 0 or negative values pass through
        /// unchanged, so each distinct value below 1 gets its own cache entry. The options carry no
        /// LoadWith rules.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Validations
            if (childDepth >= 1)
            {
                childDepth = 1;
            }

            // Cached per class name and depth, so repeated calls reuse one DataLoadOptions instead
            // of building a new one.
            DataLoadOptions result = LoadOptionsCache.Get("TableDefinitionDAO", childDepth);
            if (result != null)
            {
                return result;
            }

            result = new DataLoadOptions();

            // The instance returned by LoadOptionsCache.Add is the one handed back, not
            // necessarily the freshly built one.
            result = LoadOptionsCache.Add("TableDefinitionDAO", childDepth, result);

            return result;
        }
        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            WorkspaceDataContext context = new WorkspaceDataContext();
            // Deferred loading is off, so navigation properties are not fetched lazily while
            // entities are attached for update.
            context.DeferredLoadingEnabled = false;
            return context;

        }
        private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {

            // Commands from this context run on the caller's connection, and setting Transaction
            // enlists them in the caller's transaction.
            WorkspaceDataContext context = new WorkspaceDataContext(connection);
            context.Transaction = transaction;
            context.DeferredLoadingEnabled = false;
            return context;
        }

        private static WorkspaceDataContext GetDataContextForSelect()
        {
            WorkspaceDataContext context = new WorkspaceDataContext();
            // Tracking is off, so query results are not cached or change-tracked, and
            // SubmitChanges cannot be called on this context.
            context.ObjectTrackingEnabled = false;
            return context;
        }

        private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            WorkspaceDataContext context = new WorkspaceDataContext(connection);
            // A null transaction is allowed; the context then runs on the connection without one.
            if (transaction != null)
            {
                context.Transaction = transaction;
            }

            context.ObjectTrackingEnabled = false;
            return context;
        }
        /// <summary>
        /// Query expressions keyed by purpose, each taking the context and an int parameter,
        /// executed through CompiledQueryExecutor.
        /// </summary>
        static class LinqQuery
        {
            #region "GetListByWorkspaceId"

        /// <summary>
        /// Projects only the list columns into TableDefinitionForDisplay, so no full
        /// TableDefinition entity is materialised.
        /// </summary>
        internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<TableDefinitionForDisplay>>> GetListByWorkspaceId = (context,
        workspaceId) => from tableDefinition in context.TableDefinition
        where tableDefinition.WorkspaceId == workspaceId 
                            select new TableDefinitionForDisplay(){Code=tableDefinition.Code, TableDefinitionId=tableDefinition.TableDefinitionId, Description=tableDefinition.Description, Protected=tableDefinition.Protected, WorkspaceId=tableDefinition.WorkspaceId, LastModifiedDateTime=tableDefinition.LastModifiedDateTime, LastModifiedUser=tableDefinition.LastModifiedUser};

#endregion
#region "GetHasData"

        /// <summary>
        /// The nested Any becomes a per-row existence test against TableDefinitionData, yielding an
        /// id/flag pair for each definition in the workspace.
        /// </summary>
        internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData = (context,
        workspaceId) => from tableDefinition in context.TableDefinition
        where tableDefinition.WorkspaceId == workspaceId
                          select new HasDataMappingElement() { Id = tableDefinition.TableDefinitionId, HasData = (from d in context.TableDefinitionData where (d.TableDefinitionId == tableDefinition.TableDefinitionId) select d).Any() };
#endregion
#region "GetWhereUsed"

        /// <summary>
        /// Reports the definition and its parent workspace through navigation properties. The
        /// entity type fields are constants, not values read from the row.
        /// </summary>
        internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable< UsingEntityWithParent>>> GetWhereUsed = (context,
        tableDefinitionId) => from d in context.TableDefinitionData
        where d.TableDefinitionId == tableDefinitionId 
                        select new UsingEntityWithParent(){ UsingEntityId=d.TableDefinitionId, UsingEntityCode= d.TableDefinition.Code, UsingEntityDescription=d.TableDefinition.Description, UsingEntityTypeId=WorkspaceEntityType.TableDefinition, UsingEntityType =WorkspaceEntityType.TableDefinition.GetDescription(), UsingEntityParentId=d.TableDefinition.WorkspaceId, UsingEntityParentDescription=d.TableDefinition.Workspace.Description,UsingEntityParentType=WorkspaceEntityType.Workspace.GetDescription(), Workspace=d.TableDefinition.Workspace.Description };
#endregion
#region "GetByKey"

        /// <summary>
        /// SingleOrDefault returns null for a missing key and throws if more than one row matches.
        /// </summary>
        internal static readonly Expression<Func<WorkspaceDataContext, int, TableDefinition>> GetByKey = (context, 
        tableDefinitionId) => context.TableDefinition.SingleOrDefault(tableDefinition => tableDefinition.TableDefinitionId == tableDefinitionId);
#endregion
}
    }
}
