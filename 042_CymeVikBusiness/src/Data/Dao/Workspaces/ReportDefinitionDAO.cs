/*
 * Loads, saves, publishes and deletes report definitions and the report definition codes that
 * belong to them, using LINQ to SQL data contexts over a SQL Server connection. Reads use
 * non-tracking contexts and precompiled queries from the nested LinqQuery class, and every result
 * is materialized before its context is disposed. Writes open a connection and transaction, attach
 * or insert the whole definition graph, call SubmitChanges, and then delete queued entities one at
 * a time in list order. Deletion never removes rows directly: the Delete helpers only collect
 * entities, children before their parent, into a shared list that DeleteEntityList later
 * processes. Eager loading of the code list is controlled by a child depth, clamped to 2 and
 * cached per depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;

using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class ReportDefinitionDAO
    {
        public class IntegerResult
        {
            public int ProjectId { get; set; }
        }

        /// <summary>
        /// Builds a definition from individual column values and calls Reset only after every
        /// property is set, the same call Save and SaveAndPublish make after a commit.
        /// </summary>
        private class ReportDefinitionShort : ReportDefinition
        {
            public ReportDefinitionShort(int reportDefinitionId, int workspaceId, string reportDefinitionName, string description,
                bool isPublic, bool isPublished, int? projectId, string projectName)
            {
                this.Description = description;
                this.IsPublic = isPublic;
                this.IsPublished = isPublished;
                this.ProjectId = projectId;
                this.ProjectName = projectName;
                this.ReportDefinitionId = reportDefinitionId;
                this.ReportDefinitionName = reportDefinitionName;
                this.WorkspaceId = workspaceId;
                this.Reset();
            }
        }

        public static List<DescriptiveEntity> GetAssociatedProjects(int workspaceId, int reportDefinitionId)
        {
            using (WorkspaceDataContext c = GetDataContextForSelect())
            {
                // ToList runs the deferred query while the context is still open; enumerating it
                // after the using block ends would fail on a disposed context.
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetAssociatedProjectsQuery, workspaceId, reportDefinitionId).ToList();
            }
        }

        /// <summary>
        /// Returns null when no row has this id, because the compiled query ends in
        /// SingleOrDefault. Depth 2 eagerly loads ReportDefinitionCodeList.
        /// </summary>
        public static ReportDefinition GetById(int reportDefinitionId)
        {
            using (var c = GetDataContextForSelect())
            {
                c.LoadOptions = ReportDefinitionDAO.GetLoadOptions("GetById", 2);
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetByIdQuery, reportDefinitionId);
            }
        }

        /// <summary>
        /// Runs on the caller's connection and transaction, so it can read rows written earlier in
        /// that uncommitted transaction. Int32.MaxValue is clamped to 2 in GetDefaultLoadOptions,
        /// so the code list is loaded.
        /// </summary>
        internal static ReportDefinition GetByKey(SqlConnection connection, SqlTransaction transaction, int reportDefinitionId)
        {
            using (var c = GetDataContextForSelect(connection, transaction))
            {
                c.LoadOptions = ReportDefinitionDAO.GetLoadOptions("GetByKey", Int32.MaxValue);
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetByKey, reportDefinitionId);
            }
        }

        /// <summary>
        /// The template string comes from GetExecutableTemplate on the data context, not from a
        /// LINQ query over tables.
        /// </summary>
        public static string GetReportExecutableTemplate(int reportDefinitionId)
        {
            using (var c = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetExecutableTemplate, reportDefinitionId);
            }
        }

        /// <summary>
        /// No load options are set, so the code lists of the returned definitions are not eagerly
        /// fetched, and the non-tracking context cannot lazily load them later.
        /// </summary>
        public static List<IPublishableEntity> GetByWorkspaceId(int workspaceId)
        {
            using (var c = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetEntityByWorkspaceId, workspaceId).ToList();
             }
        }

        internal static List<IPublishableEntity> GetByWorkspaceId(SqlConnection connection, SqlTransaction transaction, int workspaceId)
        {
            using (var c = GetDataContextForSelect(connection, transaction))
            {
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetEntityByWorkspaceId, workspaceId).ToList();
            }
        }
        
        /// <summary>
        /// Lists published definitions with a positive id in non-deleted workspaces of the project
        /// where the user has a WorkspaceUser row, ordered by workspace name and then by report
        /// name.
        /// </summary>
        public static List<WorkspaceDescriptiveEntity> GetCustomReports(int userId, int projectId)
        {
            using (WorkspaceDataContext c = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetCustomReportsQuery, userId, projectId).ToList();
            }
        }

        /// <summary>
        /// Saves the definition graph and publishes it in one transaction. On a publish error it
        /// rolls back, replaces the caller's reference with the pre-save snapshot and returns the
        /// message. On success it returns null and marks the definition published with the new row
        /// version.
        /// </summary>
        public static string SaveAndPublish(int userId, ref ReportDefinition definition)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            // The snapshot is taken before SubmitChanges writes generated keys and row versions
            // back into definition, so a failed publish can hand back the object exactly as the
            // caller passed it.
            ReportDefinition obj = definition.Clone();

            SqlConnection c = SqlConnectionFactory.Instance.Connection;
            c.Open();
            SqlTransaction t = c.BeginTransaction();
            try
            {
                Binary rowVersion;
                using (WorkspaceDataContext context = GetDataContextForUpdate(c, t))
                {
                    SaveReportDefinition(context, definition, deletedEntities);
                    context.SubmitChanges();

                    // Read after SubmitChanges so it holds the version just written; the publish
                    // procedure receives it by ref and may return an updated value.
                    rowVersion = definition.RowVersion;
                    // Queued deletions run after the main submit, each with its own SubmitChanges,
                    // still inside the same transaction.
                    DeleteEntityList(context, deletedEntities);
                    string errorMessage = String.Empty;
                    context.ReportDefinitionPublish(userId, definition.WorkspaceId, definition.ReportDefinitionId, UserRoleEnum.PUBLISH_REPORTS.IntValue, ref rowVersion, ref errorMessage);

                    // errorMessage starts as String.Empty, so any other value returned by the
                    // procedure is treated as a publish failure.
                    if (errorMessage != String.Empty)
                    {
                        // Rolling back here undoes the save and the deletions as well; Commit is
                        // skipped by the return, and the finally block still closes the
                        // connection.
                        t.Rollback();
                        definition = obj;
                        return errorMessage;
                    }
                }
                // The in-memory state is updated only after Commit succeeds, so a failed commit
                // leaves the object as SubmitChanges left it.
                t.Commit();
                definition.IsPublished = true;
                definition.RowVersion = rowVersion;
                definition.Reset();
                return null;
            }
            catch (System.Exception ex)
            {
                // Any exception undoes the whole transaction. A ChangeConflictException is first
                // passed to SqlUtil.HandleSqlException, and the original exception is rethrown if
                // that call returns.
                t.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                c.Close();
            }
        }

        /// <summary>
        /// Copies the procedure's key/value rows into a dictionary while the context is open.
        /// Adding through ICollection of the Dictionary throws ArgumentException if two rows share
        /// a key.
        /// </summary>
        public static IDictionary<int, string> SelectOutdatedCodes(int workspaceId, int reportDefinitionId)
        {
            IQueryable<KeyValuePair<int, string>> t;
            Dictionary<int, string> dict = new Dictionary<int, string>();
            using (WorkspaceDataContext c = GetDataContextForSelect())
            {
                t = CompiledQueryExecutor.Execute(c, LinqQuery.GetOutdatedCodes, workspaceId, reportDefinitionId);

                foreach (var kv in t)
                {
                    ((ICollection<KeyValuePair<int, string>>)dict).Add(kv);
                }
            }
            return dict;
        }

        #region ReportDefinition Stuff

        /// <summary>
        /// Similar to Save, but no transaction is openend and all children of the ReportDefinition is saved
        /// </summary>
        internal static void SaveForCopy(WorkspaceDataContext context, ReportDefinition definition)
        {
            // The zero-capacity list is discarded afterwards, so codes queued for deletion are
            // never deleted, and nothing is submitted here; the caller's context must call
            // SubmitChanges.
            SaveReportDefinition(context, definition, new List<PersistenceBase>(0));
        }

        private static bool DeleteCustom(int reportDefinitionId)
        {
            return false;
        }

        /// <summary>
        /// The returned options depend only on childDepth, as resolved and cached by
        /// GetDefaultLoadOptions.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return ReportDefinitionDAO.GetDefaultLoadOptions(childDepth);
        }

        private static bool SaveCustom(ReportDefinition obj)
        {
            return false;
        }

        /// <summary>
        /// Changes and returns the same instance rather than a copy.
        /// </summary>
        private static ReportDefinition AddProjectNameToEntity(ReportDefinition definition, string projectName)
        {
            definition.ProjectName = projectName;
            return definition;
        }

        /// <summary>
        /// Loads the full graph first, so its code list is available to queue. A missing id returns
        /// silently without opening a connection.
        /// </summary>
        public static void Delete(int reportDefinitionId)
        {
            if (DeleteCustom(reportDefinitionId))
                return;

            ReportDefinition obj = GetByKey(reportDefinitionId, Int32.MaxValue);
            if (obj == null)
                return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            // Codes are queued before the definition itself, so DeleteEntityList removes child
            // rows before the parent row.
            DeleteReportDefinition(obj, deletedEntities);

            SqlConnection c = SqlConnectionFactory.Instance.Connection;
            c.Open();
            SqlTransaction t = c.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(c, t))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                t.Commit();
            }
            catch (System.Exception ex)
            {
                t.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                c.Close();
            }
        }

        /// <summary>
        /// Uses the caller's object graph as it is: only the codes present in its two code lists
        /// are deleted along with it, and no existence check is made.
        /// </summary>
        public static void Delete(ReportDefinition obj)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteReportDefinition(obj, deletedEntities);

            SqlConnection c = SqlConnectionFactory.Instance.Connection;
            c.Open();
            SqlTransaction t = c.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(c, t))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                t.Commit();
            }
            catch (System.Exception ex)
            {
                t.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                c.Close();
            }
        }

        /// <summary>
        /// Only collects entities into deletedEntities; nothing reaches the database until
        /// DeleteEntityList runs.
        /// </summary>
        public static void DeleteReportDefinitionList(WorkspaceDataContext context, EntitySet<ReportDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (ReportDefinition obj in list)
            {
                DeleteReportDefinition(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Both the pending-deletion list and the current code list are queued, so codes removed in
        /// memory but never saved are deleted as well, each before the parent definition.
        /// </summary>
        internal static void DeleteReportDefinition(ReportDefinition obj, List<PersistenceBase> deletedEntities)
        {
            //Delete any children or join tables
            DeleteReportDefinitionCodeList(obj.DeletedReportDefinitionCodeList, deletedEntities);
            DeleteReportDefinitionCodeList(obj.ReportDefinitionCodeList, deletedEntities);
            
            
            deletedEntities.Add(obj);
        }

        internal static void DeleteReportDefinitionCode(ReportDefinitionCode obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }

        internal static void DeleteReportDefinitionCodeList(IEnumerable<ReportDefinitionCode> list, List<PersistenceBase> deletedEntities)
        {
            foreach (ReportDefinitionCode obj in list)
            {
                DeleteReportDefinitionCode(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Same transaction pattern as SaveAndPublish without the publish step; Reset runs only
        /// after Commit, so a failed save keeps the object's pending state for another attempt.
        /// </summary>
        public static void Save(ReportDefinition obj)
        {
            if (SaveCustom(obj))
                return;
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            SqlConnection c = SqlConnectionFactory.Instance.Connection;
            c.Open();
            SqlTransaction t = c.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(c,t))
                {
                    SaveReportDefinition(context, obj, deletedEntities);
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedEntities);
                }
                t.Commit();
                obj.Reset();
            }
            catch (System.Exception ex)
            {
                t.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                }
                throw;
            }
            finally
            {
                c.Close();
            }
        }

        public static void SaveReportDefinitionList(WorkspaceDataContext context, EntitySet<ReportDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (ReportDefinition obj in list)
            {
                SaveReportDefinition(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// New objects are queued for insert; existing ones are attached with IsModified, so an
        /// unmodified definition is attached as unchanged and produces no UPDATE. Removed codes go
        /// only into deletedEntities, not into the context, because they are deleted after
        /// SubmitChanges.
        /// </summary>
        internal static void SaveReportDefinition(WorkspaceDataContext context, ReportDefinition obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.ReportDefinition.InsertOnSubmit(obj);
            }
            else
            {
                context.ReportDefinition.Attach(obj, obj.IsModified);
            }

            // Save any associated objects
            SaveReportDefinitionCodeList(context, obj.ReportDefinitionCodeList, deletedEntities);
            
            // Delete any associated objects
            foreach (ReportDefinitionCode child in obj.DeletedReportDefinitionCodeList)
            {
                DeleteReportDefinitionCode(child, deletedEntities);
            }
        }

        /// <summary>
        /// Same insert-or-attach rule as the parent; a code never adds anything to deletedEntities.
        /// </summary>
        internal static void SaveReportDefinitionCode(WorkspaceDataContext context, ReportDefinitionCode obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.ReportDefinitionCode.InsertOnSubmit(obj);
            }
            else
            {
                context.ReportDefinitionCode.Attach(obj, obj.IsModified);
            }
            
        }

        internal static void SaveReportDefinitionCodeList(WorkspaceDataContext context, IEnumerable<ReportDefinitionCode> list, List<PersistenceBase> deletedEntities)
        {
            foreach (ReportDefinitionCode obj in list)
            {
                SaveReportDefinitionCode(context, obj, deletedEntities);
            }
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// Entities come from non-tracking or other contexts, so each is attached as unchanged
        /// before DeleteOnSubmit. Submitting per entity sends the deletes one by one in list order,
        /// so children go before parents. A failure stops the loop and throws, leaving rollback to
        /// the caller's transaction.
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
        /// childDepth 0 loads no children; any value of 1 or more eagerly loads
        /// ReportDefinitionCodeList.
        /// </summary>
        public static ReportDefinition GetByKey(int reportDefinitionId, int childDepth)
        {
            using (WorkspaceDataContext c = GetDataContextForSelect())
            {
                c.LoadOptions = ReportDefinitionDAO.GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(c, LinqQuery.GetByKey, reportDefinitionId);
            }
        }
        
        /// <summary>
        /// Example: Int32.MaxValue becomes 2 and is cached under key 2. Depths 1 and 2 build
        /// identical options but use separate cache entries. A depth of 0 or below adds no
        /// LoadWith.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth >= 2)
            {
                childDepth = 2;
            }
            DataLoadOptions loadOptions;
            // The cache returns null on a miss, which falls through to building new options.
            loadOptions = LoadOptionsCache.Get("ReportDefinitionDAO", childDepth);

            if (loadOptions != null)
                return loadOptions;

            loadOptions = new DataLoadOptions();
            if (childDepth >= 1)
            {
                loadOptions.LoadWith<ReportDefinition>(level1 => level1.ReportDefinitionCodeList);
            }
            // The instance returned by Add is what gets returned, not necessarily the local one
            // just built.
            loadOptions = LoadOptionsCache.Add("ReportDefinitionDAO", childDepth, loadOptions);

            return loadOptions;
        }

        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            return new WorkspaceDataContext() { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// Shares the caller's connection and transaction, and deferred loading is off so saving
        /// never triggers lazy queries. Callers close the connection themselves in their finally
        /// blocks.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return new WorkspaceDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// With object tracking off, results are read-only for this context: it cannot submit
        /// changes, which is why writes attach the objects to a separate update context.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect()
        {
            return new WorkspaceDataContext() { ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// The transaction is assigned only when one is given, so a null transaction reads outside
        /// any transaction on the shared connection.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            WorkspaceDataContext c = new WorkspaceDataContext(connection);
            if (transaction != null)
                c.Transaction = transaction;
            c.ObjectTrackingEnabled = false;
            return c;
        }

        /// <summary>
        /// Contains all LINQ queries used by ReportDefinitionDAO
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// SingleOrDefault yields null for no match and throws if more than one row shares the
            /// id.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, ReportDefinition>> GetByIdQuery =
                CompiledQueryExecutor.Compile((WorkspaceDataContext context, int reportDefinitionId) =>
                                              context.ReportDefinition.Where(
                                                  o => o.ReportDefinitionId == reportDefinitionId).SingleOrDefault());

            /// <summary>
            /// Delegates to GetExecutableTemplate on the data context for one report definition id.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, string>> GetExecutableTemplate =
            CompiledQueryExecutor.Compile((WorkspaceDataContext context, int reportDefinitionId) =>
                                            context.GetExecutableTemplate(reportDefinitionId));

            /// <summary>
            /// The reportDefinition.ReportDefinitionId &gt; 0 filter excludes zero and negative ids
            /// even when they are published.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<WorkspaceDescriptiveEntity>>> GetCustomReportsQuery =
            CompiledQueryExecutor.Compile((WorkspaceDataContext context, int userId, int projectId) =>
                                               (
                        from o in context.Workspace
                        join p in context.WorkspaceUser on o.WorkspaceId equals p.WorkspaceId
                        join reportDefinition in context.ReportDefinition on o.WorkspaceId equals reportDefinition.WorkspaceId
                        where
                            o.ProjectId == projectId && p.UserId == userId &&
                            o.IsDeleted == false && reportDefinition.IsPublished && reportDefinition.ReportDefinitionId > 0
                        orderby o.WorkspaceName, reportDefinition.ReportDefinitionName
                        select new WorkspaceDescriptiveEntity
                        {
                            // The descriptive entity's own id and name carry the report
                            // definition's id and name, while the workspace fields name its
                            // container.
                            WorkspaceId = o.WorkspaceId,
                            WorkspaceName = o.WorkspaceName,
                            WorkspaceDescriptiveEntityId = reportDefinition.ReportDefinitionId,
                            WorkspaceDescriptiveEntityName = reportDefinition.ReportDefinitionName

                        }));

            /// <summary>
            /// The cast to IPublishableEntity happens in the projection, so callers receive
            /// definitions typed only by that interface.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<IPublishableEntity>>> GetEntityByWorkspaceId =
            CompiledQueryExecutor.Compile((WorkspaceDataContext context, int workspaceId) =>
                                               context.ReportDefinition
                                                .Where(o => o.WorkspaceId == workspaceId)
                                                .Select(o => (IPublishableEntity)o));

            /// <summary>
            /// Wraps SelectOutdatedCodes on the data context; SelectOutdatedCodes in this class
            /// turns its pairs into a dictionary.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<KeyValuePair<int, string>>>> GetOutdatedCodes =
            CompiledQueryExecutor.Compile((WorkspaceDataContext context, int workspaceId, int reportDefinitionId) =>
                                               context.SelectOutdatedCodes(workspaceId, reportDefinitionId));

            /// <summary>
            /// Projects are matched through ReportDefinitionProject rows that have both the
            /// workspace id and the report definition id, and are sorted by project name.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<DescriptiveEntity>>> GetAssociatedProjectsQuery =
            CompiledQueryExecutor.Compile((WorkspaceDataContext context, int workspaceId, int reportDefinitionId) =>
                                               (from p in context.Project
                                                join rdp in context.ReportDefinitionProject on p.ProjectId equals rdp.ProjectId
                                                where rdp.WorkspaceId == workspaceId && rdp.ReportDefinitionId == reportDefinitionId
                                                orderby p.ProjectName
                                                select new DescriptiveEntity
                                                {
                                                    DescriptiveEntityId = p.ProjectId,
                                                    DescriptiveEntityName = p.ProjectName
                                                }));

            /// <summary>
            /// Same filter as GetByIdQuery; GetByKey callers pair it with different load options.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, ReportDefinition>> GetByKey =
            CompiledQueryExecutor.Compile((WorkspaceDataContext context, int reportDefinitionId) =>
                                               context.ReportDefinition.Where(o => o.ReportDefinitionId == reportDefinitionId).SingleOrDefault());

        }

        #endregion
    }
}
