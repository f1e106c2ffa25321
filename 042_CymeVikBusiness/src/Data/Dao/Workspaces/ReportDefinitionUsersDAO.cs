/*
 * Reads, inserts, updates and deletes rows of ReportDefinitionUsers, which are keyed by a report
 * definition id and a user id, through LINQ to SQL data contexts. Each public write opens the
 * shared connection from SqlConnectionFactory and starts one transaction. It then builds a context
 * bound to that connection and transaction, submits the changes, and commits or rolls back.
 * Deletions are not sent at once: they are queued in a deletedEntities list and sent later by
 * DeleteEntityList, after any inserts and updates have been submitted. Reads use a separate
 * context with object tracking off, so the entities they return are detached.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Data.Dao.Workspaces
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Linq;
    using System.Data.SqlClient;
    using System.Linq;
	using System.Linq.Expressions;

    using CymeVik.Business.Core;
    using CymeVik.Business.Data.Core;
    using CymeVik.Business.Data.DataContexts;
    using CymeVik.Business.Workspaces;
    using CymeVik.Data.Core;

    using CymeVik.Common.Core.Enums;	

    public static class ReportDefinitionUsersDAO
    {
        #region Delete Methods

            /// <summary>
            /// Looks the row up by its composite key first; when no row matches, it returns before
            /// any connection is opened.
            /// </summary>
            public static void Delete(int reportDefinitionId, int userId)
            {
                // DeleteCustom always returns false here, so the generic delete path below always
                // runs.
                if (DeleteCustom(reportDefinitionId, userId))
                {
                    return;
                }

                CymeVik.Business.Workspaces.ReportDefinitionUsers obj = null;
                // Int32.MaxValue is clamped to a depth of 1 by GetDefaultLoadOptions. The entity
                // comes from a non-tracking select context, so it is detached until
                // DeleteEntityList attaches it.
                obj = GetByKey(reportDefinitionId, userId, Int32.MaxValue);
                if (obj == null)
                {
                    return;
                }

                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
                DeleteReportDefinitionUsers(obj, deletedEntities);

                SqlConnection connection = SqlConnectionFactory.Instance.Connection;
                connection.Open();
                SqlTransaction transaction = connection.BeginTransaction();
                try
                {
                    // Binding the context to the already-open connection and transaction puts
                    // every SubmitChanges call inside this one transaction.
                    using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                    {
                        DeleteEntityList(context, deletedEntities);
                    }

                    transaction.Commit();
                }
                catch (Exception e)
                {
                    // Rollback runs before conflict handling, and the bare throw then rethrows the
                    // original exception with its stack intact.
                    transaction.Rollback();
                    if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException) e);
                    throw;
                }
                finally
                {
                    // Runs on success and on failure alike, so the shared connection is closed
                    // even when the commit or rollback throws.
                    connection.Close();
                }
            }
            /// <summary>
            /// Uses the caller's entity as given and does no lookup, so the row must already exist
            /// for the delete to affect anything.
            /// </summary>
            public static void Delete(CymeVik.Business.Workspaces.ReportDefinitionUsers obj)
            {
                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
                DeleteReportDefinitionUsers(obj, deletedEntities);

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
                catch (Exception e)
                {
                    transaction.Rollback();
                    if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException) e);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }
            /// <summary>
            /// Only queues the entities in deletedEntities. Nothing reaches the database until the
            /// caller passes that list to DeleteEntityList.
            /// </summary>
            public static void DeleteReportDefinitionUsersList(WorkspaceDataContext context, EntitySet<CymeVik.Business.Workspaces.ReportDefinitionUsers> list, List<PersistenceBase> deletedEntities)
            {
                foreach(CymeVik.Business.Workspaces.ReportDefinitionUsers obj in list)
                {
                    DeleteReportDefinitionUsers(obj, deletedEntities);
                }
            }

            /// <summary>
            /// Queues just this entity; no related rows are added to the list.
            /// </summary>
            internal static void DeleteReportDefinitionUsers(CymeVik.Business.Workspaces.ReportDefinitionUsers obj, List<PersistenceBase> deletedEntities)
            {
                deletedEntities.Add(obj);
            }
        #endregion
        #region Save Methods

            public static void Save(CymeVik.Business.Workspaces.ReportDefinitionUsers obj)
            {
                if (SaveCustom(obj))
                {
                    return;
                }
                // Stays empty on this path, because SaveReportDefinitionUsers never adds to it.
                // DeleteEntityList therefore does nothing here.
                List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

                SqlConnection connection = SqlConnectionFactory.Instance.Connection;
                connection.Open();
                SqlTransaction transaction = connection.BeginTransaction();

                try
                {
                    using (WorkspaceDataContext context = GetDataContextForUpdate(connection, transaction))
                    {
						SaveReportDefinitionUsers(context, obj, deletedEntities);
                        // Inserts and updates are submitted before any queued deletions, all
                        // within the same transaction.
                        context.SubmitChanges();
                        DeleteEntityList(context, deletedEntities);
                    }

                    transaction.Commit();
                    // Reset is reached only after Commit succeeds, so a failed save leaves the
                    // object's state as it was.
                    obj.Reset();
                }
                catch (Exception e)
                {
                    transaction.Rollback();
                    if (e is ChangeConflictException) SqlUtil.HandleSqlException((ChangeConflictException) e);
                    throw;
                }
                finally
                {
                    connection.Close();
                }
            }

            public static void SaveReportDefinitionUsersList(WorkspaceDataContext context, EntitySet<CymeVik.Business.Workspaces.ReportDefinitionUsers> list, List<PersistenceBase> deletedEntities)
            {
                foreach(CymeVik.Business.Workspaces.ReportDefinitionUsers obj in list)
                {
                    SaveReportDefinitionUsers(context, obj, deletedEntities);
                }
            }
            /// <summary>
            /// New objects are queued for INSERT. Existing ones are attached with asModified set to
            /// IsModified: true makes SubmitChanges issue an UPDATE, while false attaches them
            /// unchanged so no SQL is sent for them.
            /// </summary>
            internal static void SaveReportDefinitionUsers(WorkspaceDataContext context, CymeVik.Business.Workspaces.ReportDefinitionUsers obj, List<PersistenceBase> deletedEntities)
            {
                if (obj.IsInsert())
                {
                    context.ReportDefinitionUsers.InsertOnSubmit(obj);
                }
                else
                {
                    context.ReportDefinitionUsers.Attach(obj, obj.IsModified);
                }
            }
        #endregion

        /// <summary>
        /// Attaching each detached entity as unmodified lets DeleteOnSubmit accept it.
        /// SubmitChanges runs once per entity, so the DELETEs execute in list order. The context
        /// needs object tracking on, which the update contexts have and the select contexts turn
        /// off.
        /// </summary>
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        #region GetByKey

            /// <summary>
            /// Returns null when no row matches. The load options come from GetLoadOptions, so
            /// childDepth only selects a cached options object.
            /// </summary>
            public static CymeVik.Business.Workspaces.ReportDefinitionUsers GetByKey(Int32 reportDefinitionId, Int32 userId, Int32 childDepth)
            {
                using (WorkspaceDataContext context = GetDataContextForSelect())
                {
                    context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                    return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, reportDefinitionId, userId);
                }
            }

            /// <summary>
            /// The query is an expression tree and is handed to CompiledQueryExecutor rather than
            /// run directly. SingleOrDefault yields null when nothing matches and throws when more
            /// than one row matches.
            /// </summary>
            private static class LinqQuery
            {
				internal static readonly Expression<Func<WorkspaceDataContext, Int32, Int32, CymeVik.Business.Workspaces.ReportDefinitionUsers>> GetByKey
					= (db, reportDefinitionId, userId) => (from alias in db.ReportDefinitionUsers
				                 where (alias.ReportDefinitionId == reportDefinitionId && alias.UserId == userId)
				                 select alias).SingleOrDefault();
            }

        #endregion

        /// <summary>
        /// Any depth of 1 or more collapses to 1, so Int32.MaxValue and 5 share a cache entry,
        /// while 0 and negative depths keep their own. The options built here contain no LoadWith
        /// rules.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth >= 1)
            {
                childDepth = 1;
            }
            DataLoadOptions loadOptions = LoadOptionsCache.Get("ReportDefinitionUsersDAO", childDepth);
            if (loadOptions != null)
            {
                return loadOptions;
            }

            loadOptions = new DataLoadOptions();

            // The value returned by the cache is what gets returned, not necessarily the local
            // instance just created.
            loadOptions = LoadOptionsCache.Add("ReportDefinitionUsersDAO", childDepth, loadOptions);
            return loadOptions;
        }

        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            return new WorkspaceDataContext()
            {
                DeferredLoadingEnabled = false
            };
        }

        private static WorkspaceDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return new WorkspaceDataContext(connection)
            {
                Transaction = transaction,
                DeferredLoadingEnabled = false
            };
        }

        /// <summary>
        /// With tracking off, the context returns detached entities and cannot submit changes.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect()
        {
            return new WorkspaceDataContext()
            {
                ObjectTrackingEnabled = false
            };
        }

        /// <summary>
        /// When transaction is null it is left unset, so the query runs outside any transaction.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            WorkspaceDataContext context = new WorkspaceDataContext(connection);
            if (transaction != null)
                context.Transaction = transaction;
            context.ObjectTrackingEnabled = false;
            return context;
        }

		private static bool DeleteCustom(int reportDefinitionId, int userId)
		{
			return false;
		}

		/// <summary>
		/// Returns the default options for every caller, whatever sourceMethod holds.
		/// </summary>
		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{

			return GetDefaultLoadOptions(childDepth);
		}

		private static bool SaveCustom(CymeVik.Business.Workspaces.ReportDefinitionUsers obj)
		{
			return false;
		}

    }

}
#pragma warning restore 1591
