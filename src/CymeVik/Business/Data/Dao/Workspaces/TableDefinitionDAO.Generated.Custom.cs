/*
 * Deletes, saves, loads and lists TableDefinition rows through LINQ to SQL WorkspaceDataContext
 * instances; its list and where-used queries join data view, data set, project and report tables.
 * Save passes its work to SaveCustom, which rejects a caller-supplied SqlContext. SaveCustom then
 * checks the table code for uniqueness within its workspace inside a serializable transaction and
 * submits the insert or update. Deletes collect entities into a list, and DeleteEntityList
 * attaches and removes them one submit at a time. Select contexts have object tracking off, so
 * loaded entities are detached; update contexts reuse the SqlContext's connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Common.Core.Workspaces;

namespace CymeVik.Business.Data.Dao.Workspaces {
	/// <summary>
	/// Provides data access methods for <see cref="TableDefinition"/> persistence.<br></br>
	/// </summary>
	public static class TableDefinitionDAO {
		#region Delete/Save

        public static void Delete(int tableDefinitionId, SqlContext context = null)
        {
            // DeleteCustom returns false here, so the lookup and delete below always run.
            if (DeleteCustom(tableDefinitionId, context))
            {
                return;
            }
            // The lookup runs on GetByKey's own new context, not on the connection or transaction
            // of context. The depth int.MaxValue is clamped to 0.
            var entity = GetByKey(tableDefinitionId, int.MaxValue);
            // An id with no row returns without writing anything.
            if (entity == null)
            {
                return;
            }
			
			var deletedEntities = new List<PersistenceBase>();
			DeleteTableDefinition(entity, deletedEntities);

            using (var sqlContext = new SqlContext(context, true, null))
            {
                try
                {
                    // DeleteEntityList attaches the detached entity to this update context and
                    // submits its delete; failures go to sqlContext.HandleException.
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
        /// Deletes the passed entity without reloading it, so its key must name an existing row.
        /// </summary>
        public static void Delete(TableDefinition entity, SqlContext context = null)
        {
			var deletedEntities = new List<PersistenceBase>();
			DeleteTableDefinition(entity, deletedEntities);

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
        
        internal static void DeleteTableDefinitionList(IEnumerable<TableDefinition> list, List<PersistenceBase> deletedEntities)
        {
			foreach (var entity in list)
			{
				DeleteTableDefinition(entity, deletedEntities);
			}
        }
        
        /// <summary>
        /// Only queues the entity in the list. No child rows are collected and nothing is written
        /// here.
        /// </summary>
        internal static void DeleteTableDefinition(TableDefinition entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }
        
        public static void Save(TableDefinition entity, SqlContext context = null)
        {
            // SaveCustom performs the save itself and returns true to mark it done.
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
						SaveTableDefinition(selectContext, entity, deletedEntities);
						selectContext.SubmitChanges();

						DeleteEntityList(selectContext, deletedEntities);
				    }

					entity.Reset();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Registers each entity in the set on the caller's context without submitting; the caller
        /// must call SubmitChanges.
        /// </summary>
        public static void SaveTableDefinitionList(WorkspaceDataContext context, EntitySet<TableDefinition> list, List<PersistenceBase> deletedEntities)
        {
			foreach (var entity in list)
			{
				SaveTableDefinition(context, entity, deletedEntities);
			}
        }
        
        internal static void SaveTableDefinition(WorkspaceDataContext context, TableDefinition entity, List<PersistenceBase> deletedEntities)
        {
			if (entity.IsInsert())
			{
			    // New definitions are queued for insert; other definitions are attached as
			    // modified or unchanged according to IsModified.
			    context.TableDefinition.InsertOnSubmit(entity);
            }
            else
            {
			    context.TableDefinition.Attach(entity, entity.IsModified);
			}
        }
        
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
    	    {
                // Each entity is attached as unchanged so that DeleteOnSubmit can remove it, and
                // each delete is submitted on its own, in list order.
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }
		#endregion
		#region Custom

        /// <summary>
        /// Returns the workspace's tables sorted by name, each with a has-data flag filled in by
        /// EntityUtils.AddHasData.
        /// </summary>
        public static List<TableDefinitionForDisplay> GetListWithHasData(int workspaceId)
        {
			List<TableDefinitionForDisplay> list;
			List<HasDataMappingElement> hasDataList = null;
            using (var context = GetDataContextForSelect())
            {
                // ToList reads the rows before the context is disposed; the query is not evaluated
                // until then.
                list = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
                // With no tables, the has-data query is skipped and hasDataList is passed on as
                // null.
                if (list.Count > 0)
                {
                    // GetHasData yields one element per table of the workspace, set to true when
                    // any report code of the same workspace names that table id.
                    hasDataList = CompiledQueryExecutor.Execute(context, LinqQuery.GetHasData, workspaceId).ToList();
                }
            }
			
			// Cast throws during enumeration unless each TableDefinitionForDisplay can be cast to
			// IReferenceableEntity.
			EntityUtils.AddHasData(list.Cast<IReferenceableEntity>().ToList(), hasDataList);
			return list;
        }

		/// <summary>
		/// Same list as GetListWithHasData but without the flag, read on the caller's connection
		/// and transaction when sqlContext is given.
		/// </summary>
		internal static List<TableDefinitionForDisplay> GetListWithoutHasData(SqlContext sqlContext, int workspaceId)
		{
		    using (var context = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
            }
		}

	    internal static List<UsingEntityWithParent> GetWhereUsed(int tableDefinitionId)
	    {
	        // Reads inside a ReadUncommitted transaction, so report codes not yet committed by
	        // other transactions can appear. ToList runs inside both usings, so the rows are read
	        // before the transaction ends.
	        using (var sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted)) {
			    using (var context = GetDataContextForSelect(sqlContext))
			    {
	                // Each code that names the table gives one report, so a report can appear more
	                // than once, and codes with a null table id never match. The using-entity
	                // fields are filled with -1, an empty name and UnKnown, and the report is the
	                // parent.
	                return CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsed, tableDefinitionId).ToList();
	            }
	        }
        }

	    private static bool DeleteCustom(int tableDefinitionId, SqlContext context)
	    {
	        return false;
	    }
	    
	    private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

	    private static bool SaveCustom(TableDefinition definition, SqlContext context)
        {
            // A caller context is rejected, so this save always opens its own SqlContext.
            if (context != null)
            {
                throw new Exception("This method expects the 'context' parameter to be null");
            }

            var deletedEntities = new List<PersistenceBase>(0);
            // Serializable isolation keeps the rows read by the code check locked against change
            // until this transaction ends, so the check and the write hold together.
            using (var sqlContext = new SqlContext(context, true, IsolationLevel.Serializable))
            {
                try
                {
                    using (var selectContext = GetDataContextForUpdate(sqlContext))
                    {
                        // Only new or modified definitions are checked against other codes of the
                        // same workspace and entity type, with the definition's own id passed
                        // along with its code.
                        if (definition.IsInsert() || definition.IsModified)
                        {
                            WorkspaceDAO.ThrowExceptionIfCodeExists(selectContext, definition.WorkspaceId, WorkspaceEntityType.Table, definition.Code, definition.TableDefinitionId);
                        }

                        SaveTableDefinition(selectContext, definition, deletedEntities);
                        selectContext.SubmitChanges();
                    }
                    // Reset runs only after the submit succeeded.
                    definition.Reset();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
            // True tells Save that the work is done, so it does not run its own insert or update.
            return true;
        }

	    /// <summary>
	    /// Queues the definition on the caller's context without the code check and without a
	    /// submit; the caller must submit.
	    /// </summary>
	    internal static void SaveForCopy(WorkspaceDataContext context,
            TableDefinition definition)
	    {
		    SaveTableDefinition(context, definition, new List<PersistenceBase>(0));
	    }
		#endregion

		#region GetByKey

        /// <summary>
        /// A childDepth above 0 is clamped to 0, so no associations are eagerly loaded.
        /// </summary>
        public static TableDefinition GetByKey(int tableDefinitionId, int childDepth)
        {
            using (var context = GetDataContextForSelect())
            {
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, tableDefinitionId);
            }
        }

		/// <summary>
		/// Reads on the caller's connection and transaction when one is given, so rows written
		/// earlier in that transaction are visible.
		/// </summary>
		internal static TableDefinition GetByKey(SqlContext sqlContext, int tableDefinitionId)
		{
			using (var context = GetDataContextForSelect(sqlContext))
			{
				context.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, tableDefinitionId);			
			}
		}
		#endregion
		#region Data Contexts

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Positive depths collapse to 0 (int.MaxValue gives 0); a negative depth keeps its own
            // cache key.
            if (childDepth > 0)
            {
                childDepth = 0;
            }

			var loadOptions = LoadOptionsCache.Get("TableDefinitionDAO", childDepth);
			if (loadOptions != null)
			{
				return loadOptions;
			}
			loadOptions = new DataLoadOptions();
			// The options instance returned by Add is the one handed out.
			loadOptions = LoadOptionsCache.Add("TableDefinitionDAO", childDepth, loadOptions);
            return loadOptions;
        }
        
        
        private static WorkspaceDataContext GetDataContextForUpdate()
        {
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
            // Non-tracking select contexts return detached entities and cannot submit changes.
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
		#region Compiled Queries
		/// <summary>
		/// Holds query expressions that are passed, with a context and parameters, to
		/// CompiledQueryExecutor.Execute.
		/// </summary>
		private static class LinqQuery
		{
		    /// <summary>
		    /// SingleOrDefault returns null for an id with no row.
		    /// </summary>
		    internal static readonly Expression<Func<WorkspaceDataContext, int, TableDefinition>> GetByKey = 
		        (db, tableDefinitionId) => db.TableDefinition.SingleOrDefault(alias => alias.TableDefinitionId == tableDefinitionId);
		    /// <summary>
		    /// The inner joins drop any table whose data view, data set or project row is missing.
		    /// </summary>
		    internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<TableDefinitionForDisplay>>> GetListByWorkspaceId = 
		        (db, workspaceId) => from alias in db.TableDefinition
                        where alias.WorkspaceId == workspaceId
                        join dataView in db.DataViewDefinition on alias.DataViewDefinitionId equals dataView.DataViewDefinitionId
                        join dataSet in db.DataSet on dataView.DataSetId equals dataSet.DataSetId
                        join project in db.Project on dataSet.ProjectId equals project.ProjectId
                        orderby alias.TableDefinitionName
                        select new TableDefinitionForDisplay(alias.TableDefinitionId, alias.TableDefinitionName, alias.Description, alias.Code,
                            dataSet.DataSetName, dataView.DataViewDefinitionName, project.ProjectName);
		    /// <summary>
		    /// A table has data when a report code of the workspace names it.
		    /// </summary>
		    internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData = 
		        (db, workspaceId) => from tableDefinition in db.TableDefinition
                        where tableDefinition.WorkspaceId == workspaceId
                        select new HasDataMappingElement(tableDefinition.TableDefinitionId,
                            db.ReportDefinitionCode.Any(rdc => rdc.WorkspaceId == workspaceId && rdc.TableDefinitionId == tableDefinition.TableDefinitionId));
		    /// <summary>
		    /// The reports whose codes name the table, one row per referencing code.
		    /// </summary>
		    internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsed = 
		            (db, tableDefinitionId) => db.ReportDefinitionCode
		                    .Where(rdc => rdc.TableDefinitionId == (int?)tableDefinitionId)
		                    .Join(db.ReportDefinition, rdc => rdc.ReportDefinitionId, rd => rd.ReportDefinitionId, (rdc, rd) => rd)
		                    .Select(rd => new UsingEntityWithParent(-1, "", CymeVik.Common.Core.Enums.EntityType.UnKnown, rd.ReportDefinitionId, rd.ReportDefinitionName, CymeVik.Common.Core.Enums.EntityType.Report));
		}
		#endregion
	}
}
