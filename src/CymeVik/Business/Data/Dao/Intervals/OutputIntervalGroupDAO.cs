/*
 * Reads and writes OutputIntervalGroup rows and their two child lists, OutputInterval and
 * OutputIntervalGroupInterval, through a LINQ to SQL IntervalDataContext. Save queues the group
 * and its children for insert or update, submits them, then deletes any children removed from the
 * group. Delete first gathers the group and all its children into one list, then deletes them.
 * Reads use contexts that do not track objects; Get and GetList run a second query to set HasData
 * on rows that datasets or filters refer to. When a SqlContext is passed, writes use its
 * connection and transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Web;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.DataSets;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Intervals
{
	/// <summary>
	/// Data Access Object class for <see cref="Business.Intervals.OutputIntervalGroup"/> entity.
	/// </summary>
	public static class OutputIntervalGroupDAO
	{
		#region Delete Methods

		/// <summary>
		/// Deletes the <see cref="Business.Intervals.OutputIntervalGroup"/> entity by the specified primary key.
		/// <para>Simple version - does not process child objects.</para>
		/// </summary>
		/// <param name="outputIntervalGroupId">The output interval group id.</param>
		/// <param name="context">The SQL context.</param>
		public static void Delete (int outputIntervalGroupId, SqlContext context = null)
		{
			// DeleteCustom as shown returns false, so the default path below always runs.
			if (DeleteCustom(outputIntervalGroupId, context))
					return;

			// GetByKey ignores int.MaxValue, because GetLoadOptions disregards childDepth and
			// always loads both child lists. It opens its own context, so this read is not part of
			// the caller's transaction.
			var outputIntervalGroup = GetByKey(outputIntervalGroupId, int.MaxValue);
            // When no row has this key, nothing is deleted and no error is raised.
            if (outputIntervalGroup == null)
	            return;
        
			// The list is built children first and the group last, so the child rows are gone
			// before the parent row is deleted.
			var deletedEntities = new List<PersistenceBase>();
			DeleteOutputIntervalGroup (outputIntervalGroup, deletedEntities);

			using (var sqlContext = new SqlContext (context, true))
			{
				try
				{
					using (var dataContext = GetDataContextForUpdate (sqlContext))
					{
						// DeleteEntityList submits after each entity, so this makes one database
						// round trip per collected row.
						DeleteEntityList (dataContext, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException (ex);
				}
			}
		}

		/// <summary>
		/// Deletes the entity via lazy loading.
		/// <para>Use the same version that accepts an entity for efficiency, if you already have one.</para>
		/// </summary>
		/// <param name="entity">The entity to delete.</param>
		public static void Delete (OutputIntervalGroup entity, SqlContext context = null)
		{
			// Unlike the key overload, this one skips DeleteCustom and the reload. Only children
			// already in the entity's in-memory lists are deleted, and a null entity throws when
			// DeleteOutputIntervalGroup reads its lists.
			var deletedEntities = new List<PersistenceBase>();
			DeleteOutputIntervalGroup (entity, deletedEntities);
                           
			using (var sqlContext = new SqlContext (context, true))
			{
				try
				{
					using (var dataContext = GetDataContextForUpdate (sqlContext))
						DeleteEntityList (dataContext, deletedEntities);
				}
				catch (Exception ex)
				{
					sqlContext.HandleException (ex);
				}
			}
		}

		#region Internal Delete Methods

		internal static void DeleteOutputIntervalGroupList (IEnumerable<OutputIntervalGroup> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var outputintervalgroup in list) 
			{
				DeleteOutputIntervalGroup (outputintervalgroup, deletedEntities);
			}
		}

		/// <summary>
		/// Both the live lists and the Deleted lists are swept, so children removed from the group
		/// but not yet saved are deleted too. For example, one pending deleted interval, two
		/// intervals and one group interval give the order: deleted interval, two intervals, group
		/// interval, group. That is five deletes.
		/// </summary>
		internal static void DeleteOutputIntervalGroup (OutputIntervalGroup entity, List<PersistenceBase> deletedEntities)
		{
			DeleteOutputIntervalList (entity.DeletedOutputIntervalList, deletedEntities);
			DeleteOutputIntervalList (entity.OutputIntervalList, deletedEntities);
			DeleteOutputIntervalGroupIntervalList (entity.DeletedOutputIntervalGroupIntervalList, deletedEntities);
			DeleteOutputIntervalGroupIntervalList (entity.OutputIntervalGroupIntervalList, deletedEntities);
			deletedEntities.Add (entity);
		}

		internal static void DeleteOutputIntervalList (IEnumerable<OutputInterval> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var outputinterval in list) 
			{
				DeleteOutputInterval (outputinterval, deletedEntities);
			}
		}

		/// <summary>
		/// An OutputInterval has no children here, so deleting it just adds it to the list.
		/// </summary>
		internal static void DeleteOutputInterval (OutputInterval entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add (entity);
		}

		internal static void DeleteOutputIntervalGroupIntervalList (IEnumerable<OutputIntervalGroupInterval> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var outputintervalgroupinterval in list) 
			{
				DeleteOutputIntervalGroupInterval (outputintervalgroupinterval, deletedEntities);
			}
		}

		internal static void DeleteOutputIntervalGroupInterval (OutputIntervalGroupInterval entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add (entity);
		}
		#endregion

		#endregion

		#region Save Methods

		/// <summary>
		/// Save the <see cref="Business.Intervals.OutputIntervalGroup"/> to the database. 
		/// </summary>
		/// <param name="entity">The OutputIntervalGroup entity to save.</param>
		/// <param name="context">The SQL context.</param>
		public static void Save (OutputIntervalGroup entity, SqlContext context = null)
		{
			// SaveCustom as shown returns false, so the generic save always runs.
			if (SaveCustom (entity, context))
					return;

			var deletedEntities = new List<PersistenceBase>();

			using (var sqlContext = new SqlContext (context, true))
			{
				try
				{
					using (var dataContext = GetDataContextForUpdate (sqlContext))
					{
						// This only queues work on dataContext: inserts, attaches and collected
						// deletes. The database is not touched yet.
						SaveOutputIntervalGroup (dataContext, entity, deletedEntities);
						// Inserts and updates are written before any delete runs. Removed children
						// are deleted only after their parent's new state is stored.
						dataContext.SubmitChanges ();
						DeleteEntityList (dataContext, deletedEntities);
					}

					// Reset runs after the data context is disposed, and only if no exception
					// reached the catch below.
					entity.Reset();
				}
				catch (Exception ex)
				{
					sqlContext.HandleException (ex);
				}
			}
		}

		#region Internal Save Methods
		public static void SaveOutputIntervalGroupList (IntervalDataContext context, EntitySet<OutputIntervalGroup> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var OutputIntervalGroup in list) 
			{
				SaveOutputIntervalGroup (context, OutputIntervalGroup, deletedEntities);
			}
		}

		internal static void SaveOutputIntervalGroup (IntervalDataContext context, OutputIntervalGroup entity, List<PersistenceBase> deletedEntities)
		{
			// IsInsert picks the path. New entities are queued for INSERT. Others are attached,
			// and with IsModified true LINQ to SQL issues an UPDATE on submit, while false leaves
			// them unchanged.
			if (entity.IsInsert()) 
			{
				context.OutputIntervalGroup.InsertOnSubmit (entity);
			}
			else
			{
				context.OutputIntervalGroup.Attach (entity, entity.IsModified);
			}
			
			// Children are queued after the parent, so an inserted group and its inserted children
			// go in the same SubmitChanges.
			SaveOutputIntervalList (context, entity.OutputIntervalList, deletedEntities);
			// Removed intervals are not attached here. They only go into deletedEntities, which
			// Save deletes after the submit.
			foreach (var outputinterval in entity.DeletedOutputIntervalList) 
			{
				DeleteOutputInterval (outputinterval, deletedEntities);
			}
			
			SaveOutputIntervalGroupIntervalList (context, entity.OutputIntervalGroupIntervalList, deletedEntities);
			foreach (var outputintervalgroupinterval in entity.DeletedOutputIntervalGroupIntervalList) 
			{
				DeleteOutputIntervalGroupInterval (outputintervalgroupinterval, deletedEntities);
			}
		}

		public static void SaveOutputIntervalList (IntervalDataContext context, EntitySet<OutputInterval> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var OutputInterval in list) 
			{
				SaveOutputInterval (context, OutputInterval, deletedEntities);
			}
		}

		/// <summary>
		/// Same insert-or-attach rule as the group, applied to one interval.
		/// </summary>
		internal static void SaveOutputInterval (IntervalDataContext context, OutputInterval entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert()) 
			{
				context.OutputInterval.InsertOnSubmit (entity);
			}
			else
			{
				context.OutputInterval.Attach (entity, entity.IsModified);
			}
		}
		public static void SaveOutputIntervalGroupIntervalList (IntervalDataContext context, EntitySet<OutputIntervalGroupInterval> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var OutputIntervalGroupInterval in list) 
			{
				SaveOutputIntervalGroupInterval (context, OutputIntervalGroupInterval, deletedEntities);
			}
		}

		/// <summary>
		/// Same insert-or-attach rule, applied to one group interval.
		/// </summary>
		internal static void SaveOutputIntervalGroupInterval (IntervalDataContext context, OutputIntervalGroupInterval entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert()) 
			{
				context.OutputIntervalGroupInterval.InsertOnSubmit (entity);
			}
			else
			{
				context.OutputIntervalGroupInterval.Attach (entity, entity.IsModified);
			}
		}

		/// <summary>
		/// Each entity is attached as unmodified to the table for its runtime type, marked for
		/// delete and submitted at once. The rows are deleted in list order, so callers must put
		/// children before parents. An empty list does nothing.
		/// </summary>
		internal static void DeleteEntityList (IntervalDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in deletedEntities)
			{
			    context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable (entity.GetEntityType ()).DeleteOnSubmit (entity);
			    context.SubmitChanges();
			}
		}
		
		#endregion

		#endregion

		#region Select Methods

		#region GetByKey Methods

		/// <summary>
		/// Returns a <see cref="Business.Intervals.OutputIntervalGroup"/> entity based on the primary key of outputIntervalGroupId.
		/// </summary>
		/// <param name="outputIntervalGroupId">The output interval group id.</param>
		/// <returns>Single <see cref="Business.Intervals.OutputIntervalGroup"/> entity.</returns>
		public static OutputIntervalGroup GetByKey (int outputIntervalGroupId, int childDepth)
		{
			// Runs on a select context that does not track objects. SingleOrDefault returns null
			// when no row matches and throws when more than one does.
			using (var dataContext = GetDataContextForSelect())
			{
				// The GetByKey name and childDepth are passed along, but GetLoadOptions ignores
				// both.
				dataContext.LoadOptions = GetLoadOptions ("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute (dataContext, LinqQuery.GetByKey, outputIntervalGroupId);
			}
		}

		/// <summary>
		/// childDepth is capped at 1, so 5 becomes 1. At 0 or below no LoadWith is added, and that
		/// empty option set is cached under its own depth key.
		/// </summary>
		static DataLoadOptions GetDefaultLoadOptions (int childDepth)
		{
		    if (childDepth > 1)
		        childDepth = 1;
            
			// The cache is keyed by DAO name and depth, so each depth builds its options only
			// once.
			DataLoadOptions options = LoadOptionsCache.Get ("OutputIntervalGroupDAO", childDepth);
			if (options != null)
				return options;

			options = new DataLoadOptions();

			if (childDepth >= 1)
			{
			    options.LoadWith<OutputIntervalGroup> (level1 => level1.OutputIntervalList);
				options.LoadWith<OutputIntervalGroup> (level1 => level1.OutputIntervalGroupIntervalList);
			}
		    
            // The options returned by the cache are used instead of the local instance.
            options = LoadOptionsCache.Add ("OutputIntervalGroupDAO", childDepth, options);
			return options;
		}

		#endregion

        #region Data Context Methods

		/// <summary>
		/// Deferred loading is off, so child lists are never lazily fetched through this context.
		/// Only what is already in memory gets saved or deleted.
		/// </summary>
		static IntervalDataContext GetDataContextForUpdate()
		{
			var dataContext = new IntervalDataContext
            {
                DeferredLoadingEnabled = false,
            };
			
			return dataContext;
		}
	    
	    /// <summary>
	    /// Reuses the caller's connection and transaction, so these writes commit or roll back with
	    /// the caller's work.
	    /// </summary>
	    static IntervalDataContext GetDataContextForUpdate (SqlContext sqlContext)
	    {
		    if (sqlContext == null)
			    return GetDataContextForUpdate();
			    
		    var dataContext = new IntervalDataContext (sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false,
		    };
			
		    return dataContext;
	    }

		/// <summary>
		/// With object tracking off, LINQ to SQL also turns off deferred loading. Child lists are
		/// filled only when LoadOptions request them.
		/// </summary>
		static IntervalDataContext GetDataContextForSelect()
		{
            var dataContext = new IntervalDataContext
            {
                ObjectTrackingEnabled = false,
            };
			
			return dataContext;
		}

	    /// <summary>
	    /// The SqlContext overload reads inside the caller's transaction with the same no-tracking
	    /// rule.
	    /// </summary>
	    static IntervalDataContext GetDataContextForSelect (SqlContext sqlContext)
	    {
		    if (sqlContext == null)
			    return GetDataContextForSelect();
			    
            var dataContext = new IntervalDataContext (sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false,
            };
			
		    return dataContext;
	    }

		#endregion
        static partial class LinqQuery
        {
            /// <summary>
            /// This compiled lookup is used by both GetByKey and Get.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func <IntervalDataContext, int, OutputIntervalGroup>> GetByKey = (db, outputIntervalGroupId) => 
                db.OutputIntervalGroup.SingleOrDefault (alias => alias.OutputIntervalGroupId == outputIntervalGroupId);
        }

		#endregion

        #region CopyInternal Methods

        /// <summary>
        /// The id is not checked. If no group has it, GetByKey returns null and the next line
        /// throws.
        /// </summary>
        public static int Copy(int outputIntervalGroupId)
        {
            OutputIntervalGroup outputIntervalGroup = OutputIntervalGroupDAO.GetByKey(outputIntervalGroupId, 0);

            // The new name comes from EntityUtils.GetCopiedName, which is given the metadata's
            // maximum IntervalGroupName length.
            outputIntervalGroup.IntervalGroupName = EntityUtils.GetCopiedName (OutputIntervalGroup.ClassMetadata.Instance.IntervalGroupName.Length.Value, outputIntervalGroup.IntervalGroupName);
            outputIntervalGroup.GlobalId = Guid.NewGuid();
            
            // Only the intervals get fresh GlobalIds. The group intervals keep the GlobalIds they
            // were loaded with.
            foreach( var output in outputIntervalGroup.OutputIntervalList)
            {
                output.GlobalId = Guid.NewGuid();
            }
            
            // The entity is marked new before Save, and Save chooses insert or attach per entity
            // through IsInsert.
            outputIntervalGroup.MarkAsNew();

            // No SqlContext is passed, so the copy is saved in its own context, not inside any
            // caller transaction.
            OutputIntervalGroupDAO.Save(outputIntervalGroup);

            // The id is read back from the saved entity after Save.
            return outputIntervalGroup.OutputIntervalGroupId;
        }

        #endregion

		private static partial class LinqQuery
		{
			/// <summary>
			/// Selects every group in the project, without child lists.
			/// </summary>
			internal static readonly System.Linq.Expressions.Expression<Func <IntervalDataContext, int, System.Linq.IQueryable<OutputIntervalGroup>>> GetListQuery = (db, projectId) => 
				db.OutputIntervalGroup.Where (alias => alias.ProjectId == projectId);
            /// <summary>
            /// Returns the ids of the project's groups that any DataSet or Filter refers to. The
            /// cast to int? lets these ids be compared with the nullable OutputIntervalGroupId
            /// columns.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func <IntervalDataContext, int, System.Linq.IQueryable<int>>> GetGroupHasDataQuery = (db, projectId) => 
                  db.OutputIntervalGroup.Where(g => g.ProjectId == projectId && (db.DataSet.Any(d => d.OutputIntervalGroupId == (int?)g.OutputIntervalGroupId) || db.Filter.Any(f => f.OutputIntervalGroupId == (int?)g.OutputIntervalGroupId))).Select(g => g.OutputIntervalGroupId);
			/// <summary>
			/// Returns the ids of the group's intervals that any DataSetInterval,
			/// DataSetInputVariable or FilterVariable row refers to.
			/// </summary>
			internal static readonly System.Linq.Expressions.Expression<Func <IntervalDataContext, int, System.Linq.IQueryable<int>>> GetOutputIntervalHasDataQuery = (db, outputIntervalGroupId) => 
                  db.OutputInterval.Where(i => i.OutputIntervalGroupId == outputIntervalGroupId && (db.DataSetInterval.Any(d => d.OutputIntervalId == (int?)i.OutputIntervalId) || db.DataSetInputVariable.Any(d => d.OutputIntervalId == (int?)i.OutputIntervalId) || db.FilterVariable.Any(f => f.OutputIntervalId == (int?)i.OutputIntervalId))).Select(i => i.OutputIntervalId);
        }

		#region GetList Methods


		/// <summary>
		/// Returns a <see cref="Business.Intervals.OutputIntervalGroup"/> entity based on the primary key of outputIntervalGroupId.
		/// </summary>
		/// <param name="outputIntervalGroupId">The output interval group id.</param>
		/// <returns>Single <see cref="Business.Intervals.OutputIntervalGroup"/> entity.</returns>
		public static OutputIntervalGroup Get (int outputIntervalGroupId)
		{
			using (var dataContext = GetDataContextForSelect())
			{
				// Both child lists are loaded eagerly, because deferred loading is unavailable on
				// this no-tracking context.
				dataContext.LoadOptions = GetLoadOptions ("", 0);
				var outputIntervalGroup = CompiledQueryExecutor.Execute (dataContext, LinqQuery.GetByKey, outputIntervalGroupId);
				// A second query on the same context fetches only the interval ids that have data,
				// without loading the referencing rows themselves.
				var outputIntervalIdsWithData = CompiledQueryExecutor.Execute (dataContext, LinqQuery.GetOutputIntervalHasDataQuery, outputIntervalGroupId).ToList();
				// A missing group gives null here, and this loop then throws.
				foreach (var outputInterval in outputIntervalGroup.OutputIntervalList)
				{
					// List.Contains scans linearly, so the cost grows with the number of intervals
					// times the number of ids with data. Intervals not in the list keep whatever
					// HasData value they were loaded with.
					if (outputIntervalIdsWithData.Contains(outputInterval.OutputIntervalId))
						outputInterval.HasData = true;
				}
					 
				
				return outputIntervalGroup;
			}
		}

		/// <summary>
		/// Returns a list of <see cref="Business.Intervals.OutputIntervalGroup"/> entities based on the given search criteria.
		/// </summary>
		public static List<OutputIntervalGroup> GetList (int projectId)
		{
			// No LoadOptions are set, so the returned groups come without their child lists.
			using (var dataContext = GetDataContextForSelect())
			{
				var outputIntervalGroups = CompiledQueryExecutor.Execute (dataContext, LinqQuery.GetListQuery, projectId).ToList();
                // This query has the same projectId filter as GetListQuery. Every id it returns
                // belongs to a group in outputIntervalGroups.
                var withData = CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetGroupHasDataQuery, projectId).ToList();
                foreach (var outputIntervalGroup in outputIntervalGroups)
                {
                    if (withData.Contains(outputIntervalGroup.OutputIntervalGroupId))
                        outputIntervalGroup.HasData = true;
                }
				return outputIntervalGroups;
			}
		}
		#endregion

		#region Custom LinqQuery
		private static partial class LinqQuery
		{
            /// <summary>
            /// FirstOrDefault makes the query return null when the id does not exist.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<IntervalDataContext, int, string>> GetNameQuery = (db, outputIntervalGroupId) => 
			(from g in db.OutputIntervalGroup
			    where g.OutputIntervalGroupId == outputIntervalGroupId
			    select g.IntervalGroupName).FirstOrDefault();
		}
		#endregion

		/// <summary>
		/// Reads only the name column, without building the entity.
		/// </summary>
		public static string GetName (int outputIntervalGroupId)
		{
			using (var dataContext = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute (dataContext, LinqQuery.GetNameQuery, outputIntervalGroupId);
			}
		}

		#region Custom DAO methods

		/// <summary>
		/// Called from save before attempting to create or update OutputIntervalGroup.
		/// </summary>	
		private static bool SaveCustom (OutputIntervalGroup entity, SqlContext context)
		{
			// Returning false tells Save to go on with the generic save.
			return false;
		}


		/// <summary>
		/// Called from Delete before attempting to delete OutputIntervalGroup.
		/// </summary>
		private static bool DeleteCustom(int outputIntervalGroupId, SqlContext context)
		{
			// Returning false tells Delete to go on with the generic delete.
			return false;
		}

		/// <summary>
		/// Both parameters are ignored. One cache entry, keyed with depth 0, serves every caller,
		/// and it always loads both child lists one level deep.
		/// </summary>
		static DataLoadOptions GetLoadOptions (string sourceMethod, int childDepth)
		{
			var options = LoadOptionsCache.Get("OutputIntervalGroupDAO.CustomQuery", 0);
			if (options != null)
				return options;
			options = new DataLoadOptions();
			options.LoadWith<OutputIntervalGroup> (oi => oi.OutputIntervalList);
			options.LoadWith<OutputIntervalGroup> (oi => oi.OutputIntervalGroupIntervalList);
			// The cache's returned instance is what gets used, as in GetDefaultLoadOptions.
			options = LoadOptionsCache.Add("OutputIntervalGroupDAO.CustomQuery", 0, options);
			return options;
		}
		#endregion
	}
}
