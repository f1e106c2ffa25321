/*
 * Stores, deletes and reads WorkspaceProject link rows through a LINQ to SQL WorkspaceDataContext.
 * The public Save and Delete methods open a SqlConnection from SqlConnectionFactory and begin a
 * transaction. They bind a data context to that connection and transaction, queue the work and
 * submit it, then commit, or roll back on any exception; the connection is closed in every case.
 * Deletes happen in two steps: entities are first collected into a deletedEntities list, and
 * DeleteEntityList later attaches and removes each one. The list helpers and SaveForCopy work
 * inside a context the caller supplies, so the caller controls submitting and the transaction.
 * Reads use contexts with tracking turned off and expression queries held in the nested LinqQuery
 * class.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Common;
using CymeVik.Data.Core;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Projects;
using CymeVik.Business.DataSets;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class WorkspaceProjectDAO
    {
        #region Delete

        /// <summary>
        /// Runs the DeleteCustom hook first and stops if it returns true. Otherwise it loads the
        /// row by its composite key and deletes it in its own transaction.
        /// </summary>
        public static void Delete(int workspaceId, int projectId)
        {
            if (DeleteCustom(workspaceId, projectId))
                return;

            // Int32.MaxValue is clamped to 1 by GetDefaultLoadOptions, so the load options come
            // from cache key ("WorkspaceProjectDAO", 1).
            WorkspaceProject workspaceProject = GetByKey(workspaceId, projectId, Int32.MaxValue);

            // A missing row is a silent no-op, and no connection is opened.
            if (workspaceProject == null)
                return;

            System.Data.SqlClient.SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            // BeginTransaction needs the connection already open, which is why Open comes first.
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
                DeleteWorkspaceProject(workspaceProject, deletedEntities);

                // The context shares this connection and transaction, so its deletes commit or
                // roll back together.
                using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // Rollback comes before the conflict handling, and the bare throw then rethrows
                // the original exception with its stack intact.
                transaction.Rollback();
                if (ex is ChangeConflictException)
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);

                throw;
            }
            finally
            {
                // Runs on both success and failure, so the factory connection is never left open
                // by this method.
                connection.Close();
            }
        }
        
        /// <summary>
        /// Unlike the key overload, this skips DeleteCustom and the existence check and queues the
        /// given instance directly.
        /// </summary>
        public static void Delete(WorkspaceProject obj) //not the normal delete signature
        {
            System.Data.SqlClient.SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
                DeleteWorkspaceProject(obj, deletedEntities);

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
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);

                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Only queues each item in deletedEntities; nothing reaches the database until the caller
        /// passes the list to DeleteEntityList.
        /// </summary>
        public static void DeleteWorkspaceProjectList(WorkspaceDataContext context, EntitySet<WorkspaceProject> list, List<PersistenceBase> deletedEntities)
        {
            foreach (WorkspaceProject wp in list)
            {
                DeleteWorkspaceProject(wp, deletedEntities);
            }
        }

        /// <summary>
        /// Does no database work: the entity is just recorded for a later DeleteEntityList call.
        /// </summary>
        internal static void DeleteWorkspaceProject(WorkspaceProject obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }

        #endregion Delete

        #region Save
        /// <summary>
        /// Stops early if SaveCustom returns true; otherwise inserts or updates obj in a single
        /// transaction.
        /// </summary>
        public static void Save(WorkspaceProject obj)
        {
            if (SaveCustom(obj))
                return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>(); 
            System.Data.SqlClient.SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();
            try
            {
                using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                {
                    // SaveWorkspaceProject as shown adds nothing to deletedEntities, so the
                    // DeleteEntityList call below loops zero times here.
                    SaveWorkspaceProject(context, obj, deletedEntities);
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
                // Reset is reached only after a successful commit; on any exception it is skipped.
                obj.Reset();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                if (ex is ChangeConflictException)
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);

                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Queues an insert or attach for each item on the caller's context; the caller must call
        /// SubmitChanges.
        /// </summary>
        public static void SaveWorkspaceProjectList(WorkspaceDataContext context, EntitySet<WorkspaceProject> list, List<PersistenceBase> deletedEntities)
        {
            foreach (WorkspaceProject wp in list)
            {
                SaveWorkspaceProject(context, wp, deletedEntities);
            }
        }

        /// <summary>
        /// IsInsert picks InsertOnSubmit. Otherwise Attach is called with asModified taken from
        /// IsModified: true queues an UPDATE of the attached entity, and false attaches it
        /// unchanged so no UPDATE is issued.
        /// </summary>
        internal static void SaveWorkspaceProject(WorkspaceDataContext context, WorkspaceProject obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.WorkspaceProject.InsertOnSubmit(obj);
            }
            else
            {
                context.WorkspaceProject.Attach(obj, obj.IsModified);
            }


        }

        /// <summary>
        /// Each entity is attached as unmodified and then marked for deletion, with its table
        /// chosen by GetEntityType, so one list can mix entity types. SubmitChanges runs once per
        /// entity, so a failure partway throws after earlier deletes were sent; the callers'
        /// rollback undoes them.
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

        #endregion Save

        #region Select


        /// <summary>
        /// Returns null when no row matches. SingleOrDefault throws if more than one row has the
        /// key pair.
        /// </summary>
        public static WorkspaceProject GetByKey(int workspaceId, int projectId, int childDepth)
        {
			using (WorkspaceDataContext context = GetDataContextForSelect())
			{
				// LoadOptions must be assigned before the query runs, because LINQ to SQL rejects
				// changes to it once the context has executed a query.
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                WorkspaceProject obj = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, workspaceId, projectId);
				return obj;
			}
        }
            
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any depth of 1 or more collapses to 1, for example 5 becomes 1. Zero and negative
            // values pass through unchanged and get their own cache entries.
            if (childDepth >= 1)
                childDepth = 1;
			
            DataLoadOptions options = CymeVik.Business.Data.Core.LoadOptionsCache.Get("WorkspaceProjectDAO", childDepth);
            if (options != null)
                return options;

            options = new DataLoadOptions();

            // Uses the instance that Add returns rather than the local one just built.
            options = CymeVik.Business.Data.Core.LoadOptionsCache.Add("WorkspaceProjectDAO", childDepth, options);
            
            return options;
        }

        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            WorkspaceDataContext context = new WorkspaceDataContext();
            // Turning off deferred loading stops navigation properties from lazily querying
            // through this update context.
            context.DeferredLoadingEnabled = false;

            return context;
        }

        private static WorkspaceDataContext GetDataContextForUpdate(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
        {
            WorkspaceDataContext context = new WorkspaceDataContext(connection);
            context.Transaction = transaction;
            context.DeferredLoadingEnabled = false;
            
            return context;
        }

        /// <summary>
        /// With tracking off the context is read-only: it cannot SubmitChanges, and deferred
        /// loading is also disabled.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect()
        {
            WorkspaceDataContext context = new WorkspaceDataContext();

            context.ObjectTrackingEnabled = false;

            return context;

        }

        private static WorkspaceDataContext GetDataContextForSelect(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction)
        {
            WorkspaceDataContext context = new WorkspaceDataContext(connection);
            // A null transaction is allowed and leaves the context's Transaction unset.
            if (transaction != null)
                context.Transaction = transaction;

            context.ObjectTrackingEnabled = false;

            return context;

        }

        /// <summary>
        /// The inner join with Project drops link rows that have no matching Project. ToList runs
        /// inside the using block, so the query executes before the context is disposed.
        /// </summary>
        public static List<WorkspaceProject> GetList(int workspaceId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect())
            {
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspace, workspaceId).ToList();
            }
        }

        /// <summary>
        /// Plain filter with no join, so ProjectName and HasData are not set by this query.
        /// </summary>
        internal static List<WorkspaceProject> GetListWithoutWhereUsed(System.Data.SqlClient.SqlConnection connection, System.Data.SqlClient.SqlTransaction transaction, int workspaceId)
        {
            using (WorkspaceDataContext context = GetDataContextForSelect(connection, transaction))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetListForWorkspaceNoWhereUsed, workspaceId).ToList();
            }
        }

        /// <summary>
        /// Holds the query expressions that CompiledQueryExecutor runs against a context plus the
        /// key arguments.
        /// </summary>
        private static class LinqQuery
        {
            //***GET BY KEY***
            internal static readonly System.Linq.Expressions.Expression<Func<WorkspaceDataContext, int, int, WorkspaceProject>> GetByKey =
                (WorkspaceDataContext db, int workspaceId, int projectId) =>
                    db.WorkspaceProject
                        .SingleOrDefault(alias => alias.WorkspaceId == workspaceId && alias.ProjectId == projectId);
            
            internal static readonly System.Linq.Expressions.Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceProject>>> GetListForWorkspaceNoWhereUsed  =
                (WorkspaceDataContext db, int workspaceId) => 
					from wp in db.WorkspaceProject
					where wp.WorkspaceId == workspaceId
					select wp;
			
            /// <summary>
            /// HasData is true when at least one DataSet or Task row has the same ProjectId and
            /// WorkspaceId. For example, a link with no data sets and one task gets true. The int?
            /// casts let the int WorkspaceId be compared with those rows' nullable WorkspaceId.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<WorkspaceDataContext, int, IQueryable<WorkspaceProject>>> GetListForWorkspace = 
                (WorkspaceDataContext db, int workspaceId) => 
                    from wp in db.WorkspaceProject
                    join p in db.Project on wp.ProjectId equals p.ProjectId
                    where wp.WorkspaceId == workspaceId
                    select SetExtendedProperties(wp, p.ProjectName,
									      ((from ds in db.DataSet
                                            where ds.ProjectId == wp.ProjectId && ds.WorkspaceId == (int?)wp.WorkspaceId
                                            select ds).Any() || (from t in db.Task
                                            where t.ProjectId == wp.ProjectId && t.WorkspaceId == (int?)wp.WorkspaceId
                                                select t).Any()));
        }        
        #endregion Select

        #region Copy
        /// <summary>
        /// Passes an empty, zero-capacity deletion list; the caller's context does the submit,
        /// usually within the copy's own transaction.
        /// </summary>
        internal static void SaveForCopy(WorkspaceDataContext context, WorkspaceProject workspaceProject)
        {
            SaveWorkspaceProject(context, workspaceProject, new List<PersistenceBase>(0));
        }
        #endregion Copy

        #region Custom

        /// <summary>
        /// Extension point: true makes Delete(int, int) return before any database work.
        /// </summary>
        private static bool DeleteCustom(int workspaceId, int projectId)
        {
            // Return false if normal delete code should also be run
            // Return true if normal delete code should be skipped

            return false;
        }

        /// <summary>
        /// Returns the default options whatever sourceMethod is passed.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Extension point: true makes Save return before opening a connection.
        /// </summary>
        private static bool SaveCustom(WorkspaceProject obj)
        {
            // Return false if normal save code should also be run
            // Return true if normal save code should be skipped

            return false;
        }

        /// <summary>
        /// Mutates and returns the same instance, so it can be called inside the
        /// GetListForWorkspace projection and set the extra properties on each row as it is built.
        /// </summary>
        private static WorkspaceProject SetExtendedProperties(WorkspaceProject workspaceProject, string projectName, bool hasData)
        {
            workspaceProject.ProjectName = projectName;
            workspaceProject.HasData = hasData;
            return workspaceProject;
        }
        #endregion Custom
    }
}
