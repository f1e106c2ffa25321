/*
 * Reads and writes FileDefinition rows through LINQ to SQL, and copies a definition by calling a
 * stored procedure directly. Reads create a WorkspaceDataContext with object tracking off, set
 * cached load options where needed, and run the LinqQuery expression trees through
 * CompiledQueryExecutor. Save and Delete open the connection from SqlConnectionFactory, start a
 * transaction and bind an update context to that connection and transaction. They then register
 * entities with SaveFileDefinition, or collect them for DeleteEntityList, before submitting. On
 * any exception the transaction is rolled back, a ChangeConflictException is first passed to
 * SqlUtil.HandleSqlException, and the exception is rethrown; the connection is closed in every
 * case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.SqlClient;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Value;
using CymeVik.Data.Dao;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class FileDefinitionDAO
    {
        /// <summary>
        /// Runs the stored procedure dbo.FileDefinitionCopy for one definition and suffix, without
        /// starting a transaction in this class.
        /// </summary>
        public static void Copy(int fileDefinitionId, string suffixToUse)
        {
            var sqlConn = SqlConnectionFactory.Instance.Connection;
            var sqlComm = SqlUtil.CreateSqlCommand("dbo.FileDefinitionCopy");
            sqlComm.Parameters.Add(SqlUtil.CreateIntParam("FileDefinitionId", fileDefinitionId, false));
            sqlComm.Parameters.Add(SqlUtil.CreateVarcharParam("Suffix", 80, suffixToUse, false));

            sqlComm.Connection = sqlConn;

            try
            {
                sqlConn.Open();
                sqlComm.ExecuteNonQuery();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Only a SqlException is routed to SqlUtil.HandleSqlException and it is not
                // rethrown here, so whether the caller sees the failure depends on that helper;
                // other exceptions propagate after the finally block closes the connection.
                SqlUtil.HandleSqlException(ex);
            }
            finally
            {
                sqlConn.Close();
            }
        }

        /// <summary>
        /// Returns the definition with BinaryDocumentInfo filled in, or null for an unknown id,
        /// using two queries on one read-only context.
        /// </summary>
        public static FileDefinition GetEntity(int fileDefinitionId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetEntity", 0);
                FileDefinition obj = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, fileDefinitionId);
                if (obj == null)
                {
                    return null;
                }
                // FirstOrDefault in GetDocumentInfo makes info null when no Document row
                // references this definition, and picks an unspecified row when several do.
                var info = CompiledQueryExecutor.Execute(context, LinqQuery.GetDocumentInfo, fileDefinitionId);
                // GetByKey returns null for an unknown id, in which case null is returned above
                // before this assignment.
                obj.BinaryDocumentInfo = info;
                return obj;
            }
        }

        public static List<FileDefinition> GetListWithHasData(int workspaceId)
        {
            List<FileDefinition> listResult;
            List<HasDataMappingElement> listElements = null;
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                listResult = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();

                // The flag query runs only when there are definitions; for an empty workspace
                // listElements stays null and is still passed to EntityUtils.AddHasData.
                if (listResult.Count > 0)
                {
                    listElements = CompiledQueryExecutor.Execute(context, LinqQuery.GetHasData, workspaceId).ToList();
                }
            }

            // Cast keeps the same object references, so flags that AddHasData sets through
            // listConverted show up on the items of listResult.
            List<ICodedEntity> listConverted = listResult.Cast<ICodedEntity>().ToList();
            EntityUtils.AddHasData(listConverted, listElements);

            return listResult;
        }

        /// <summary>
        /// Uses the caller's context, so the caller's tracking and transaction settings apply; no
        /// HasData flags are set.
        /// </summary>
        internal static List<FileDefinition> GetListWithoutHasData(WorkspaceDataContext context, int workspaceId)
        {
            return CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
        }

        /// <summary>
        /// Lists the report definitions that reference this definition through ReportDefinitionCode
        /// rows, materialized with ToList before the context is disposed.
        /// </summary>
        internal static List<UsingEntityWithParent> GetWhereUsed(int fileDefinitionId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsedQuery, fileDefinitionId).ToList();
            }
        }

        /// <summary>
        /// Returning false makes Delete(int) continue to its standard load-and-delete path.
        /// </summary>
        static bool DeleteCustom(int fileDefinitionId)
        {
            return false;
        }

        /// <summary>
        /// Every caller gets the default options for its depth from GetDefaultLoadOptions.
        /// </summary>
        static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        static bool SaveCustom(FileDefinition definition)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>(0);

            var sqlConn = SqlConnectionFactory.Instance.Connection;
            sqlConn.Open();
            // The transaction runs at Serializable isolation and covers the code check, the
            // definition write and the document write; the Delete methods use the connection's
            // default level.
            var sqlTran = sqlConn.BeginTransaction(System.Data.IsolationLevel.Serializable);
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(sqlConn, sqlTran))
                {
                    // Only new or modified definitions are checked for a code already used in the
                    // workspace; the definition's own id is passed along with its code.
                    if (definition.IsInsert() || definition.IsModified)
                    {
                        WorkspaceDAO.ThrowExceptionIfCodeExists(context, definition.WorkspaceId, WorkspaceEntityType.FileDefinition, definition.Code, definition.FileDefinitionId);
                    }
                    SaveFileDefinition(context, definition, deletedEntities);
                    // Changes are submitted before the document is saved, and both use the same
                    // connection and transaction, so Commit or Rollback applies to both.
                    context.SubmitChanges();

                    DocumentDAO.SaveDocument(sqlConn, sqlTran, definition.BinaryDocumentInfo);
                }
                sqlTran.Commit();
                // Reset is called only after Commit succeeds; a failed save never reaches it.
                definition.Reset();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                sqlConn.Close();
            }

            // Returns true only when the save committed; failures leave through the rethrow.
            return true;
        }

        /// <summary>
        /// Deletes by id by loading the row, then removing it in its own transaction; an unknown id
        /// returns quietly with nothing deleted.
        /// </summary>
        public static void Delete(int fileDefinitionId)
        {
            if (DeleteCustom(fileDefinitionId))
            {
                return;
            }

            // GetDefaultLoadOptions clamps int.MaxValue to depth 1, so this shares the cached
            // options of every depth of one or more.
            FileDefinition obj = GetByKey(fileDefinitionId, int.MaxValue);
            if (obj == null)
            {
                return;
            }

            // DeleteFileDefinition adds only the definition itself, so deletedEntities holds one
            // entity here.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteFileDefinition(obj, deletedEntities);

            var sqlConn = SqlConnectionFactory.Instance.Connection;
            sqlConn.Open();
            var sqlTran = sqlConn.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(sqlConn, sqlTran))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                sqlTran.Commit();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                sqlConn.Close();
            }
        }

        /// <summary>
        /// Same transaction flow as Delete(int), for an object the caller already holds; the row is
        /// not looked up first.
        /// </summary>
        public static void Delete(FileDefinition obj)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteFileDefinition(obj, deletedEntities);

            var sqlConn = SqlConnectionFactory.Instance.Connection;
            sqlConn.Open();
            var sqlTran = sqlConn.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(sqlConn, sqlTran))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                sqlTran.Commit();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                sqlConn.Close();
            }
        }

        /// <summary>
        /// Only collects the items into deletedEntities; the deletes happen when that list is
        /// passed to DeleteEntityList.
        /// </summary>
        public static void DeleteFileDefinitionList(WorkspaceDataContext context, EntitySet<FileDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (FileDefinition obj in list)
            {
                DeleteFileDefinition(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Adds just this object; nothing related to it is collected.
        /// </summary>
        internal static void DeleteFileDefinition(FileDefinition obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Saves one definition through SaveCustom, inside SaveCustom's own connection and
        /// Serializable transaction.
        /// </summary>
        public static void Save(FileDefinition obj)
        {
            if (SaveCustom(obj))
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            var sqlConn = SqlConnectionFactory.Instance.Connection;
            sqlConn.Open();
            var sqlTran = sqlConn.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(sqlConn, sqlTran))
                {
                    SaveFileDefinition(context, obj, deletedEntities);
                    context.SubmitChanges();

                    DeleteEntityList(context, deletedEntities);
                }
                sqlTran.Commit();

                obj.Reset();
            }
            catch (Exception ex)
            {
                sqlTran.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                sqlConn.Close();
            }
        }

        /// <summary>
        /// Registers each definition on the caller's context; nothing reaches the database until
        /// the caller calls SubmitChanges.
        /// </summary>
        public static void SaveFileDefinitionList(WorkspaceDataContext context, EntitySet<FileDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (FileDefinition obj in list)
            {
                SaveFileDefinition(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// New objects are queued for insert, and existing ones are attached as changed when
        /// IsModified is true, so SubmitChanges issues an UPDATE only for those and leaves
        /// unchanged ones alone.
        /// </summary>
        internal static void SaveFileDefinition(WorkspaceDataContext context, FileDefinition obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.FileDefinition.InsertOnSubmit(obj);
            }
            else
            {
                // LINQ to SQL accepts asModified true only for an entity it can update without
                // original values, such as one with a version member; otherwise Attach throws.
                context.FileDefinition.Attach(obj, obj.IsModified);
            }
        }

        /// <summary>
        /// Entities collected outside this context must be attached before DeleteOnSubmit accepts
        /// them; attaching them as unmodified keeps their current values as the originals.
        /// </summary>
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                // SubmitChanges runs once per entity, so the deletes go out one at a time in list
                // order; if one fails, the earlier ones are undone only by the caller's rollback.
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Loads one definition on a read-only context, with load options chosen by childDepth.
        /// </summary>
        public static FileDefinition GetByKey(int fileDefinitionId, int childDepth)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, fileDefinitionId);
            }
        }

        /// <summary>
        /// Depths of 1 or more share cache key 1, while smaller values keep their own key; for
        /// example, 5 and int.MaxValue both read key 1, and 0 reads key 0.
        /// </summary>
        static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth >= 1)
            {
                childDepth = 1;
            }

            DataLoadOptions options = LoadOptionsCache.Get("FileDefinitionDAO", childDepth);
            if (options != null)
            {
                return options;
            }

            // On a cache miss an empty DataLoadOptions is created, so no related data is
            // eager-loaded; the instance returned by LoadOptionsCache.Add is used, not the local
            // one.
            options = new DataLoadOptions();
            options = LoadOptionsCache.Add("FileDefinitionDAO", childDepth, options);
            return options;
        }

        static WorkspaceDataContext GetDataContextForUpdate()
        {
            return new WorkspaceDataContext { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// The context runs on the caller's connection and transaction, so its commands join that
        /// transaction; deferred loading is off, so attached entities do not fetch related rows
        /// when accessed.
        /// </summary>
        static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return new WorkspaceDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// With object tracking off the context is read-only: returned entities are not tracked, no
        /// deferred loading happens and SubmitChanges cannot be used on it.
        /// </summary>
        static WorkspaceDataContext GetDataContextForSelect()
        {
            return new WorkspaceDataContext { ObjectTrackingEnabled = false };
        }

        static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            WorkspaceDataContext context = new WorkspaceDataContext(connection);
            // A null transaction leaves the context on the connection without enlisting it in one.
            if (transaction != null)
            {
                context.Transaction = transaction;
            }
            context.ObjectTrackingEnabled = false;
            return context;
        }

        /// <summary>
        /// Query shapes kept as expression trees, each run by CompiledQueryExecutor.Execute with a
        /// context and one int argument.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<WorkspaceDataContext, int, BinaryDocumentInfo>> GetDocumentInfo =
                (db, fileDefinitionId) =>
                    db.Document
                    .Where(d => d.FileDefinitionId == fileDefinitionId)
                    .Select(d => new BinaryDocumentInfo(d.DocumentId, d.FileName))
                    .FirstOrDefault();

            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<FileDefinition>>> GetListByWorkspaceId =
                (db, workspaceId) =>
                    db.FileDefinition
                    .Where(fd => fd.WorkspaceId == workspaceId)
                    .OrderBy(fd => fd.FileDefinitionName);

            /// <summary>
            /// Yields one element per definition in the workspace, pairing its id with whether any
            /// ReportDefinitionCode row points at it.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData =
                (db, workspaceId) =>
                    db.FileDefinition
                    .Where(fd => fd.WorkspaceId == workspaceId)
                    .Select(fd =>
                        new HasDataMappingElement(
                            fd.FileDefinitionId,
                            db.ReportDefinitionCode
                            .Where(rdc =>
                                fd.WorkspaceId == workspaceId &&
                                fd.FileDefinitionId == rdc.FileDefinitionId)
                            .Any()
                            )
                        );

            /// <summary>
            /// Yields one element per matching ReportDefinitionCode row, so a report with several
            /// codes referencing the definition appears several times; the report is the parent,
            /// and the first three constructor arguments are fixed values.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsedQuery =
                (db, fileDefinitionId) =>

                        db.ReportDefinitionCode
                        .Join(
                            db.ReportDefinition,
                            rdc => rdc.ReportDefinitionId,
                            rd => rd.ReportDefinitionId,
                            (rdc, rd) => new { rdc, rd }
                            )
                        .Where(t => t.rdc.FileDefinitionId == fileDefinitionId)
                        .Select(t =>
                            new UsingEntityWithParent(
                                -1,
                                "",
                                EntityType.None,
                                t.rd.ReportDefinitionId,
                                t.rd.ReportDefinitionName,
                                EntityType.ReportDefinition));

            /// <summary>
            /// SingleOrDefault yields null when no row has the id and throws if more than one does.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, FileDefinition>> GetByKey =
                (db, fileDefinitionId) => db.FileDefinition.SingleOrDefault(alias => alias.FileDefinitionId == fileDefinitionId);
        }
    }
}
