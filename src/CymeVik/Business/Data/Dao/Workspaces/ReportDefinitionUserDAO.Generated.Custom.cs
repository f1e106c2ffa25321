/*
 * Deletes, saves and loads ReportDefinitionUser rows keyed by report definition id and user id,
 * using LINQ to SQL WorkspaceDataContext instances. Reads run on contexts with object tracking
 * off, so the entities they return are detached. Deletes and saves open a SqlContext around any
 * caller-supplied one and build an update context on its connection and transaction. A delete
 * first collects entities into a list, then DeleteEntityList attaches each one to the update
 * context and removes it. Save registers the entity for insert or update, submits, then runs the
 * delete list.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Users;
using CymeVik.Business.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces {
	/// <summary>
	/// Provides data access methods for <see cref="ReportDefinitionUser"/> persistence.<br></br>
	/// </summary>
	public static class ReportDefinitionUserDAO {
		#region Delete/Save

        public static void Delete(int reportDefinitionId, int userId, SqlContext context = null)
        {
            // DeleteCustom returns false here, so the lookup and delete below always run; a true
            // result would skip them.
            if (DeleteCustom(reportDefinitionId, userId, context))
            {
                return;
            }

            // Loads through a select context on any caller-supplied connection and transaction, so
            // rows written earlier in that transaction are visible here.
            ReportDefinitionUser entity;
            using (var lookupContext = GetDataContextForSelect(context))
            {
                // GetDefaultLoadOptions clamps int.MaxValue to depth 0, and the cached options are
                // empty, so no related rows are eagerly loaded.
                lookupContext.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
                entity = CompiledQueryExecutor.Execute(lookupContext, LinqQuery.GetByKey, reportDefinitionId, userId);
            }
            // A missing row is not an error: the call returns without opening a write context.
            if (entity == null)
            {
                return;
            }
			
			var deletedEntities = new List<PersistenceBase>();
			DeleteReportDefinitionUser(entity, deletedEntities);

            // The entity came from a non-tracking context, so DeleteEntityList attaches it afresh
            // to the update context before removing it; any failure goes to
            // sqlContext.HandleException.
            using (var sqlContext = new SqlContext(context, true, null))
            {
                try
                {
                    using (var selectContext = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(selectContext, deletedEntities);
                    }
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Deletes the passed entity without reloading it. DeleteEntityList attaches it as
        /// unchanged, so it must hold the key of an existing row.
        /// </summary>
        public static void Delete(ReportDefinitionUser entity, SqlContext context = null)
        {
			var deletedEntities = new List<PersistenceBase>();
			DeleteReportDefinitionUser(entity, deletedEntities);

            using (var sqlContext = new SqlContext(context, true, null))
            {
                try
                {
                    using (var selectContext = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(selectContext, deletedEntities);
                    }
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }
        
        internal static void DeleteReportDefinitionUserList(IEnumerable<ReportDefinitionUser> list, List<PersistenceBase> deletedEntities)
        {
			foreach (var entity in list)
			{
				DeleteReportDefinitionUser(entity, deletedEntities);
			}
        }
        
        /// <summary>
        /// Only records the entity and adds no child rows to the list. Nothing is written until
        /// DeleteEntityList runs on a context.
        /// </summary>
        internal static void DeleteReportDefinitionUser(ReportDefinitionUser entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }
        
        public static void Save(ReportDefinitionUser entity, SqlContext context = null)
        {
            if (SaveCustom(entity, context))
            {
                return;
            }

			var deletedEntities = new List<PersistenceBase>();

            using (var sqlContext = new SqlContext(context, true, null))
            {
                //NOTE: Change isolation level to none for just simple inserts/deletes or adds where childs are not being inserted/updated.
                //NOTE: Change isolation level to readuncommitted for simple updates without childs (if a stored proc does any inserts/updates/deletes then disable this).
                try
                {
                    using (var selectContext = GetDataContextForUpdate(sqlContext))
				    {
						SaveReportDefinitionUser(selectContext, entity, deletedEntities);
						// The insert or update is submitted before the delete list runs, so those
						// deletes see the saved row in the same transaction.
						selectContext.SubmitChanges();

						DeleteEntityList(selectContext, deletedEntities);
				    }

					// Reset runs only when both submits finished without throwing.
					entity.Reset();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        public static void SaveReportDefinitionUserList(WorkspaceDataContext context, EntitySet<ReportDefinitionUser> list, List<PersistenceBase> deletedEntities)
        {
			foreach (var entity in list)
			{
				SaveReportDefinitionUser(context, entity, deletedEntities);
			}
        }
        
        internal static void SaveReportDefinitionUser(WorkspaceDataContext context, ReportDefinitionUser entity, List<PersistenceBase> deletedEntities)
        {
			if (entity.IsInsert())
			{
			    // IsInsert decides between a queued insert and attaching an existing, detached
			    // entity.
			    context.ReportDefinitionUser.InsertOnSubmit(entity);
            }
            else
            {
			    // With IsModified true, SubmitChanges updates the row; with false, the entity is
			    // tracked as unchanged and nothing is written for it.
			    context.ReportDefinitionUser.Attach(entity, entity.IsModified);
			}
        }
        
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
    	    {
                // DeleteOnSubmit needs the entity tracked by this context, so it is first attached
                // as unchanged; attaching an entity this context already tracks throws.
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                // Submitting inside the loop sends each delete on its own, in list order. A
                // failure stops the loop, and the earlier deletes have already been sent.
                context.SubmitChanges();
            }
        }
		#endregion
		#region Custom

	    private static bool DeleteCustom(int reportDefinitionId, int userId, SqlContext context)
	    {
	        return false;
	    }

	    private static bool SaveCustom(ReportDefinitionUser entity, SqlContext context)
	    {
	        return false;
	    }
		#endregion

		#region GetByKey

        public static ReportDefinitionUser GetByKey(int reportDefinitionId, int userId, int childDepth)
        {
            using (var context = GetDataContextForSelect())
            {
				// LoadOptions must be set before the first query on a context, so it is assigned
				// before Execute.
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, reportDefinitionId, userId);
            }
        }						
		#endregion
		#region Data Contexts

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any positive depth becomes 0 (5 or int.MaxValue both give 0), while 0 and negative
            // values are kept, so a negative depth gets its own cache slot.
            if (childDepth > 0)
            {
                childDepth = 0;
            }

			var loadOptions = LoadOptionsCache.Get("ReportDefinitionUserDAO", childDepth);
			if (loadOptions != null)
			{
				return loadOptions;
			}
			// A new, empty DataLoadOptions is registered, and the instance returned by Add is the
			// one handed out.
			loadOptions = new DataLoadOptions();
            loadOptions = LoadOptionsCache.Add("ReportDefinitionUserDAO", childDepth, loadOptions);
            return loadOptions;
        }
        
        
        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            // Update contexts turn deferred loading off, so associations are not fetched when they
            // are accessed.
            return new WorkspaceDataContext() { DeferredLoadingEnabled = false };
        }

        private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            return new WorkspaceDataContext(sqlContext.Connection) {Transaction = sqlContext.Transaction, DeferredLoadingEnabled = false };
        }

        private static WorkspaceDataContext GetDataContextForSelect()
        {
            // With object tracking off the context is read-only and its entities are detached,
            // which is why deletes re-attach them.
            return new WorkspaceDataContext() { ObjectTrackingEnabled = false };
        }

        private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            return new WorkspaceDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };
        }
		#endregion
		#region GetDefaultLoadOptions's

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
            return GetDefaultLoadOptions(childDepth);
        }
		#endregion		
		#region Compiled Queries
		private static class LinqQuery
		{
		    internal static readonly Expression<Func<WorkspaceDataContext, int, int, ReportDefinitionUser>> GetByKey = 
		        (db, reportDefinitionId, userId) => db.ReportDefinitionUser.SingleOrDefault(alias => alias.ReportDefinitionId == reportDefinitionId && alias.UserId == userId);
		}
		#endregion
	}
}
