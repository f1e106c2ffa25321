/*
 * Loads, saves, deletes and copies a data set together with its intervals, output variables, input
 * variables, recoded values and recoded value elements, using LINQ to SQL data contexts and stored
 * procedures. Saving walks the entity graph from the top down and queues inserts and attaches on
 * one context, then submits them. It then deletes the entities collected from the Deleted lists,
 * children before parents, with one submit each. Update contexts can share a caller's SqlContext
 * connection and transaction, while select contexts turn off object tracking and use cached
 * DataLoadOptions to bring children in eagerly. Deleting by id runs dbo.DataSetDelete, and copying
 * runs dbo.DataSetCopy; helper queries then map old output-variable and recoded-value ids to their
 * copies.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Common;
using System.Data;
using System.Linq.Expressions;
using System.Linq;
using SpreadsheetGear;
using SpreadsheetGear.Data;
using CymeVik.Business.Core;
using CymeVik.Business.DataSets;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Business.Data.Dao.DataSets
{
    using DataSet = CymeVik.Business.DataSets.DataSet;
    /// <summary>
    /// Declares no fields of its own; the only shared state is the DataLoadOptions instances it
    /// stores in and reads from LoadOptionsCache.
    /// </summary>
    public static class DataSetDAO  
    {
        /// <summary>
        /// Deletes the specified DataSet. This is a work around for the lack of delete cascade in the
        /// original data model (this data model has delete cascade).
        /// </summary>
        public static void Delete(int dataSetId, SqlContext context = null)
        {
            // DeleteCustom runs dbo.DataSetDelete with the id, on a context bound to the caller's
            // connection and transaction when one is given, and then returns true, so the call
            // ends here.
            if (DeleteCustom(dataSetId, context))
            {
                return;
            }

            DataSet dataSet = GetByKey(dataSetId, Int32.MaxValue);
            if (dataSet == null)
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteDataSet(dataSet, deletedEntities);

            SqlContext sqlContext = new SqlContext(context);
            try
            {
                using (DataSetDataContext dataContext = GetDataContextForUpdate(sqlContext))
                {
                    DeleteEntityList(dataContext, deletedEntities);
                }
            }
            catch (Exception exception)
            {
                sqlContext.HandleException(exception);
            }
            finally
            {
                sqlContext?.Dispose();
            }
        }

        /// <summary>
        /// Deletes exactly the graph held in memory: the loaded intervals, output variables and
        /// their descendants, plus whatever sits in the Deleted lists, are queued, and rows not
        /// present in the graph are not queued by this method.
        /// </summary>
        public static void Delete(DataSet entity, SqlContext context = null)
        {
            // The whole list is built before any data context is opened, so walking the graph
            // finishes before the database is touched.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteDataSet(entity, deletedEntities);

            // Built from the caller's context, which may be null; the update context below takes
            // its connection and transaction from this object.
            SqlContext sqlContext = new SqlContext(context);
            try
            {
                using (DataSetDataContext dataContext = GetDataContextForUpdate(sqlContext))
                {
                    DeleteEntityList(dataContext, deletedEntities);
                }
            }
            catch (Exception exception)
            {
                // Exceptions go to HandleException rather than being rethrown here, so whether the
                // caller sees them depends on that method.
                sqlContext?.HandleException(exception);
            }
            finally
            {
                sqlContext?.Dispose();
            }
        }

        #region Delete entities

        /// <summary>
        /// Walks the list in its enumeration order; each data set adds all of its descendants to
        /// the list before it adds itself.
        /// </summary>
        internal static void DeleteDataSetList(IEnumerable<DataSet> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSet entity in list)
            {
               DeleteDataSet(entity, deletedEntities);
            }
        }

        internal static void DeleteDataSet(DataSet entity, List<PersistenceBase> deletedEntities)
        {
            DeleteDataSetIntervalList(entity.DeletedDataSetIntervalList, deletedEntities);
            DeleteDataSetIntervalList(entity.DataSetIntervalList, deletedEntities);

            DeleteDataSetOutputVariableList(entity.DeletedDataSetOutputVariableList, deletedEntities);
            DeleteDataSetOutputVariableList(entity.DataSetOutputVariableList, deletedEntities);

            deletedEntities.Add(entity);
        }

        internal static void DeleteDataSetIntervalList(IEnumerable<DataSetInterval> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSetInterval entity in list)
            {
               DeleteDataSetInterval(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Intervals have no children in this graph, so each one is queued as it is.
        /// </summary>
        internal static void DeleteDataSetInterval(DataSetInterval entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }

        internal static void DeleteDataSetOutputVariableList(IEnumerable<DataSetOutputVariable> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSetOutputVariable entity in list)
            {
               DeleteDataSetOutputVariable(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Applies the same child-first rule one level down: input variables, then recoded values
        /// with their elements, come before the output variable itself.
        /// </summary>
        internal static void DeleteDataSetOutputVariable(DataSetOutputVariable entity, List<PersistenceBase> deletedEntities)
        {
            DeleteDataSetInputVariableList(entity.DeletedDataSetInputVariableList, deletedEntities);
            DeleteDataSetInputVariableList(entity.DataSetInputVariableList, deletedEntities);

            DeleteRecodedVariableValueList(entity.DeletedRecodedVariableValueList, deletedEntities);
            DeleteRecodedVariableValueList(entity.RecodedVariableValueList, deletedEntities);

            deletedEntities.Add(entity);
        }

        internal static void DeleteDataSetInputVariableList(IEnumerable<DataSetInputVariable> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSetInputVariable entity in list)
            {
               DeleteDataSetInputVariable(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Input variables are leaves here and are queued directly.
        /// </summary>
        internal static void DeleteDataSetInputVariable(DataSetInputVariable entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }

        internal static void DeleteRecodedVariableValueList(IEnumerable<RecodedVariableValue> list, List<PersistenceBase> deletedEntities)
        {
            foreach (RecodedVariableValue entity in list)
            {
               DeleteRecodedVariableValue(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Elements, both deleted and live, are queued ahead of the recoded value that holds them.
        /// </summary>
        internal static void DeleteRecodedVariableValue(RecodedVariableValue entity, List<PersistenceBase> deletedEntities)
        {
            DeleteRecodedVariableValueElementList(entity.DeletedRecodedVariableValueElementList, deletedEntities);
            DeleteRecodedVariableValueElementList(entity.RecodedVariableValueElementList, deletedEntities);

            deletedEntities.Add(entity);
        }

        internal static void DeleteRecodedVariableValueElementList(IEnumerable<RecodedVariableValueElement> list, List<PersistenceBase> deletedEntities)
        {
            foreach (RecodedVariableValueElement entity in list)
            {
               DeleteRecodedVariableValueElement(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Elements are the deepest level of the graph, so nothing is queued before them.
        /// </summary>
        internal static void DeleteRecodedVariableValueElement(RecodedVariableValueElement entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }

        #endregion
        #region Save entities

        public static void Save(DataSet entity, SqlContext context = null)
        {
            // SaveCustom performs the whole save, including the workspace-project link, and
            // returns true, so Save returns here.
            if (SaveCustom(entity, context))
            {
                return;
            }

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			SqlContext sqlContext = new SqlContext(context);
			try
			{
                using (DataSetDataContext dataContext = GetDataContextForUpdate(sqlContext))
                {
                    SaveDataSet(dataContext, entity, deletedEntities);
                    dataContext.SubmitChanges();

                    DeleteEntityList(dataContext, deletedEntities);
                }

                entity.Reset();
            }
			catch (Exception exception)
			{
                sqlContext?.HandleException(exception);
            }
            finally
            {
                sqlContext?.Dispose();
            }
        }
        
        /// <summary>
        /// Only queues work on the given context. Nothing reaches the database until the caller
        /// calls SubmitChanges and then DeleteEntityList with the same deletedEntities list.
        /// </summary>
        public static void SaveDataSetList(DataSetDataContext context, EntitySet<DataSet> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSet entity in list)
            {
               SaveDataSet(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// IsInsert chooses between InsertOnSubmit for new rows and Attach for existing ones.
        /// Attach with IsModified true makes the context send an UPDATE on submit, while false
        /// attaches the row as unchanged, so no statement is sent for it. Children are handled the
        /// same way below, and Deleted-list entries are only collected into deletedEntities, not
        /// queued on the context.
        /// </summary>
        internal static void SaveDataSet(DataSetDataContext context, DataSet entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.DataSet.InsertOnSubmit(entity); 
            }
            else
            {
                context.DataSet.Attach(entity, entity.IsModified);
            }

            // Live intervals are saved before the deleted ones are collected. Because collected
            // deletes run only after SubmitChanges, removed children are deleted after the
            // parent's insert or update has gone through.
            SaveDataSetIntervalList(context, entity.DataSetIntervalList, deletedEntities);	
            foreach (DataSetInterval deletedEntity in entity.DeletedDataSetIntervalList)
            {
                DeleteDataSetInterval(deletedEntity, deletedEntities);	
            }
            SaveDataSetOutputVariableList(context, entity.DataSetOutputVariableList, deletedEntities);	
            foreach (DataSetOutputVariable deletedEntity in entity.DeletedDataSetOutputVariableList)
            {
                DeleteDataSetOutputVariable(deletedEntity, deletedEntities);	
            }
        }
        /// <summary>
        /// Applies the insert-or-attach rule to each interval; intervals have no children to
        /// follow.
        /// </summary>
        public static void SaveDataSetIntervalList(DataSetDataContext context, EntitySet<DataSetInterval> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSetInterval entity in list)
            {
               SaveDataSetInterval(context, entity, deletedEntities);
            }
        }

        internal static void SaveDataSetInterval(DataSetDataContext context, DataSetInterval entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.DataSetInterval.InsertOnSubmit(entity); 
            }
            else
            {
                context.DataSetInterval.Attach(entity, entity.IsModified);
            }
        }
        public static void SaveDataSetOutputVariableList(DataSetDataContext context, EntitySet<DataSetOutputVariable> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSetOutputVariable entity in list)
            {
               SaveDataSetOutputVariable(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// After the output variable itself, this recurses into its input variables and recoded
        /// values. Deleted recoded values go through DeleteRecodedVariableValue, so their elements
        /// enter deletedEntities ahead of them.
        /// </summary>
        internal static void SaveDataSetOutputVariable(DataSetDataContext context, DataSetOutputVariable entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.DataSetOutputVariable.InsertOnSubmit(entity); 
            }
            else
            {
                context.DataSetOutputVariable.Attach(entity, entity.IsModified);
            }

            SaveDataSetInputVariableList(context, entity.DataSetInputVariableList, deletedEntities);	
            foreach (DataSetInputVariable deletedEntity in entity.DeletedDataSetInputVariableList)
            {
                DeleteDataSetInputVariable(deletedEntity, deletedEntities);	
            }
            SaveRecodedVariableValueList(context, entity.RecodedVariableValueList, deletedEntities);	
            foreach (RecodedVariableValue deletedEntity in entity.DeletedRecodedVariableValueList)
            {
                DeleteRecodedVariableValue(deletedEntity, deletedEntities);	
            }
        }
        public static void SaveDataSetInputVariableList(DataSetDataContext context, EntitySet<DataSetInputVariable> list, List<PersistenceBase> deletedEntities)
        {
            foreach (DataSetInputVariable entity in list)
            {
               SaveDataSetInputVariable(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Input variables are leaves, so only the insert-or-attach choice applies.
        /// </summary>
        internal static void SaveDataSetInputVariable(DataSetDataContext context, DataSetInputVariable entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.DataSetInputVariable.InsertOnSubmit(entity); 
            }
            else
            {
                context.DataSetInputVariable.Attach(entity, entity.IsModified);
            }
        }
        public static void SaveRecodedVariableValueList(DataSetDataContext context, EntitySet<RecodedVariableValue> list, List<PersistenceBase> deletedEntities)
        {
            foreach (RecodedVariableValue entity in list)
            {
               SaveRecodedVariableValue(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Same pattern one level deeper: the recoded value is queued first, then its elements, and
        /// deleted elements are collected for the later delete pass.
        /// </summary>
        internal static void SaveRecodedVariableValue(DataSetDataContext context, RecodedVariableValue entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.RecodedVariableValue.InsertOnSubmit(entity); 
            }
            else
            {
                context.RecodedVariableValue.Attach(entity, entity.IsModified);
            }

            SaveRecodedVariableValueElementList(context, entity.RecodedVariableValueElementList, deletedEntities);	
            foreach (RecodedVariableValueElement deletedEntity in entity.DeletedRecodedVariableValueElementList)
            {
                DeleteRecodedVariableValueElement(deletedEntity, deletedEntities);	
            }
        }
        public static void SaveRecodedVariableValueElementList(DataSetDataContext context, EntitySet<RecodedVariableValueElement> list, List<PersistenceBase> deletedEntities)
        {
            foreach (RecodedVariableValueElement entity in list)
            {
               SaveRecodedVariableValueElement(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Elements are the last level; the deletedEntities argument is passed through but nothing
        /// is added here.
        /// </summary>
        internal static void SaveRecodedVariableValueElement(DataSetDataContext context, RecodedVariableValueElement entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.RecodedVariableValueElement.InsertOnSubmit(entity); 
            }
            else
            {
                context.RecodedVariableValueElement.Attach(entity, entity.IsModified);
            }
        }

        #endregion
        #region Data Access
        
        /// <summary>
        /// Attaches each entity as unchanged to the table for its runtime type, marks it for
        /// deletion and submits at once, so rows go one statement at a time in list order. The
        /// child-first order built by the Delete methods keeps a parent row from being deleted
        /// before the rows under it. Attach throws if this context already tracks an entity with
        /// the same key, so the entities passed in must not also be inserted or attached on this
        /// context. An empty list submits nothing.
        /// </summary>
        internal static void DeleteEntityList(DataSetDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }
        
        /// <summary>
        /// childDepth sets how many levels of children are loaded eagerly, capped at 3 by
        /// GetDefaultLoadOptions. The select context has tracking off, so deeper levels are not
        /// loaded lazily later. Returns null when no data set has the id, because the query uses
        /// FirstOrDefault.
        /// </summary>
        public static DataSet GetByKey(int dataSetId, int childDepth)
        {
            using (DataSetDataContext context = GetDataContextForSelect())
            {
               // LoadOptions has to be assigned before the first query on the context runs,
               // because LINQ to SQL refuses to change it afterwards.
               context.LoadOptions = GetLoadOptions(nameof(GetByKey), childDepth);
               return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, dataSetId);
            }
        }
        #endregion

        #region Data Context Creation

        /// <summary>
        /// Clamps the depth to 3, the deepest level of this graph; zero or a negative depth gives
        /// options with no LoadWith at all. Example: depth 2 loads a data set's intervals and
        /// output variables, then each output variable's input variables and recoded values, but
        /// not the recoded value elements, and Int32.MaxValue behaves like 3.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth > 3) childDepth = 3;
            // The cache key pairs the class name with the clamped depth, so every depth of 3 or
            // more shares one entry.
            DataLoadOptions loadOptions = LoadOptionsCache.Get(nameof(DataSetDAO), childDepth);
            if (loadOptions != null) return loadOptions;

            loadOptions = new DataLoadOptions();
            if (childDepth >= 1)
            {
                loadOptions.LoadWith<DataSet>(level1 => level1.DataSetIntervalList);
                loadOptions.LoadWith<DataSet>(level1 => level1.DataSetOutputVariableList);
            }
            if (childDepth >= 2)
            {
                loadOptions.LoadWith<DataSetOutputVariable>(level2 => level2.DataSetInputVariableList);
                loadOptions.LoadWith<DataSetOutputVariable>(level2 => level2.RecodedVariableValueList);
            }
            if (childDepth >= 3)
            {
                loadOptions.LoadWith<RecodedVariableValue>(level3 => level3.RecodedVariableValueElementList);
            }

            // The instance returned by Add is the one used, so callers get whatever the cache
            // holds under this key.
            loadOptions = LoadOptionsCache.Add(nameof(DataSetDAO), childDepth, loadOptions);
            return loadOptions;
        }

        /// <summary>
        /// Deferred loading is off, so touching an unloaded association does not start a query
        /// while changes are being prepared. Object tracking stays on because these contexts submit
        /// changes.
        /// </summary>
        private static DataSetDataContext GetDataContextForUpdate()
        {
            DataSetDataContext dataContext = new DataSetDataContext();
            dataContext.DeferredLoadingEnabled = false;
            return dataContext;
        }

        /// <summary>
        /// With a SqlContext, the data context runs on its connection and joins its transaction, so
        /// submits commit or roll back with the caller's other work. A null SqlContext falls back
        /// to a context created with the default constructor.
        /// </summary>
        private static DataSetDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null) return GetDataContextForUpdate();
            DataSetDataContext dataContext = new DataSetDataContext(sqlContext.Connection);
            dataContext.Transaction = sqlContext.Transaction;
            dataContext.DeferredLoadingEnabled = false;
            return dataContext;
        }

        /// <summary>
        /// With object tracking off, the context is read-only: changes cannot be submitted through
        /// it, and deferred loading is treated as off, so only LoadWith options bring children in.
        /// </summary>
        private static DataSetDataContext GetDataContextForSelect()
        {
            DataSetDataContext dataContext = new DataSetDataContext();
            dataContext.ObjectTrackingEnabled = false;
            return dataContext;
        }

        /// <summary>
        /// Same read-only setup as above, but the data context uses the caller's connection and
        /// transaction, so its reads see that transaction's uncommitted rows.
        /// </summary>
        private static DataSetDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null) return GetDataContextForSelect();

            DataSetDataContext dataContext = new DataSetDataContext(sqlContext.Connection);
            dataContext.Transaction = sqlContext.Transaction;

            dataContext.ObjectTrackingEnabled = false;
            return dataContext;
        }


        #endregion

        /// <summary>
        /// Runs dbo.DataSetCopy on its own connection from SqlConnectionFactory, outside any caller
        /// transaction, and returns the NewDataSetId output value. A null workspaceId is passed
        /// through as a nullable parameter.
        /// </summary>
        public static int Copy(int dataSetIdToCopy, int? workspaceId)
        {
            SqlCommand sqlCommand = GetCopyDataSetCommand(dataSetIdToCopy, workspaceId);
            SqlConnection sqlConnection = SqlConnectionFactory.Instance.Connection;
            sqlCommand.Connection = sqlConnection;
            try
            {
                sqlConnection.Open();
                sqlCommand.ExecuteNonQuery();
                // Output parameters are filled only once ExecuteNonQuery has completed, so the new
                // id is read after it.
                return SqlUtil.GetIntFromOutputParameter(sqlCommand, "NewDataSetId");
            }
            catch (SqlException sqlException)
            {
                // If HandleSqlException returns instead of throwing, the finally block closes the
                // connection and control reaches the throw below. Other exception types propagate
                // after the connection is closed.
                SqlUtil.HandleSqlException(sqlException);
            }
            finally
            {
                sqlConnection.Close();
            }

            throw new Exception("Encountered error copying dataset: " + dataSetIdToCopy);
        }

        /// <summary>
        /// Uses the caller's connection and transaction and leaves opening, closing and error
        /// handling to the caller; ExecuteNonQuery fails if that connection is not open.
        /// </summary>
        internal static int Copy(SqlContext sqlContext, int dataSetIdToCopy, int? workspaceId)
        {
            SqlCommand sqlCommand = GetCopyDataSetCommand(dataSetIdToCopy, workspaceId);
            sqlCommand.Connection = sqlContext.Connection;
            sqlCommand.Transaction = sqlContext.Transaction;
            sqlCommand.ExecuteNonQuery();
            return SqlUtil.GetIntFromOutputParameter(sqlCommand, "NewDataSetId");
        }

        /// <summary>
        /// Pairs output variables of the two data sets by equal DataExportName and appends (old id,
        /// new id) to mapping. Example: variable 101 "Age" in data set 10 and variable 201 "Age" in
        /// data set 20 add (101, 201). A name with no partner adds nothing, and a name shared by
        /// several variables in one set adds every combination.
        /// </summary>
        internal static void AddOutputVariableIdMappingFromDataSetCopy(WorkspaceDataContext context, int fromDataSetId, int toDataSetId, ICollection<KeyValuePair<int, int>> mapping)
        {
            foreach (KeyValuePair<int, int> kvp in CompiledQueryExecutor.Execute(context, LinqQuery.GetOutputVariableIdMapping, fromDataSetId, toDataSetId))
            {
                mapping.Add(kvp);
            }
        }

        /// <summary>
        /// Finds the recoded value under newOutputVariableId that has the same
        /// RecodedVariableValueMember as the original value, and returns null when none does.
        /// </summary>
        public static int? GetCopiedRecodedVariableValueId(int fromRecodedVariableValueId, int newOutputVariableId, SqlContext sqlContext)
        {
            using (DataSetDataContext dataContext = GetDataContextForSelect(sqlContext))
            {
                int id = CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetCopiedRecodedVariableValueIdQuery, fromRecodedVariableValueId, newOutputVariableId);
                // The query returns 0 when no copied value matches, and that 0 becomes null here.
                return id != 0 ? id : default(int?);
            }
        }

        /// <summary>
        /// Builds a read-only graph in steps. First it loads the data set with its intervals and
        /// its output variables ordered by DisplayOrder. Then it fetches input variables and
        /// recoded values separately and hands them to the data set, and for workspace data sets it
        /// adds has-data flags. Returns null when the id matches no data set.
        /// </summary>
        public static DataSet GetDataSet(int dataSetId)
        {
            // All queries below share this SqlContext's connection; it is disposed after the data
            // context, because nested using blocks unwind in reverse order.
            using (SqlContext sqlContext = new SqlContext(false))
            {

            using (DataSetDataContext dataContext = GetDataContextForSelect(sqlContext))
            {
                // Options must be set before the first query on this context runs.
                dataContext.LoadOptions = GetLoadOptionsForDataSetQuery();

                // Retrieve the entire data set
                DataSet dataSet = CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetDataSetQuery, dataSetId);
                if (dataSet == null)
                {
                    return null;
                }

                // Retrieve input variables
                IEnumerable<DataSetInputVariableRecord> inputVariableRecords = dataContext.DataSetInputVariableListSelect(dataSetId);

                // Retrieve recoded variable values
                List<RecodedVariableValue> recodedVariableValues = CompiledQueryExecutor.Execute(
                    dataContext, LinqQuery.GetRecodedVariableValues, dataSetId).ToList();

                // Retrieve business rule has data flags
                List<HasDataMappingElement> outputVariableHasData = null;
                List<HasDataMappingElement> recodedVariableHasData = null;
                // Has-data flags are looked up only for data sets that belong to a workspace;
                // otherwise both lists stay null and are passed on as null.
                if (dataSet.WorkspaceId != null)
                {
                    outputVariableHasData = CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetOutputVariableHasData, dataSet.DataSetId).ToList();
                    recodedVariableHasData = CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetRecodedVariableHasData, dataSet.DataSetId).ToList();
                }

                // Data sets in multiple workspaces + MRU cache => caching is invalid; it's okay to add
                // the entities because we never store this query graph.

                // Add input variables
                foreach (DataSetInputVariableRecord inputVariable in inputVariableRecords)
                {
                    // Each record is turned into an entity by CreateDataSetInputVariable before
                    // being handed to the data set.
                    dataSet.AddInputVariableToOutputVariable(inputVariable.CreateDataSetInputVariable());
                }

                // Add recoded variable values
                foreach (RecodedVariableValue recodedVariableValue in recodedVariableValues)
                {
                    // These recoded values arrive with their elements, because
                    // GetLoadOptionsForDataSetQuery sets LoadWith on
                    // RecodedVariableValueElementList for this same context.
                    dataSet.AddRecodedValueToOutputVariable(recodedVariableValue);
                }

                // Receives the flag lists built above, which are null for data sets outside a
                // workspace.
                DataSetUtils.AddHasDataToOutputVariableAndRecodedVariableValue(dataSet, outputVariableHasData, recodedVariableHasData);

                return dataSet;
            }
            }
        }

        /// <summary>
        /// Example: project 7 has three data sets, one of them in a workspace; includeWorkspace
        /// true returns 3, false returns 2.
        /// </summary>
        public static int GetDataSetCount(int projectId, bool includeWorkspace, SqlContext sqlContext = null)
        {
            using (DataSetDataContext dataContext = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetDataSetCountQuery, projectId, includeWorkspace);
            }
        }

        /// <summary>
        /// Returns only data sets with no workspace. No LoadOptions are set, so their child lists
        /// are not loaded, and ToList runs the query before the context is disposed.
        /// </summary>
        public static List<DataSet> GetDataSetList(int projectId)
        {
            using (DataSetDataContext dataContext = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetDataSetListQuery, projectId).ToList();
            }
        }

        /// <summary>
        /// First throws InvalidOperationException when no data set has the id, rather than
        /// returning null.
        /// </summary>
        public static string GetDataSetName(int dataSetId)
        {
            using (DataSetDataContext dataContext = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetDataSetNameQuery, dataSetId);
            }
        }

        /// <summary>
        /// Reads with ReadUncommitted isolation, so the lookup does not wait on writers' locks and
        /// can see rows that are not yet committed.
        /// </summary>
        public static List<UsingEntityWithParent> GetDataSetOutputVariableWhereUsed(int dataSetOutputVariableId)
        {
            using (SqlContext sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted))
            {
                using (WorkspaceDataContext context = WorkspaceDAO.GetWorkspaceDataContextForSelect(sqlContext))
                {
                    return CompiledQueryExecutor.Execute(context, LinqQuery.GetOutputVariableWhereUsed, dataSetOutputVariableId).ToList();
                }
            }
        }

        /// <summary>
        /// Calls dbo.DataSetProjectIdSelect on its own connection. If the procedure returns no row,
        /// ExecuteScalar yields null and the unboxing cast throws.
        /// </summary>
        public static int GetProjectIdFromDataSet(int dataSetId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DataSetProjectIdSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();

            try
            {
                return (int) command.ExecuteScalar();
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Runs on the caller's context, so the returned graph depends on whatever LoadOptions and
        /// tracking that context has.
        /// </summary>
        internal static DataSet GetDataSetObject(DataSetDataContext context, int dataSetId)
        {
            return CompiledQueryExecutor.Execute(context, LinqQuery.GetDataSetQuery, dataSetId);
        }

        /// <summary>
        /// Builds the copy command without a connection. NewDataSetId starts at 0 and is the
        /// parameter that GetIntFromOutputParameter reads back after execution.
        /// </summary>
        private static SqlCommand GetCopyDataSetCommand(int dataSetIdToCopy, int? workspaceId)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.DataSetCopy");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetIdToCopy", dataSetIdToCopy, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("WorkspaceId", workspaceId, false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("NewDataSetId", 0, true));               
            return sqlCommand;                  
        }      

        #region Linq Queries

        /// <summary>
        /// AssociateWith makes each data set's output variables load in DisplayOrder order, and
        /// intervals are associated without a filter. The ".CustomQuery" suffix keeps this cache
        /// entry apart from the depth-based entries stored under the plain class name, including
        /// the one for depth 0.
        /// </summary>
        private static DataLoadOptions GetLoadOptionsForDataSetQuery()
        {
            DataLoadOptions result = LoadOptionsCache.Get(nameof(DataSetDAO) + ".CustomQuery", 0);
            if (result != null) return result;

            result = new DataLoadOptions();
            result.AssociateWith<DataSet>(ds => ds.DataSetIntervalList);
            result.AssociateWith<DataSet>(ds => ds.DataSetOutputVariableList.OrderBy(i => i.DisplayOrder));

            result.LoadWith<DataSet>(ds => ds.DataSetIntervalList);
            result.LoadWith<DataSet>(ds => ds.DataSetOutputVariableList);
            result.LoadWith<RecodedVariableValue>(rv => rv.RecodedVariableValueElementList);

            result = LoadOptionsCache.Add(nameof(DataSetDAO) + ".CustomQuery", 0, result);
            return result;
        }


        #region Custom Delete

        /// <summary>
        /// Runs the procedure on an update context built from the caller's SqlContext, or on a
        /// default context when that is null, and reports true to its caller.
        /// </summary>
        private static bool DeleteCustom(int dataSetId, SqlContext context)
        {
            using (DataSetDataContext dataContext = GetDataContextForUpdate(context))
            {
                dataContext.ExecuteCommand(@"EXEC dbo.DataSetDelete @DataSetId={0}", dataSetId);
            }

            return true;
        }

        #endregion
        #region Custom Load Options

        /// <summary>
        /// The result depends only on childDepth; every caller gets the depth-based default
        /// options.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        #endregion
        #region Custom Save

        /// <summary>
        /// Saves in three stages on one update context. It queues the whole graph and submits it,
        /// deletes the collected entities one by one, and, for a data set in a workspace, calls
        /// WorkspaceProjectInsertIfNotExists with the workspace and project ids. Reset runs only
        /// when all of that finished without an exception; on failure HandleException receives the
        /// exception instead. The method returns true in both cases.
        /// </summary>
        private static bool SaveCustom(DataSet dataSet, SqlContext context)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            SqlContext sqlContext = new SqlContext(context);
            try
            {
                using (DataSetDataContext dataContext = GetDataContextForUpdate(sqlContext))
                {
                    SaveDataSet(dataContext, dataSet, deletedEntities);
                    // Inserts and updates are submitted before any delete, so a child taken out of
                    // a list is removed only after its parent's row has been written.
                    dataContext.SubmitChanges();
                    DeleteEntityList(dataContext, deletedEntities);

                    // Insert workspace project
                    if (dataSet.WorkspaceId != null)
                    {
                        dataContext.WorkspaceProjectInsertIfNotExists(dataSet.WorkspaceId, dataSet.ProjectId);
                    }
                }

                dataSet.Reset();
            }
            catch (Exception ex)
            {
                sqlContext?.HandleException(ex);
            }
            finally
            {
                sqlContext?.Dispose();
            }

            return true;
        }

        #endregion

        #region Compiled Linq Queries
            
        /// <summary>
        /// Holds the expression trees that CompiledQueryExecutor runs with a context and the listed
        /// arguments.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// Returns null for an unknown id through FirstOrDefault.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, DataSet>> GetByKey =
                (context, dataSetId) => context.DataSet.FirstOrDefault(ds => ds.DataSetId == dataSetId);

            /// <summary>
            /// Selects only a project's data sets that have no workspace.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<DataSet>>> GetDataSetListQuery =
                (context, projectId) =>
                    from ds in context.DataSet
                    where ds.ProjectId == projectId
                        && ds.WorkspaceId == null
                    select ds;

            /// <summary>
            /// includeWorkspace true drops the workspace filter, so workspace data sets are counted
            /// too.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, bool, int>> GetDataSetCountQuery =
                (context, projectId, includeWorkspace) =>
                    (from ds in context.DataSet
                    where ds.ProjectId == projectId
                        && (includeWorkspace || ds.WorkspaceId == null)
                    select ds).Count();

            internal static readonly Expression<Func<DataSetDataContext, int, DataSet>> GetDataSetQuery =
                (context, dataSetId) =>
                    context.DataSet.FirstOrDefault(ds => ds.DataSetId == dataSetId);

            /// <summary>
            /// Projects only the name column, so no entity is materialized.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, string>> GetDataSetNameQuery =
                (context, dataSetId) =>
                    (from ds in context.DataSet
                    where ds.DataSetId == dataSetId
                    select ds.DataSetName).First();

            /// <summary>
            /// Self-join on DataExportName between the two data sets' output variables, giving one
            /// pair per matching name combination.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<KeyValuePair<int, int>>>>
                    GetOutputVariableIdMapping =
                (context, fromId, toId) =>
                    from fromVariable in context.DataSetOutputVariable
                    join toVariable in context.DataSetOutputVariable on fromVariable.DataExportName equals toVariable.DataExportName
                    where fromVariable.DataSetId == fromId && toVariable.DataSetId == toId
                    select new KeyValuePair<int, int>(fromVariable.DataSetOutputVariableId, toVariable.DataSetOutputVariableId);

            /// <summary>
            /// Casting to int? lets FirstOrDefault return null when nothing matches, which ?? turns
            /// into 0. Example: if original value 55 and value 301 under new variable 201 share a
            /// RecodedVariableValueMember, the query returns 301.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, int, int>>
                    GetCopiedRecodedVariableValueIdQuery =
                (context, fromRecodedVariableValueId, newOutputVariableId) =>
                    (from fromValue in context.RecodedVariableValue
                     join copiedValue in context.RecodedVariableValue on fromValue.RecodedVariableValueMember equals copiedValue.RecodedVariableValueMember
                     where fromValue.RecodedVariableValueId == fromRecodedVariableValueId && copiedValue.DataSetOutputVariableId == newOutputVariableId
                     select (int?)copiedValue.RecodedVariableValueId).FirstOrDefault() ?? 0;

            /// <summary>
            /// An output variable counts as having data when any data view item definition,
            /// group-by entry or item filter refers to it.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<HasDataMappingElement>>> GetOutputVariableHasData =
                    (context, dataSetId) =>
                        context.DataSetOutputVariable.Where(o => o.DataSetId == dataSetId).Select(o => new HasDataMappingElement(o.DataSetOutputVariableId,
                            context.DataViewItemDefinition.Any(i => i.DataSetOutputVariableId == o.DataSetOutputVariableId) ||
                            context.GroupByOutputVariable.Any(g => g.DataSetOutputVariableId == o.DataSetOutputVariableId) ||
                            context.DataViewItemDefinitionFilterOutputVariable.Any(f => f.DataSetOutputVariableId == o.DataSetOutputVariableId)));

            /// <summary>
            /// A recoded value counts as having data when any data view item definition refers to
            /// it; the int? cast matches the nullable column it is compared with.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<HasDataMappingElement>>> GetRecodedVariableHasData =
                    (context, dataSetId) =>
                        from o in context.RecodedVariableValue
                        join ov in context.DataSetOutputVariable on o.DataSetOutputVariableId equals ov.DataSetOutputVariableId
                        where ov.DataSetId == dataSetId
                        select new HasDataMappingElement(o.RecodedVariableValueId, context.DataViewItemDefinition.Any(i => i.RecodedVariableValueId == (int?)o.RecodedVariableValueId));

            /// <summary>
            /// Returns each data view that uses the output variable through an item, a group-by or
            /// an item filter, once per view. The child part of each result is filled with -1, an
            /// empty name and EntityType.UnKnown, and the view's id and Code fill the parent part.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetOutputVariableWhereUsed =
                (context, id) =>
                    from dv in context.DataViewDefinition
                    where context.DataViewItemDefinition.Any(i => i.DataViewDefinitionId == dv.DataViewDefinitionId && i.DataSetOutputVariableId == id) ||
                        context.GroupByOutputVariable.Any(g => g.DataViewDefinitionId == (int?)dv.DataViewDefinitionId && g.DataSetOutputVariableId == id) ||
                        context.DataViewItemDefinitionFilterOutputVariable.Any(f => f.DataSetOutputVariableId == id &&
                            context.DataViewItemDefinition.Any(i => i.DataViewItemDefinitionId == f.DataViewItemDefinitionId && i.DataViewDefinitionId == dv.DataViewDefinitionId))
                    select new UsingEntityWithParent(-1, "", CymeVik.Common.Core.Enums.EntityType.UnKnown, dv.DataViewDefinitionId, dv.Code, CymeVik.Common.Core.Enums.EntityType.DataView);

            /// <summary>
            /// Finds recoded values through their output variable, because the values themselves
            /// are linked to the data set only through that join.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<RecodedVariableValue>>> GetRecodedVariableValues =
                    (context, dataSetId) => from rvv in context.RecodedVariableValue
                        join ov in context.DataSetOutputVariable on rvv.DataSetOutputVariableId equals ov.DataSetOutputVariableId
                        where ov.DataSetId == dataSetId
                        select rvv;
        }
        #endregion
        #endregion
    }
}
