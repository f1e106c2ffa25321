/*
 * Loads, copies, saves and cascade-deletes output interval groups together with their
 * OutputInterval and OutputIntervalGroupInterval children through LINQ to SQL data contexts. Reads
 * run the compiled expressions in the nested LinqQuery class on non-tracking contexts, and Get and
 * GetList then set HasData from a second query that returns ids. Save registers the group and its
 * children for insert or update on one context and submits them together. It then deletes the
 * entities gathered from the Deleted lists and resets the entity's state. Delete flattens the
 * whole tree into a list with children first and removes it entity by entity, on the connection
 * and transaction of a SqlContext that can wrap a caller's context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data.Common;
using System.Linq.Expressions;

using CymeVik.Business.Core;
using CymeVik.Business.Data;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;

using CymeVik.Business.Intervals;
using CymeVik.Business.DataSets;

using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;



namespace CymeVik.Business.Data.Dao.Intervals
{
    /// <summary>
    /// Data Access Object for class: OutputIntervalGroup.
    /// </summary>
    public static class OutputIntervalGroupDAO
    {
        /// <summary>
        /// Generated Copy method.
        /// Copies source to a new instance with a new primary key.
        /// Returns the new primary key.
        /// </summary>
        /// <param name="outputIntervalGroupId"></param>
        public static int Copy(int outputIntervalGroupId)
        {
            // GetLoadOptions ignores the depth and always eager-loads both child lists, so
            // OutputIntervalList is populated here even with depth 0.
            OutputIntervalGroup copy = GetByKey(outputIntervalGroupId, 0);

            // The name comes from EntityUtils.GetCopiedName, which is given the declared length of
            // the IntervalGroupName column along with the current name.
            copy.IntervalGroupName = EntityUtils.GetCopiedName(OutputIntervalGroup.ClassMetadata.Instance.IntervalGroupName.Length.Value, copy.IntervalGroupName);
            // A fresh GlobalId keeps the copy from sharing one with its source.
            copy.GlobalId = Guid.NewGuid();

            // Only the interval children get new GlobalIds here; the group-interval children go to
            // Save with the values they were loaded with.
            foreach (var group in copy.OutputIntervalList)
            {
                group.GlobalId = Guid.NewGuid();
            }

            // force creation of a new record
            copy.MarkAsNew();

            // Save sees the entity as new and queues it with InsertOnSubmit, so the id read on the
            // next line is the one present on this object after that submit.
            Save(copy);

            return copy.OutputIntervalGroupId;
        }

        #region Core Methods
        /// <summary>
        /// Generated Get method
        ///
        /// </summary>
        /// <param name="outputIntervalGroupId"></param>
        public static OutputIntervalGroup Get(int outputIntervalGroupId)
        {
            OutputIntervalGroup outputIntervalGroup;
            List<int> hasDataList;

            // A select context has object tracking off, so the entities it returns are detached
            // and must be attached to an update context before they can be saved.
            using (IntervalDataContext context = GetDataContextForSelect())
            {
                // LoadOptions must be set before the context runs its first query; the empty
                // source name and zero depth make no difference to the options returned.
                context.LoadOptions = GetLoadOptions("", 0);
                outputIntervalGroup = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, outputIntervalGroupId);
                // Ids of this group's intervals that any DataSetInterval, DataSetInputVariable or
                // FilterVariable row refers to, collected while the context is still open.
                hasDataList = CompiledQueryExecutor.Execute(context, LinqQuery.GetOutputIntervalHasDataQuery, outputIntervalGroupId).ToList();
            }

            // set HasData
            foreach (OutputInterval outputInterval in outputIntervalGroup.OutputIntervalList)
            {
                // With intervals 5, 6 and 7 and a hasDataList of [6], only interval 6 is set true;
                // the others keep the value they had and are never set false here.
                if (hasDataList.Contains(outputInterval.OutputIntervalId))
                {
                    outputInterval.HasData = true;
                }
            }
            
            return outputIntervalGroup;
        }
        
        /// <summary>
        /// Generated GetList method
        ///
        /// </summary>

        public static List<OutputIntervalGroup> GetList(int projectId)
        {
            List<OutputIntervalGroup> outputIntervalGroupList;
            List<int> hasDataList;

            // No load options are set, so this read fetches the group rows of the project without
            // requesting their child lists.
            using (IntervalDataContext context = GetDataContextForSelect())
            {
                outputIntervalGroupList = CompiledQueryExecutor.Execute(context, LinqQuery.GetListQuery, projectId).ToList();
                // Ids of the project's groups that at least one DataSet or Filter row refers to.
                hasDataList = CompiledQueryExecutor.Execute(context, LinqQuery.GetGroupHasDataQuery, projectId).ToList();
            }

            // set HasData
            foreach (OutputIntervalGroup outputIntervalGroup in outputIntervalGroupList)
            {
                // Contains is a linear search over the id list, so this pass costs groups times
                // flagged ids; groups absent from the list are left as they are.
                if (hasDataList.Contains(outputIntervalGroup.OutputIntervalGroupId))
                {
                    outputIntervalGroup.HasData = true;
                }
            }
            
            return outputIntervalGroupList;
        }
        
        /// <summary>
        /// Generated GetName method
        ///
        /// </summary>
        /// <param name="outputIntervalGroupId"></param>
        public static string GetName(int outputIntervalGroupId)
        {
            string outputIntervalGroupName = null;

            using (IntervalDataContext context = GetDataContextForSelect())
            {
                // Returns null when no group has this id, because the query ends in
                // FirstOrDefault.
                outputIntervalGroupName = CompiledQueryExecutor.Execute(context, LinqQuery.GetNameQuery, outputIntervalGroupId);
            }

            return outputIntervalGroupName;
        }
        /// <summary>
        /// Extended Delete method.
        /// </summary>
        /// <param name="outputIntervalGroupId"></param>
        private static bool DeleteCustom(int outputIntervalGroupId, SqlContext context)
        {
            // Always returns false, so Delete never takes its early return.
            return false;
        }
        
        /// <summary>
        /// Generated LoadOptions method.
        ///
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            DataLoadOptions loadOptions;
            // Both parameters are ignored: the cache key is fixed with depth 0, so every caller
            // shares one options object that eager-loads the interval and group-interval lists.
            loadOptions = LoadOptionsCache.Get("OutputIntervalGroupDAO.CustomQuery", 0);
            if (loadOptions != null)
            {
                return loadOptions;
            }
            loadOptions = new DataLoadOptions();
            loadOptions.LoadWith<OutputIntervalGroup>(oi => oi.OutputIntervalList);
            loadOptions.LoadWith<OutputIntervalGroup>(oi => oi.OutputIntervalGroupIntervalList);
            // The value returned by the cache is used in place of the local instance, so callers
            // receive whatever object the cache holds for this key.
            loadOptions = LoadOptionsCache.Add("OutputIntervalGroupDAO.CustomQuery", 0, loadOptions);

            return loadOptions;
        }
        /// <summary>
        /// Extended Save method.
        /// </summary>
        /// <param name="entity"></param>
        private static bool SaveCustom(OutputIntervalGroup entity, SqlContext context)
        {
            // Always returns false, so Save always runs the generated cascade below.
            return false;
        }
        #endregion


        #region Cascade Delete

        /// <summary>
        /// Generated Delete method. First deletes 
        /// any child objects that may have a reference to the parent
        /// object, before deleting the container for the (cascade) delete.
        /// </summary>
        /// <param name="outputIntervalGroupId"></param>
        /// <param name="context"></param>
        public static void Delete(int outputIntervalGroupId, SqlContext context = null)
        {
            if (DeleteCustom(outputIntervalGroupId, context) == true)
            {
                return;
            }

            // Int32.MaxValue is passed as the depth, but the load options are the same fixed set,
            // so the group comes back with its two child lists.
            OutputIntervalGroup entity = GetByKey(outputIntervalGroupId, Int32.MaxValue);
            
            // No row for this id means there is nothing to delete, and the call ends quietly.
            if (entity == null)
            {
                return;
            }

            // Receives the group and every child to remove, in the order in which they must be
            // deleted.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();


            // recurse and delete entities
            DeleteOutputIntervalGroup(entity, deletedEntities);

            // The new SqlContext wraps the caller's context, if any, and the update context below
            // is built on its connection and transaction.
            using (var thisContext = new SqlContext(context, autoJoin: true))
            {
                try
                {
                    // delete entities
                    using (IntervalDataContext db = GetDataContextForUpdate(thisContext))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }
                }
                catch (Exception exception)
                {
                    // Failures are handed to the SqlContext instead of propagating directly from
                    // here.
                    thisContext.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Generated Delete method. First deletes 
        /// any child objects that may have a reference to the parent
        /// object, before deleting the container for the (cascade) delete.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="context"></param>
        public static void Delete(OutputIntervalGroup entity, SqlContext context = null)
        {
            // Unlike the id overload, this skips DeleteCustom and the database lookup and uses
            // only the child lists already in memory, so children that were never loaded are not
            // collected.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();


            // recurse and delete entities
            DeleteOutputIntervalGroup(entity, deletedEntities);
                    
            using (var thisContext = new SqlContext(context, autoJoin: true))
            {
                try
                {
                    // delete entities
                    using (IntervalDataContext db = GetDataContextForUpdate(thisContext))
                    {
                        DeleteEntityList(db, deletedEntities);
                    }
                }
                catch (Exception exception)
                {
                    thisContext.HandleException(exception);
                }
            }
        }
        
        /// <summary>
        /// Generated DeleteOutputIntervalGroupList method.
        ///
        /// </summary>
        internal static void DeleteOutputIntervalGroupList(IEnumerable<OutputIntervalGroup> list, List<PersistenceBase> deletedEntities)
        {
            foreach (OutputIntervalGroup entity in list)
            {
                DeleteOutputIntervalGroup(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Generated DeleteOutputIntervalGroup method.
        ///
        /// </summary>
        internal static void DeleteOutputIntervalGroup(OutputIntervalGroup entity, List<PersistenceBase> deletedEntities)
        {
            // Children are appended before the group itself, so DeleteEntityList, which submits in
            // list order, removes rows that point at the group before the group row. With removed
            // interval X, intervals A and B and group-interval C, the list becomes [X, A, B, C,
            // group].
            DeleteOutputIntervalList(entity.DeletedOutputIntervalList, deletedEntities);
            DeleteOutputIntervalList(entity.OutputIntervalList, deletedEntities);
            DeleteOutputIntervalGroupIntervalList(entity.DeletedOutputIntervalGroupIntervalList, deletedEntities);
            DeleteOutputIntervalGroupIntervalList(entity.OutputIntervalGroupIntervalList, deletedEntities);

            deletedEntities.Add(entity);
        }
        /// <summary>
        /// Generated DeleteOutputIntervalList method.
        ///
        /// </summary>
        internal static void DeleteOutputIntervalList(IEnumerable<OutputInterval> list, List<PersistenceBase> deletedEntities)
        {
            foreach (OutputInterval entity in list)
            {
                DeleteOutputInterval(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Generated DeleteOutputInterval method.
        ///
        /// </summary>
        internal static void DeleteOutputInterval(OutputInterval entity, List<PersistenceBase> deletedEntities)
        {

            // Intervals have no children of their own here, so each one adds just itself.
            deletedEntities.Add(entity);
        }
        /// <summary>
        /// Generated DeleteOutputIntervalGroupIntervalList method.
        ///
        /// </summary>
        internal static void DeleteOutputIntervalGroupIntervalList(IEnumerable<OutputIntervalGroupInterval> list, List<PersistenceBase> deletedEntities)
        {
            foreach (OutputIntervalGroupInterval entity in list)
            {
                DeleteOutputIntervalGroupInterval(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Generated DeleteOutputIntervalGroupInterval method.
        ///
        /// </summary>
        internal static void DeleteOutputIntervalGroupInterval(OutputIntervalGroupInterval entity, List<PersistenceBase> deletedEntities)
        {

            // A leaf as well: only the entity itself is queued.
            deletedEntities.Add(entity);
        }


        #endregion         
        

        #region Cascade Save
        
        /// <summary>
        /// Generated Save method. First saves any child entity collections, then saves
        /// the parent container entity.
        /// </summary>
        /// <param name="entity">The entity to save</param>
        /// <param name="context"></param>
        public static void Save(OutputIntervalGroup entity, SqlContext context = null)
        {
            // The custom hook returns false, so the cascade always runs.
            if (SaveCustom(entity, context) == true)
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            using (var thisContext = new SqlContext(context, autoJoin: true))
            {
                try
                {
                    using (IntervalDataContext db = GetDataContextForUpdate(thisContext))
                    {
                        // Only registers inserts and attaches on db and gathers removed children
                        // into deletedEntities; nothing is written until the submit below.
                        SaveOutputIntervalGroup(db, entity, deletedEntities);

                        // save all changes within single submit
                        db.SubmitChanges();

                        // delete after saves are complete
                        DeleteEntityList(db, deletedEntities);
                    }

                    // reset entity state
                    entity.Reset();
                }
                catch (Exception exception)
                {
                    thisContext.HandleException(exception);
                }
            }
        }
        
        /// <summary>
        /// Generated SaveOutputIntervalGroupList method.
        ///
        /// </summary>
        public static void SaveOutputIntervalGroupList(IntervalDataContext context, EntitySet<OutputIntervalGroup> list, List<PersistenceBase> deletedEntities)
        {
            // Saves each group in turn into the same context and deletion list, so a caller
            // submits them all together.
            foreach (OutputIntervalGroup entity in list)
            {
                SaveOutputIntervalGroup(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Generated SaveOutputIntervalGroup method.
        ///
        /// </summary>
        internal static void SaveOutputIntervalGroup(IntervalDataContext context, OutputIntervalGroup entity, List<PersistenceBase> deletedEntities)
        {
            // save entity
            if (entity.IsInsert())
            {
                context.OutputIntervalGroup.InsertOnSubmit(entity);
            }
            else
            {
                context.OutputIntervalGroup.Attach(entity, entity.IsModified);
            }
                        
            // save relationships
            SaveOutputIntervalList(context, entity.OutputIntervalList, deletedEntities);
            // delete relationships
            foreach (OutputInterval entityToDelete in entity.DeletedOutputIntervalList)
            {
                DeleteOutputInterval(entityToDelete, deletedEntities);
            }
            SaveOutputIntervalGroupIntervalList(context, entity.OutputIntervalGroupIntervalList, deletedEntities);
            // delete relationships
            foreach (OutputIntervalGroupInterval entityToDelete in entity.DeletedOutputIntervalGroupIntervalList)
            {
                DeleteOutputIntervalGroupInterval(entityToDelete, deletedEntities);
            }
            
        }
        
        /// <summary>
        /// Generated SaveOutputIntervalList method.
        ///
        /// </summary>
        public static void SaveOutputIntervalList(IntervalDataContext context, EntitySet<OutputInterval> list, List<PersistenceBase> deletedEntities)
        {
            foreach (OutputInterval entity in list)
            {
                // The deletion list is passed through but not used for intervals, which have no
                // children of their own.
                SaveOutputInterval(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Generated SaveOutputInterval method.
        ///
        /// </summary>
        internal static void SaveOutputInterval(IntervalDataContext context, OutputInterval entity, List<PersistenceBase> deletedEntities)
        {
            // save entity
            if (entity.IsInsert())
            {
                context.OutputInterval.InsertOnSubmit(entity);
            }
            else
            {
                context.OutputInterval.Attach(entity, entity.IsModified);
            }
        }
        /// <summary>
        /// Generated SaveOutputIntervalGroupIntervalList method.
        ///
        /// </summary>
        public static void SaveOutputIntervalGroupIntervalList(IntervalDataContext context, EntitySet<OutputIntervalGroupInterval> list, List<PersistenceBase> deletedEntities)
        {
            foreach (OutputIntervalGroupInterval entity in list)
            {
                // Each group-interval is registered on the same context, so it is written in the
                // same submit as its group.
                SaveOutputIntervalGroupInterval(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Generated SaveOutputIntervalGroupInterval method.
        ///
        /// </summary>
        internal static void SaveOutputIntervalGroupInterval(IntervalDataContext context, OutputIntervalGroupInterval entity, List<PersistenceBase> deletedEntities)
        {
            // save entity
            if (entity.IsInsert())
            {
                context.OutputIntervalGroupInterval.InsertOnSubmit(entity);
            }
            else
            {
                context.OutputIntervalGroupInterval.Attach(entity, entity.IsModified);
            }
        }
        
        #endregion 

        #region Common cascade methods
        
        /// <summary>
        /// Generated DeleteEntityList method.
        /// </summary>
        internal static void DeleteEntityList(IntervalDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach(PersistenceBase entity in deletedEntities)
            {
                // Each entity is attached as unmodified so the context tracks it, and then marked
                // for deletion. GetEntityType picks the table, so one loop serves all three entity
                // types.
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                // Submitting inside the loop sends one DELETE per entity in list order, so
                // children are removed before the parent that they reference. If one fails, the
                // earlier deletes have already been sent, and whether they stand depends on the
                // surrounding transaction.
                context.SubmitChanges();
            }
        }
        #endregion


        /// <summary>
        /// Generated GetByKey method
        /// </summary>
        public static OutputIntervalGroup GetByKey(int outputIntervalGroupId, int childDepth)
        {
            // The result is returned from inside the using block; with eager load options and
            // tracking off, the group and its child lists are already materialized before the
            // context is disposed.
            using (IntervalDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions  = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, outputIntervalGroupId);
            }
        }

        /// <summary>
        /// Generated DefaultLoadOptions method.
        ///
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Depths above 1 are clamped, so Int32.MaxValue maps to 1 and the cache holds at most
            // one entry per depth of 1 or less.
            if (childDepth > 1)
            {
                childDepth = 1;
            }
            DataLoadOptions loadOptions;
            loadOptions = LoadOptionsCache.Get("OutputIntervalGroupDAO", childDepth);
            if (loadOptions != null)
            {
                return loadOptions;
            }
            loadOptions = new DataLoadOptions();

            // Depth 1 eager-loads both child lists; depth 0 or below caches an empty option set
            // under that depth.
            if (childDepth >= 1)
            {
                // a little odd, but we only want one child level
                loadOptions.LoadWith<OutputIntervalGroup>(level1 => level1.OutputIntervalList);
                loadOptions.LoadWith<OutputIntervalGroup>(level1 => level1.OutputIntervalGroupIntervalList);
            }

            loadOptions = LoadOptionsCache.Add("OutputIntervalGroupDAO", childDepth, loadOptions);

            return loadOptions;
        }

        #region Data Context

        private static IntervalDataContext GetDataContextForUpdate()
        {
            var context = new IntervalDataContext();
            // Deferred loading is off so that navigation properties never trigger lazy queries
            // while entities are attached for saving.
            context.DeferredLoadingEnabled = false;
            return context;
        }

        private static IntervalDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            // Building on the SqlContext's connection and transaction puts this context's
            // statements in the same transaction as other work on that context; a transaction that
            // is not a DbTransaction becomes null.
            var context = new IntervalDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction as DbTransaction;
            context.DeferredLoadingEnabled = false;
            return context;
        }

        private static IntervalDataContext GetDataContextForSelect()
        {
            var context = new IntervalDataContext();
            // With tracking off, LINQ to SQL also treats deferred loading as off, so child lists
            // come only from the load options, and this context cannot submit changes.
            context.ObjectTrackingEnabled = false;
            return context;
        }

        private static IntervalDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            // Same pattern for reads: the context shares the caller's connection and transaction,
            // and tracking stays off.
            var context = new IntervalDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction as DbTransaction;
            context.ObjectTrackingEnabled = false;
            return context;
        }

        #endregion


        #region LinqQuery

        /// <summary>
        /// Holds the query expressions once as static fields, built in the static constructor, and
        /// CompiledQueryExecutor runs them against a given context.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<OutputIntervalGroup>>> GetListQuery;

            internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<int>>> GetGroupHasDataQuery;

            internal static readonly Expression<Func<IntervalDataContext, int, IQueryable<int>>> GetOutputIntervalHasDataQuery;

            internal static readonly Expression<Func<IntervalDataContext, int, string>> GetNameQuery;

            internal static readonly Expression<Func<IntervalDataContext, int, OutputIntervalGroup>> GetByKey;

            static LinqQuery()
            {
                GetListQuery = (db, projectId) =>
                    db.OutputIntervalGroup.Where(g => g.ProjectId == projectId);

                // A group counts as having data when at least one DataSet or Filter row refers to
                // it; the Any calls become EXISTS checks in SQL.
                GetGroupHasDataQuery = (db, projectId) =>
                    db.OutputIntervalGroup
                        .Where(g => g.ProjectId == projectId
                            && (db.DataSet.Any(d => d.OutputIntervalGroupId == g.OutputIntervalGroupId)
                                || db.Filter.Any(f => f.OutputIntervalGroupId == g.OutputIntervalGroupId)))
                        .Select(g => g.OutputIntervalGroupId);

                // An interval counts as having data when any DataSetInterval, DataSetInputVariable
                // or FilterVariable row refers to it; only intervals of the given group are
                // checked.
                GetOutputIntervalHasDataQuery = (db, outputIntervalGroupId) =>
                    db.OutputInterval
                        .Where(i => i.OutputIntervalGroupId == outputIntervalGroupId
                            && (db.DataSetInterval.Any(d => d.OutputIntervalId == i.OutputIntervalId)
                                || db.DataSetInputVariable.Any(d => d.OutputIntervalId == i.OutputIntervalId)
                                || db.FilterVariable.Any(f => f.OutputIntervalId == i.OutputIntervalId)))
                        .Select(i => i.OutputIntervalId);

                // Projects just the name column, so only that value is read from the database.
                GetNameQuery = (db, outputIntervalGroupId) =>
                    db.OutputIntervalGroup
                        .Where(g => g.OutputIntervalGroupId == outputIntervalGroupId)
                        .Select(g => g.IntervalGroupName)
                        .FirstOrDefault();

                // SingleOrDefault returns null when no row matches and throws if more than one row
                // has the id.
                GetByKey = (db, outputIntervalGroupId) =>
                    db.OutputIntervalGroup.SingleOrDefault(alias => alias.OutputIntervalGroupId == outputIntervalGroupId);
            }
        }

        #endregion
    }
}
