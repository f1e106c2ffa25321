using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Business = CymeVik.Business;
using BusinessIntervals = CymeVik.Business.Intervals;
using DataContexts = CymeVik.Business.Data.DataContexts;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Core;
using System.Collections;


namespace CymeVik.Business.Data.Dao.Intervals
{
    /// <summary>
    /// This code file contains the Data Access Object class for the IntervalVariableGroup entity. This class provides methods to deal with all data retrieval and persistence
    /// needed for the IntervalVariableGroup and related objects.
    /// </summary>
    public static class IntervalVariableGroupDAO
    {
        static class LinqQuery
        {
            /// <summary>
            /// SingleOrDefault throws if more than one row has the same interval and group pair, so
            /// that pair is expected to be unique.
            /// </summary>
            internal static readonly Expression<Func<DataContexts.IntervalDataContext, int, int, Business.Intervals.IntervalVariableGroup>> GetByKey = (db, intervalId, variableGroupId) =>
                db.IntervalVariableGroup.SingleOrDefault(alias => alias.IntervalId == intervalId && alias.VariableGroupId == variableGroupId);
            internal static readonly Expression<Func<DataContexts.IntervalDataContext, int, IQueryable<Business.Intervals.IntervalVariableGroup>>> GetListQuery = (db, intervalId) =>
                from ivg in db.IntervalVariableGroup
                where ivg.IntervalId == intervalId
                select ivg;
            /// <summary>
            /// Only links whose interval is active and belongs to the project are returned; links
            /// of inactive intervals are left out.
            /// </summary>
            internal static readonly Expression<Func<DataContexts.IntervalDataContext, int, IQueryable<Business.Intervals.IntervalVariableGroup>>> GetProjectListQuery = (db, projectId) =>
                from alias in (
                        from i in db.Interval
                        join ivg in db.IntervalVariableGroup on i.IntervalId equals ivg.IntervalId
                        where i.ProjectId == projectId && i.IsActive == true
                        select new { i, ivg })
                select alias.ivg;
            /// <summary>
            /// Grouping by VariableGroupId yields each group once even when several active
            /// intervals let subjects enter it.
            /// </summary>
            internal static readonly Expression<Func<DataContexts.IntervalDataContext, int, IQueryable<int>>> GetSubjectEnteredListQuery = (db, projectId) =>
                from vg in (
                    from i in db.Interval
                    join ivg in db.IntervalVariableGroup on i.IntervalId equals ivg.IntervalId
                    where ivg.AllowSubjectsToEnterData == true && i.ProjectId == projectId && i.IsActive == true
                    select new { ivg })
                group vg by vg.ivg.VariableGroupId into gr
                select gr.Key;
        }

        #region General

        /// <summary>
        /// Deletes an Data Access Object from the database.
        /// </summary>
        public static void Delete(int intervalId, int variableGroupId, SqlContext context = null)
        {
            // Execute custom code
            if (DeleteCustom(intervalId, variableGroupId, context)) { return; }

            // Get the entity
            Business.Intervals.IntervalVariableGroup entity = GetByKey(intervalId, variableGroupId, int.MaxValue);
            // A missing link is a no-op rather than an error.
            if (entity == null) { return; }

            // Make a list of deleted entities
            List<Business.Core.PersistenceBase> deletedEntities = new List<Business.Core.PersistenceBase>();

            // Call the child delete function
            DeleteIntervalVariableGroup(entity, deletedEntities);

            // Create the SQL context
            using (var sqlContext = new SqlContext(context, true))
            {
                try
                {
                    // Execute delete
                    using (DataContexts.IntervalDataContext context2 = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(context2, deletedEntities);
                    }
                }
                // Error handling on
                catch (Exception ex) { sqlContext.HandleException(ex); }
            }
        }

        /// <summary>
        /// Deletes an Data Access Object from the database.
        /// </summary>
        public static void Delete(BusinessIntervals.IntervalVariableGroup entity, SqlContext context = null)
        {
            // Make a list of deleted entities
            List<Business.Core.PersistenceBase> deletedEntities = new List<Business.Core.PersistenceBase>();

            // Call the child delete function
            DeleteIntervalVariableGroup(entity, deletedEntities);

            // Create the SQL context
            using (var sqlContext = new SqlContext(context, true))
            {
                try
                {
                    // Execute delete
                    using (DataContexts.IntervalDataContext context2 = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(context2, deletedEntities);
                    }
                }
                // Error handling on
                catch (Exception ex) { sqlContext.HandleException(ex); }
            }
        }

        /// <summary>
        /// Deletes a list of IntervalVariableGroup objects from the database.
        /// </summary>
        internal static void DeleteIntervalVariableGroupList(IEnumerable<BusinessIntervals.IntervalVariableGroup> list, List<Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (BusinessIntervals.IntervalVariableGroup entity in list)
            {
                DeleteIntervalVariableGroup(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Deletes a IntervalVariableGroup object from the database.
        /// </summary>
        internal static void DeleteIntervalVariableGroup(BusinessIntervals.IntervalVariableGroup entity, List<Business.Core.PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }

        /// <summary>
        /// Saves a Data Access Object to the database.
        /// </summary>
        public static void Save(BusinessIntervals.IntervalVariableGroup entity, SqlContext context = null)
        {
            // Execute custom code
            if (SaveCustom(entity, context)) { return; }

            List<Business.Core.PersistenceBase> deletedEntities = new List<Business.Core.PersistenceBase>();

            // Create the SQL context
            using (var sqlContext = new SqlContext(context, true))
            {
                try
                {
                    // Execute save
                    using (DataContexts.IntervalDataContext context2 = GetDataContextForUpdate(sqlContext))
                    {
                        SaveIntervalVariableGroup(context2, entity, deletedEntities);
                        // Inserts and updates are submitted before any deletes; deletedEntities
                        // stays empty here because SaveIntervalVariableGroup never adds to it.
                        context2.SubmitChanges();
                        DeleteEntityList(context2, deletedEntities);
                    }
                    // Reset runs only after a successful submit, so on failure the entity keeps
                    // its insert or modified state and a retry repeats the same operation.
                    entity.Reset();
                }
                // Error handling on
                catch (Exception ex) { sqlContext.HandleException(ex); }
            }
        }

        /// <summary>
        /// Saves a list of IntervalVariableGroup objects to the database.
        /// </summary>
        public static void SaveIntervalVariableGroupList(DataContexts.IntervalDataContext context, EntitySet<BusinessIntervals.IntervalVariableGroup> list, List<Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (BusinessIntervals.IntervalVariableGroup entity in list)
            {
                SaveIntervalVariableGroup(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Saves a IntervalVariableGroup object to the database.
        /// </summary>
        internal static void SaveIntervalVariableGroup(DataContexts.IntervalDataContext context, BusinessIntervals.IntervalVariableGroup entity, List<Business.Core.PersistenceBase> deletedEntities)
        {
            // IsInsert decides between insert and attach; an entity wrongly marked new would be
            // inserted again under the same interval and group key.
            if (entity.IsInsert())
            {
                context.IntervalVariableGroup.InsertOnSubmit(entity);
            }
            else
            {
                // An existing row is attached with IsModified as the modified flag: when false,
                // the entity is only tracked and SubmitChanges writes nothing for it.
                context.IntervalVariableGroup.Attach(entity, entity.IsModified);
            }
        }

        /// <summary>
        /// Deletes a list of entities from the database.
        /// </summary>
        internal static void DeleteEntityList(DataContexts.IntervalDataContext context, List<Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (Business.Core.PersistenceBase entity in deletedEntities)
            {
                // LINQ to SQL can only delete a tracked entity, so each detached entity is first
                // attached as unmodified to the table for its own runtime type.
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                // Changes are submitted once per entity, so a failure part way leaves earlier
                // deletes applied unless the surrounding SqlContext transaction rolls them back.
                context.SubmitChanges();
            }
        }

        #endregion General

        #region SelectFactory

        /// <summary>
        /// Gets a Data Access Object by key from the database.
        /// </summary>
        public static BusinessIntervals.IntervalVariableGroup GetByKey(int intervalId, int variableGroupId, int childDepth)
        {
            using (DataContexts.IntervalDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, intervalId, variableGroupId);
            }
        }

        /// <summary>
        /// Gets the default load options based on the child depth requested.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Any positive depth is clamped to 0, so at most one cache entry per non-positive
            // depth exists and no child relations are ever preloaded.
            if (childDepth > 0) { childDepth = 0; }

            // Check the cache
            DataLoadOptions options = LoadOptionsCache.Get("IntervalVariableGroupDAO", childDepth);
            if (options != null) { return options; }

            // Create a new load options object
            options = new DataLoadOptions();

            // Add to cache and return
            options = LoadOptionsCache.Add("IntervalVariableGroupDAO", childDepth, options);
            return options;
        }

        #endregion SelectFactory

        #region Context Management

        private static DataContexts.IntervalDataContext GetDataContextForUpdate()
        {
            // Deferred loading is off so that attaching and submitting do not trigger lazy loads
            // of related rows.
            return new DataContexts.IntervalDataContext() { DeferredLoadingEnabled = false };
        }

        private static DataContexts.IntervalDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null) { return GetDataContextForUpdate(); }

            // Sharing the caller's connection and transaction lets these writes commit or roll
            // back together with the caller's other work.
            return new DataContexts.IntervalDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false
            };
        }

        private static DataContexts.IntervalDataContext GetDataContextForSelect()
        {
            // Object tracking is off for reads, so returned entities are detached and must be
            // attached again before they can be saved.
            return new DataContexts.IntervalDataContext() { ObjectTrackingEnabled = false };
        }

        private static DataContexts.IntervalDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null) { return GetDataContextForSelect(); }

            return new DataContexts.IntervalDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false
            };
        }

        #endregion Context Management

        #region Other Queries

        /// <summary>
        /// Gets a list of data access objects from the database based on the specified values.
        /// </summary>
        /// <remarks>
        /// This list has no child items.
        /// </remarks>
        public static IList<BusinessIntervals.IntervalVariableGroup> GetList(int intervalId, SqlContext context)
        {
            using (DataContexts.IntervalDataContext db = GetDataContextForSelect(context))
            {
                // ToList runs the query before the context is disposed; returning the query
                // unmaterialized would fail once the using block ends.
                IList<BusinessIntervals.IntervalVariableGroup> list = CompiledQueryExecutor.Execute(db, LinqQuery.GetListQuery, intervalId).ToList();
                return (list);
            }
        }

        /// <summary>
        /// Gets a list of data access objects from the database based on the specified values.
        /// </summary>
        /// <remarks>
        /// This list has no child items.
        /// </remarks>
        public static IList<BusinessIntervals.IntervalVariableGroup> GetProjectList(int projectId, SqlContext context)
        {
            using (DataContexts.IntervalDataContext db = GetDataContextForSelect(context))
            {
                IList<BusinessIntervals.IntervalVariableGroup> list = CompiledQueryExecutor.Execute(db, LinqQuery.GetProjectListQuery, projectId).ToList();
                return (list);
            }
        }

        /// <summary>
        /// Gets the list of variable groups that subjects can enter data for 
        /// </summary>
        public static IList<int> GetSubjectEnteredList(int projectId, SqlContext context)
        {
            using (DataContexts.IntervalDataContext db = GetDataContextForSelect(context))
            {
                IList<int> list = CompiledQueryExecutor.Execute(db, LinqQuery.GetSubjectEnteredListQuery, projectId).ToList();
                return (list);
            }
        }

        /// <summary>
        /// Selects the completion status of the specified subject.
        /// </summary>
        /// <remarks>
        /// This now returns status based on supersede-flags and forms
        /// This method is done in increments due to performance issues with the query plan
        /// optimizer. By parsing the data into different queries, each query will relatively quickly identify a small
        /// amount of records.
        /// </remarks>
        public static IList<BusinessIntervals.IntervalVariableGroupSummary> SelectVariableGroupStatuses(int projectId, int subjectId, bool isEnrolled, bool subjectDataEnteredOnly, SqlContext context)
        {
            // The procedure's parameters are matched by these names, so renaming one on either
            // side breaks the call.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.IntervalVariableGroupSummarySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsEnrolled", isEnrolled));
            command.Parameters.Add(SqlUtil.CreateBitParam("SubjectDataEnteredOnly", subjectDataEnteredOnly));

            List<BusinessIntervals.IntervalVariableGroupSummary> list = new List<BusinessIntervals.IntervalVariableGroupSummary>();
            // Rows are grouped by summary key, so equality of IntervalVariableGroupSummary decides
            // what counts as the same group; each distinct key appears once in the result, in
            // first-seen order.
            Dictionary<BusinessIntervals.IntervalVariableGroupSummary, BusinessIntervals.IntervalVariableGroupSummary> indexList = new Dictionary<BusinessIntervals.IntervalVariableGroupSummary, BusinessIntervals.IntervalVariableGroupSummary>();

            // Initialize the command with the configured values
            context.InitializeCommand(command);

            // Execute the SP
            using (SqlDataReader rdr = command.ExecuteReader())
            {
                while (rdr.Read())
                {
                    // Generate key
                    int intervalId = SqlUtil.ReadIntValue(rdr, "IntervalId");
                    // EncounterId may be null and is passed into the summary's constructor, so
                    // rows that differ only by encounter can end up as separate summaries.
                    int? encounterId = SqlUtil.ReadNullableIntValue(rdr, "EncounterId");
                    int variableGroupId = SqlUtil.ReadIntValue(rdr, "VariableGroupId");
                    bool allowSubjectsToEnterData = SqlUtil.ReadBit(rdr, "AllowSubjectsToEnterData");
                    int rewardPoints = SqlUtil.ReadIntValue(rdr, "RewardPoints");
                    int rev = SqlUtil.ReadIntValue(rdr, "Revision");
                    int displayOrder = SqlUtil.ReadIntValue(rdr, "DisplayOrder");
                    // The stored id is cast straight to the enum; an id with no matching member
                    // still becomes an enum value and is not rejected here.
                    DataCompletionStatus status = (DataCompletionStatus) SqlUtil.ReadIntValue(rdr, "DataCompletionStatusId");
                    bool isSigned = SqlUtil.ReadBit(rdr, "IsSigned");
                    bool rewardReceived = SqlUtil.ReadBit(rdr, "RewardReceived");

                    // Read incomplete variable id
                    int? variableId = SqlUtil.ReadNullableIntValue(rdr, "VariableId");

                    // Create a new IVGpseudo object
                    BusinessIntervals.IntervalVariableGroupSummary ivg = new BusinessIntervals.IntervalVariableGroupSummary(intervalId, encounterId, variableGroupId, rev)
                        {
                            DisplayOrder = displayOrder,
                            AllowSubjectsToEnterData = allowSubjectsToEnterData,
                            RewardPoints = rewardPoints,
                            RewardReceived = rewardReceived,
                            Status = status,
                            IsSigned = isSigned
                        };

                    BusinessIntervals.IntervalVariableGroupSummary existing;
                    // Later rows for a key already seen only add their incomplete variable id;
                    // their other columns are not read into the summary, so only the first row's
                    // status, display order and reward values are kept.
                    if (indexList.TryGetValue(ivg, out existing))
                    {
                        if (variableId.HasValue)
                        {
                            existing.IncompleteVariables.Add(variableId.Value);
                        }
                    }
                    else
                    {
                        // The dictionary gives constant-time lookup while the list keeps reader
                        // order, which is the order callers receive.
                        indexList.Add(ivg, ivg);
                        list.Add(ivg);

                        // If there exists an incomplete variable, then add it to the first IVG pseudo
                        if (variableId.HasValue)
                        {
                            ivg.IncompleteVariables.Add(variableId.Value);
                        }
                    }
                }
            }

            return (list);
        }

        #endregion Other Queries

        // *** APPEND CUSTOM CODE HERE ***

        static bool DeleteCustom(int intervalId, int variableGroupId, SqlContext context = null)
        {
            // Execute default delete code and return
            return false;
        }

        /// <summary>
        /// Returning true skips the standard save, including the Reset of the entity.
        /// </summary>
        static bool SaveCustom(BusinessIntervals.IntervalVariableGroup entity, SqlContext context)
        {
            // Execute default save code and return
            return false;
        }
        
        /// <summary>
        /// sourceMethod is ignored, so every caller gets the same default options for a given
        /// depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            // Stub out with options method that doesn't accept name
            return GetDefaultLoadOptions(childDepth);
        }
    }
}
