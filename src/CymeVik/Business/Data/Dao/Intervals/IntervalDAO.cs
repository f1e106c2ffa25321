/*
 * Reads and writes Interval rows through LINQ to SQL IntervalDataContext instances, and reads two
 * kinds of stored procedure results through plain SqlCommands. Writes follow one pattern: inserts
 * and updates are queued on an update context, deletions are collected in a PersistenceBase list,
 * and both are then submitted on a context that reuses the caller's SqlContext connection and
 * transaction when one is given. Reads use non-tracking contexts and run expression trees from the
 * nested LinqQuery class through CompiledQueryExecutor. List loads can attach child collections by
 * fetching each child kind once for the whole project and matching the rows to intervals in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Linq;
using CymeVik.Business.Core;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Expressions;
using CymeVik.Business.Intervals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using System.Data.Linq;
using VariableType = CymeVik.Common.Core.Enums.VariableType;
using Interval = CymeVik.Business.Intervals.Interval;
using OutputInterval = CymeVik.Business.Intervals.OutputInterval;

namespace CymeVik.Business.Data.Dao.Intervals
{
    /// <summary>
    /// Has no mutable static state. Each public method opens and disposes its own data context, so
    /// no entity tracking carries over from one call to the next.
    /// </summary>
    public static class IntervalDAO
    {
        /// <summary>
        /// Deletes by id. Once the DeleteCustom hook declines, the row is loaded with GetByKey and
        /// then removed on an update context; a missing row makes the call a silent no-op. The
        /// lookup runs on its own select context rather than on the caller's SqlContext, so it
        /// reads on a separate connection from any transaction the caller holds.
        /// </summary>
        public static void Delete( Int32 intervalId, SqlContext context = null )
        {
            //allow the dao to provide custom code for deleting if needed.
            if ( DeleteCustom (intervalId, context) ) return;

            // GetDefaultLoadOptions clamps Int32.MaxValue to 0. That yields options with no
            // LoadWith rules, so only the Interval row itself is fetched.
            CymeVik.Business.Intervals.Interval entity = GetByKey (intervalId, Int32.MaxValue);
            if (entity == null) return;
            var deletedEntityList = new List<PersistenceBase>();
            // Only the interval itself is queued; DeleteInterval adds no related entities, so only
            // the Interval table is touched here.
            DeleteInterval (entity, deletedEntityList);
            // All database work sits inside the try, so a failure is passed to
            // sqlContext.HandleException rather than leaving this block directly.
            using (var sqlContext = new SqlContext(context))
            {
                try {
                    using( var db = GetDataContextForUpdate( sqlContext ) )
                    {
                        DeleteEntityList( db, deletedEntityList );
                    }
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException (ex);
                }
            }
            
        }
        
        /// <summary>
        /// Deletes an entity the caller already holds. Unlike the id overload, it skips the
        /// DeleteCustom hook and the lookup, so the entity's key values alone decide which row
        /// Attach and DeleteOnSubmit target.
        /// </summary>
        public static void Delete(Interval entity, SqlContext context = null)
        {
            var deletedEntityList = new List<PersistenceBase>();
            DeleteInterval(entity, deletedEntityList);
            using (var sqlContext = new SqlContext(context))
            {
                try {
                    using( var db = GetDataContextForUpdate( sqlContext ) )
                    {
                        DeleteEntityList( db, deletedEntityList );
                    }
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException (ex);
                }
            }
        }

        /// <summary>
        /// Queues each interval in enumeration order. Nothing reaches the database until
        /// DeleteEntityList runs on a context.
        /// </summary>
        internal static void DeleteIntervalList( IEnumerable<CymeVik.Business.Intervals.Interval> list, List<PersistenceBase> deletedEntities )
        {
            foreach( CymeVik.Business.Intervals.Interval entity in list )
            {
                DeleteInterval( entity, deletedEntities );
            }
        }

        /// <summary>
        /// Adds the entity to the caller's pending-delete list, which the caller later hands to
        /// DeleteEntityList.
        /// </summary>
        internal static void DeleteInterval( CymeVik.Business.Intervals.Interval entity, List<PersistenceBase> deletedEntities )
        {
            deletedEntities.Add( entity );
        }

        /// <summary>
        /// Inserts or updates one interval. SaveInterval queues the entity, SubmitChanges writes
        /// it, and only after that are pending deletions processed, so the insert or update reaches
        /// the database before any delete.
        /// </summary>
        public static void Save(Business.Intervals.Interval entity, SqlContext context = null )
        {
            //allow the dao to provide custom code for inserting/updating if needed.
            if ( SaveCustom (entity, context) ) return;
            
            var deletedEntityList = new List<PersistenceBase>();
            using (var sqlContext = new SqlContext(context))
            {
                try
                {
                   using( var db = GetDataContextForUpdate( sqlContext ) )
                   {
                      SaveInterval( db, entity, deletedEntityList );
                      db.SubmitChanges ();
                      DeleteEntityList( db, deletedEntityList );
                   }

                   // Reset runs after the update context is disposed, and only when nothing inside
                   // the try threw; a failed save never reaches it.
                   entity.Reset();
                }
                catch( Exception ex )
                {
                   sqlContext.HandleException (ex);
                }
            }
        }
        
        /// <summary>
        /// Queues every interval in the set on the given context without submitting. The caller
        /// owns the context and must call SubmitChanges itself.
        /// </summary>
        public static void SaveIntervalList( IntervalDataContext context, EntitySet<CymeVik.Business.Intervals.Interval> list, List<PersistenceBase> deletedEntities )
        {
            foreach( CymeVik.Business.Intervals.Interval entity in list )
            {
                SaveInterval( context, entity, deletedEntities );
            }
        }

        /// <summary>
        /// New entities go to InsertOnSubmit. Existing ones are attached with entity.IsModified as
        /// the asModified flag, so an entity that is not modified is attached unchanged and
        /// produces no UPDATE.
        /// </summary>
        internal static void SaveInterval( IntervalDataContext context, CymeVik.Business.Intervals.Interval entity, List<PersistenceBase> deletedEntities )
        {
            if( entity.IsInsert() )
            {
                context.Interval.InsertOnSubmit( entity );
            }
            else
            {
                context.Interval.Attach( entity, entity.IsModified );
            }
        }

        /// <summary>
        /// Runs after Save's own SubmitChanges; an empty list sends nothing.
        /// </summary>
        internal static void DeleteEntityList( IntervalDataContext context, List<PersistenceBase> deletedEntities )
        {
            foreach( PersistenceBase entity in deletedEntities )
            {
                // Each entity is attached as unmodified to the table for its own runtime type, so
                // one list can mix entity types. The attach has to come first because
                // DeleteOnSubmit only accepts entities the context already tracks.
                context.GetTable( entity.GetEntityType() ).Attach( entity, false );
                context.GetTable( entity.GetEntityType() ).DeleteOnSubmit( entity );
                // Submitting inside the loop sends one delete per SubmitChanges, in list order. If
                // one fails, the loop stops, and the earlier deletes have already been sent on
                // this connection.
                context.SubmitChanges();
            }
        }
        /// <summary>
        /// Fetches one interval by id on a fresh non-tracking context and returns null when no row
        /// matches. GetLoadOptions supplies the load options for the given childDepth, and any
        /// SqlContext a caller holds is not used.
        /// </summary>
        public static CymeVik.Business.Intervals.Interval GetByKey(Int32 intervalId, Int32 childDepth )
        {
            using( var context = GetDataContextForSelect() )
            {
                context.LoadOptions = GetLoadOptions( "GetByKey", childDepth );
                return CompiledQueryExecutor.Execute( context, LinqQuery.GetByKey, intervalId );
            }
        }
        
        /// <summary>
        /// Any positive depth becomes 0, so depth 3 and Int32.MaxValue both look up the cache key
        /// ("IntervalDAO", 0). A negative depth passes through unchanged and gets its own cache
        /// entry. A fresh DataLoadOptions with no LoadWith rules is built only on a cache miss, and
        /// the method returns the instance that Add hands back.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions( int childDepth )
        {
            //Load options does not support all levels.  If you want all levels just use a zero.
            if( childDepth > 0 )
            {
                childDepth = 0;
            }
            var loadOptions = LoadOptionsCache.Get ("IntervalDAO", childDepth);
            if (loadOptions != null)
                return loadOptions;
            loadOptions = new DataLoadOptions();

            loadOptions = LoadOptionsCache.Add ("IntervalDAO", childDepth, loadOptions);
            return loadOptions;
        }

        /// <summary>
        /// Deferred loading is off, so touching an association on an entity while the context is
        /// live issues no extra queries.
        /// </summary>
        private static IntervalDataContext GetDataContextForUpdate()
        {
            var context = new IntervalDataContext();
            context.DeferredLoadingEnabled = false; //we don't need CRUD to load anything, so always set this up
            return context;
        }

        /// <summary>
        /// With a SqlContext, the data context shares its connection and transaction, so writes
        /// join the caller's unit of work. Without one, it falls back to a context on its own
        /// default connection.
        /// </summary>
        private static IntervalDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null) return GetDataContextForUpdate();
            var context = new IntervalDataContext( sqlContext.Connection ) 
            { 
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false //we don't need CRUD to load anything, so always set this up
            };
            return context;
        }
        
        /// <summary>
        /// With object tracking off, LINQ to SQL also turns deferred loading off and refuses
        /// SubmitChanges. Entities read here are saved by attaching them to a separate update
        /// context, as SaveInterval does.
        /// </summary>
        private static IntervalDataContext GetDataContextForSelect()
        {
            var context = new IntervalDataContext();
            context.ObjectTrackingEnabled = false; //we don't need selects to track objects no matter that true is the default.
            return context;
        }

        private static IntervalDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null) return GetDataContextForSelect();
            var context = new IntervalDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false //we don't need selects to track objects no matter that true is the default.
            };
            return context;
        }
        
        
        /// <summary>
        /// Loads one interval by id. When asked, it fills Reconciliations, IntervalVariableSettings
        /// and VariableGroups with per-interval queries that share the same SqlContext. A null
        /// result skips the child loads and is returned as is.
        /// </summary>
        public static Interval Get(Int32 projectId, Int32 intervalId, Boolean includeChildEntities, CymeVik.Data.Core.SqlContext context = null)
        {
            using (var sqlContext = new SqlContext(context, false))
            {
                using( var db = GetDataContextForSelect( sqlContext ) )
                {
                    var interval = CompiledQueryExecutor.Execute (db, LinqQuery.GetByKey, intervalId);
                    if (includeChildEntities && interval != null)
                    {
                        // The flag handed to GetList is true only when the interval's type is
                        // IntervalType.CustomEntity.
                        var isCustomEntity = interval.IntervalType == IntervalType.CustomEntity;
                        interval.Reconciliations = IntervalCustomEntityDefinitionDAO.GetList (intervalId,isCustomEntity,sqlContext);
                        interval.IntervalVariableSettings = IntervalVariableSettingDAO.GetList (intervalId,sqlContext);
                        interval.VariableGroups = IntervalVariableGroupDAO.GetList(intervalId, sqlContext).ToList();
                    }
                    return interval;
                }
            }
        }

        /// <summary>
        /// Returns the id of the project's anonymous-data-entry interval, or null when none is
        /// flagged. The query uses SingleOrDefault, so a project with more than one flagged
        /// interval makes this throw.
        /// </summary>
        public static Int32? GetAnonymousDataEntryIntervalId(Int32 projectId, SqlContext context)
        {
            using (var db = GetDataContextForSelect(context))
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetForAnonymousDataEntryIntervalIdQuery, projectId);
            }
        }
        
        /// <summary>
        /// ToList materializes the results while the context is still open; an unmaterialized query
        /// would run only after the context had been disposed.
        /// </summary>
        public static IList<IInterval> GetCreatableNonFixedIntervals(Int32 projectId)
        {
            using( var context = GetDataContextForSelect() )
            {
                return CompiledQueryExecutor.Execute( context, LinqQuery.GetCreatableNonFixedIntervalsQuery, projectId ).ToList();
            }
        }

        /// <summary>
        /// Returns null both when no interval matches the project and id and when the matching row
        /// has no history tracking type. Otherwise the stored integer is cast to the enum with no
        /// check that it is a defined value, so a stored 2 becomes (HistoryTrackingType)2.
        /// </summary>
        public static HistoryTrackingType? GetHistoryTrackingType(Int32 projectId, Int32 intervalId, SqlContext context)
        {
            using (var db = GetDataContextForSelect(context))
            {
                var historyTrackingTypeId = CompiledQueryExecutor.Execute(db, LinqQuery.GetHistoryTrackingTypeQuery, projectId, intervalId);
                return historyTrackingTypeId == null ? (HistoryTrackingType?)null : (HistoryTrackingType)historyTrackingTypeId.Value;
            }
        }

        /// <summary>
        /// Loads the project's active intervals. If requested, it then fills their child lists with
        /// one project-wide query per child kind instead of one query per interval.
        /// </summary>
        public static IList<CymeVik.Business.Intervals.Interval> GetIntervalList(Int32 projectId, Boolean includeChildEntities, SqlContext context)
        {
            using (var sqlContext = new SqlContext(context, false))
            {
                using( var db = GetDataContextForSelect( sqlContext ) )
                {
                    var intervals = CompiledQueryExecutor.Execute( db, LinqQuery.GetIntervalListQuery, projectId ).ToList();
                    // Child rows whose interval is not in this active list are skipped by the
                    // three matchers.
                    if (includeChildEntities)
                    {
                        AddReconciliations (projectId, intervals, sqlContext);
                        AddVariableSettings (projectId,intervals, sqlContext);
                        AddIntervalVariableGroups (projectId,intervals, sqlContext);
                    }
                    return intervals;
                }
            }
        }

        /// <summary>
        /// Runs dbo.IntervalDerivedDataSelect with ProjectId and a nullable IntervalId, and copies
        /// each row's columns onto a new IntervalDerivedData through SetProperties. A result with
        /// no rows gives an empty list, never null.
        /// </summary>
        public static IList<IntervalDerivedData> GetIntervalDerivedData(Int32 projectId, Int32? intervalId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.IntervalDerivedDataSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("IntervalId", intervalId ));
            var list = new List<IntervalDerivedData>();
            using (var sqlContext = new SqlContext(context, false))
            {
                sqlContext.InitializeCommand(command);
                using (var r = new SqlReader<IntervalDerivedData>(command))
                {
                    while (r.Read())
                    {
                        var entity = new IntervalDerivedData();
                        r.SetProperties(entity);
                        list.Add(entity);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// This wrapper and GetScreeningExpression differ only in the flag passed to
        /// GetGroupExpressionInternal, which picks the stored procedure.
        /// </summary>
        internal static DataEntryScript GetIntervalExpression(Int32 intervalId, SqlContext context)
        {
            return GetGroupExpressionInternal(intervalId, false, context);
        }

        internal static DataEntryScript GetScreeningExpression(Int32 intervalId, SqlContext context)
        {
            return GetGroupExpressionInternal(intervalId, true, context);
        }

        /// <summary>
        /// Returns null when no interval has the id, because FirstOrDefault over a string column
        /// defaults to null.
        /// </summary>
        public static string GetName(Int32 intervalId)
        {
            using (var db = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetNameQuery, intervalId);
            }
        }

        /// <summary>
        /// The rows come from OutputInterval, not Interval, and CreateInterval turns them into
        /// Interval objects in the query's final projection. LINQ to SQL evaluates that local
        /// method call in memory as each row is read.
        /// </summary>
        public static IList<CymeVik.Business.Intervals.Interval> GetOutputIntervalListAsInterval( Int32 outputIntervalGroupId)
        {
            using( var context = GetDataContextForSelect() )
            {
                return CompiledQueryExecutor.Execute( context, LinqQuery.GetOutputIntervalsAsIntervalsListQuery, outputIntervalGroupId ).ToList();
            }
        }

        /// <summary>
        /// Builds a detached Interval from an output interval. OutputIntervalId becomes IntervalId
        /// and the timing fields are copied. Both screening flags are set to false, the type to
        /// Fixed and the usage to FollowUpInterval. ProjectId and the other Interval members are
        /// not set here.
        /// </summary>
        private static Interval CreateInterval( OutputInterval outputInterval )
        {
            return new Interval
            {
                IntervalId = outputInterval.OutputIntervalId,
                DeterminesScreeningStatus = false,
                FromBaselineTimeUnit = outputInterval.FromBaselineTimeUnit,
                IntervalName = outputInterval.IntervalName,
                IntervalUsageTypeId = (int)IntervalUsageType.FollowUpInterval,
                IsBaseline = outputInterval.IsBaseline,
                IsFirstScreeningInterval = false,
                IntervalType = IntervalType.Fixed,
                MaxBeforeAfterTimeUnit = outputInterval.MaxBeforeAfterTimeUnit,
                MaxSecondsAfterInterval = outputInterval.MaxSecondsAfterInterval,
                MaxSecondsBeforeInterval = outputInterval.MaxSecondsBeforeInterval,
                MaxTimeUnitsAfterInterval = outputInterval.MaxTimeUnitsAfterInterval,
                MaxTimeUnitsBeforeInterval = outputInterval.MaxTimeUnitsBeforeInterval,
                SecondsFromBaseline = outputInterval.SecondsFromBaseline,
                TimeUnitsFromBaseline = outputInterval.TimeUnitsFromBaseline
            };
        }

        /// <summary>
        /// Returns the ids of this interval's variable groups that allow subjects to enter data.
        /// </summary>
        public static IList<int> GetSubjectEnteredVariableGroupIds(Int32 intervalId)
        {
            using( var context = GetDataContextForSelect() )
            {
                return CompiledQueryExecutor.Execute( context, LinqQuery.GetSubjectEnteredVariableGroupIdsQuery, intervalId ).ToList();
            }
        }

        /// <summary>
        /// Each reconciliation is matched to an interval by a linear scan, so the cost is rows
        /// times intervals: 20 rows over 5 intervals means up to 100 comparisons. SingleOrDefault
        /// throws if two list entries match the same key. A list is created only on the first
        /// match, so an interval with no rows keeps whatever Reconciliations value it already had.
        /// </summary>
        private static void AddReconciliations(Int32 projectId, IList<CymeVik.Business.Intervals.Interval> intervals, SqlContext context)
        {
            var reconciliations = IntervalCustomEntityDefinitionDAO.GetForProjectId (projectId, context);
            foreach (var entity in reconciliations)
            {
                var interval = intervals.SingleOrDefault (i => i.IntervalId == entity.CustomEntityDefinitionId);
                if (interval != null)
                {
                    if (interval.Reconciliations == null)
                    {
                        interval.Reconciliations = new List<IntervalCustomEntityDefinition>();
                    }
                    interval.Reconciliations.Add (entity);
                }
                
            } 
        }

        /// <summary>
        /// Matches settings the same way as AddReconciliations, keyed on the setting's IntervalId.
        /// An interval with no settings keeps the value it already had, which may be null.
        /// </summary>
        private static void AddVariableSettings(Int32 projectId, IList<CymeVik.Business.Intervals.Interval> intervals, SqlContext context)
        {
            var variableSettings = IntervalVariableSettingDAO.GetForProjectId(projectId, context);
            foreach (var entity in variableSettings)
            {
                var interval = intervals.SingleOrDefault(i => i.IntervalId == entity.IntervalId);
                if (interval != null)
                {
                    if( interval.IntervalVariableSettings == null )
                    {
                        interval.IntervalVariableSettings = new List<IntervalVariableSetting>();
                    }
                    interval.IntervalVariableSettings.Add(entity);
                }

            }

        }

        /// <summary>
        /// This works the same way as the two loaders above: variable groups whose interval is not
        /// in the list are skipped.
        /// </summary>
        private static void AddIntervalVariableGroups(Int32 projectId, IList<CymeVik.Business.Intervals.Interval> intervals, SqlContext context)
        {
            var variableSettings = IntervalVariableGroupDAO.GetProjectList(projectId, context);
            foreach (var variableGroup in variableSettings)
            {
                var interval = intervals.SingleOrDefault(i => i.IntervalId == variableGroup.IntervalId);
                if (interval == null) continue;
                if( interval.VariableGroups == null)
                {
                    interval.VariableGroups = new List<IntervalVariableGroup>();
                }
                interval.VariableGroups.Add(variableGroup);
            }
        }

        #region Partial Methods
        
        /// <summary>
        /// Always returns false, so the id-based Delete always continues with its default lookup
        /// and delete.
        /// </summary>
        static Boolean DeleteCustom( Int32 intervalId, SqlContext context ) { return false; }
        
        /// <summary>
        /// sourceMethod is not consulted; every caller gets the default options for its depth.
        /// </summary>
        static DataLoadOptions GetLoadOptions( string sourceMethod, Int32 childDepth)
        {
            return GetDefaultLoadOptions( childDepth );
        }
        
        /// <summary>
        /// Always returns false, so Save always takes the default insert or update path.
        /// </summary>
        static Boolean SaveCustom(Interval obj, SqlContext context) { return false; }

        #endregion Partial Methods
        
        /// <summary>
        /// Reads a data entry script and its variable aliases from one of two stored procedures:
        /// true selects the screening procedure and false the interval procedure. Only the first
        /// row of the first result set fills the script. When that set is empty, the method returns
        /// null and reads no aliases.
        /// </summary>
        private static DataEntryScript GetGroupExpressionInternal( int intervalId, bool screeningExpression,
                                                                   SqlContext context )
        {
            var command =
                SqlUtil.CreateSqlCommand( screeningExpression
                                              ? "dbo.ScreeningExpressionAndAliasesForDataEntrySelect"
                                              : "dbo.IntervalExpressionAndAliasesForDataEntrySelect" );

            command.Parameters.Add( SqlUtil.CreateIntParam( "IntervalId", intervalId ) );
            var script = new DataEntryScript();

            using( var sqlContext = new SqlContext( context, false ) )
            {
                sqlContext.InitializeCommand( command );
                using( var reader = command.ExecuteReader() )
                {
                    if( reader.Read() )
                    {
                        script.ExecutableExpression = SqlUtil.ReadStringValue( reader, "ExecutableExpression" );
                        script.ExecutableUserDefinedFunctions = SqlUtil.ReadStringValue( reader,
                                                                                         "ExecutableUserDefinedFunctions" );
                        script.HasAssignments = SqlUtil.ReadBit( reader, "HasAssignments" );
                        script.NeedToRecreate = SqlUtil.ReadBit( reader, "NeedToRecreate" );
                    }
                    else return null;

                    // Each row of the second result set adds one alias. When there is no second
                    // set, Aliases stays as the new script created it.
                    if( reader.NextResult() )
                    {
                        while( reader.Read() )
                        {
                            var alias = new DataEntryScriptAlias();
                            alias.AliasVariableId = SqlUtil.ReadIntValue( reader, "AliasVariableId" );
                            alias.VariableType = VariableType.GetByInt( SqlUtil.ReadIntValue( reader, "AliasVariableTypeId" ) );
                            alias.Alias = SqlUtil.ReadStringValue( reader, "VariableAlias" );
                            script.Aliases.Add( alias );
                        }
                    }
                }
            }
            return script;
        }

        /// <summary>
        /// Holds expression trees that are passed to CompiledQueryExecutor together with a data
        /// context and the arguments. Each one is static readonly, so a single instance serves
        /// every call.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<IntervalDataContext, Int32, Interval>> GetByKey =
                         ( db, intervalId ) => db.Interval.SingleOrDefault( alias => alias.IntervalId == intervalId );

            /// <summary>
            /// An interval qualifies when it belongs to the project, is not Fixed, has an
            /// EncounterSubjectCreateRuleId other than 0, and has at least one variable group that
            /// lets subjects enter data. The final Select only changes the element type to
            /// IInterval.
            /// </summary>
            internal static readonly Expression<Func<IntervalDataContext, Int32, IQueryable<IInterval>>> GetCreatableNonFixedIntervalsQuery =
                ( db, projectId ) =>
                    (
                        from iv in db.Interval
                        where iv.ProjectId == projectId
                              && iv.IntervalTypeId != (int)IntervalType.Fixed
                              && iv.EncounterSubjectCreateRuleId != ( Int32? )0
                        where db.IntervalVariableGroup.Any( ivg => ivg.IntervalId == iv.IntervalId && ivg.AllowSubjectsToEnterData )
                        select iv
                    )
                    .Select( v => ( CymeVik.Business.IntervalsNS.IInterval )v );

            /// <summary>
            /// Projects only the HistoryTrackingTypeId column, so no full Interval entity is
            /// materialized.
            /// </summary>
            internal static readonly Expression<Func<IntervalDataContext, Int32, Int32, Int32?>> GetHistoryTrackingTypeQuery =
                ( db, projectId, intervalId ) =>
                    (
                        from interval in db.Interval
                        where
                            interval.ProjectId == projectId
                            && interval.IntervalId == intervalId
                        select
                            interval.HistoryTrackingTypeId
                    )
                    .FirstOrDefault();

            /// <summary>
            /// Inactive intervals are filtered out here, which is why GetIntervalList never returns
            /// them.
            /// </summary>
            internal static readonly Expression<Func<IntervalDataContext, Int32, IQueryable<CymeVik.Business.Intervals.Interval>>> GetIntervalListQuery =
             ( db, projectId ) => 
                from interval in db.Interval
                where interval.ProjectId == projectId
                  && interval.IsActive
                select interval;

            internal static readonly Expression<Func<IntervalDataContext, Int32, string>> GetNameQuery =
            (db, intervalId) =>
                (
                    from alias in db.Interval
                    where alias.IntervalId == intervalId
                    select alias.IntervalName
                )
                .FirstOrDefault();

            internal static readonly Expression<Func<IntervalDataContext, Int32, IQueryable<int>>> GetSubjectEnteredVariableGroupIdsQuery =
                ( db, intervalId ) =>
                        from i in db.IntervalVariableGroup
                        where i.IntervalId == intervalId
                          && i.AllowSubjectsToEnterData
                        select i.VariableGroupId;

            /// <summary>
            /// CreateInterval is a local method, so this projection runs in memory on rows filtered
            /// in SQL by OutputIntervalGroupId.
            /// </summary>
            internal static readonly Expression<Func<IntervalDataContext, Int32, IQueryable<CymeVik.Business.Intervals.Interval>>>
                GetOutputIntervalsAsIntervalsListQuery =
                    ( db, outputIntervalGroupId ) =>
                        from oi in db.OutputInterval
                        where oi.OutputIntervalGroupId == outputIntervalGroupId
                        select CreateInterval( oi );

            /// <summary>
            /// The cast to Int32? lets SingleOrDefault return null rather than 0 when no interval
            /// is flagged.
            /// </summary>
            internal static readonly Expression<Func<IntervalDataContext, Int32, Int32?>> GetForAnonymousDataEntryIntervalIdQuery =
                ( db, projectId) =>
                    (
                        from interval in db.Interval
                        where
                            interval.ProjectId == projectId
                            && interval.ForAnonymousDataEntry
                        select (Int32?)interval.IntervalId
                    )
                    .SingleOrDefault();
        }
    }
}
