/*
 * Loads, saves, copies and deletes data sets together with their intervals, output variables,
 * input variables, recoded values and recoded value elements, using LINQ to SQL contexts and
 * stored procedures. Saving walks the object tree from the top down. Each live entity is queued
 * for insert or attached for update, and entities in the Deleted lists are collected, with all
 * their descendants, into a shared deletedEntities list. The caller submits inserts and updates
 * first, then hands that list to DeleteEntityList, which deletes one entity at a time in list
 * order, children before parents. Reads use non-tracking contexts with cached DataLoadOptions, and
 * the query expressions live in the nested LinqQuery class.
 */
#region Using

using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.DataSets;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Security.Users;
using CymeVik.Data.Core;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Collections;

using System.Data.SqlTypes;
using CymeVik.Business.Data.Dao.Projects;
using CymeVik.Business.Projects;
#endregion

namespace CymeVik.Business.Data.Dao.DataSets
{
    /// <summary>
    /// A stateless static class. Methods that take a context and a deletedEntities list share state
    /// only through those arguments, and the caller owns both.
    /// </summary>
    public static class DataSetDAO
    {
        /// <summary>
        /// Delete a DataSet object.
        /// </summary>

        public static void Delete(int dataSetId)
        {
            // DeleteCustom deletes through the dbo.DataSetDelete stored procedure on its own
            // context and reports true, in which case this method returns here.
            if (DeleteCustom(dataSetId))
                return;
            CymeVik.Business.DataSets.DataSet obj = GetByKey(dataSetId, int.MaxValue);
            if (obj == null) return;
            List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<CymeVik.Business.Core.PersistenceBase>();
            DeleteDataSet(obj, deletedEntities);
            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            con.Open();
            SqlTransaction transaction = con.BeginTransaction();
            try
            {
                using (DataSetDataContext context = GetDataContextForUpdate(con, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Delete a DataSet object.
        /// </summary>
        public static void Delete(CymeVik.Business.DataSets.DataSet obj)
        {
            // The whole tree is collected in memory before any connection is opened. Only children
            // present in obj's lists and Deleted lists are queued, so obj must already hold the
            // children that are to be removed.
            List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<CymeVik.Business.Core.PersistenceBase>();
            DeleteDataSet(obj, deletedEntities);
            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            con.Open();
            // The transaction is bound to the update context below. Each per-entity SubmitChanges
            // in DeleteEntityList therefore runs inside it, and a failure part way through rolls
            // back the deletes already issued.
            SqlTransaction transaction = con.BeginTransaction();
            try
            {
                using (DataSetDataContext context = GetDataContextForUpdate(con, transaction))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // Any failure rolls the transaction back. A ChangeConflictException is first
                // passed to SqlUtil.HandleSqlException, and if that returns, the original
                // exception is rethrown with its stack intact.
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                // Closing in finally releases the connection after commit, rollback or rethrow
                // alike.
                con.Close();
            }
        }

        /// <summary>
        /// Add DataSet object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        public static void DeleteDataSetList(DataSetDataContext context, EntitySet<CymeVik.Business.DataSets.DataSet> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Only queues the entities. Nothing reaches the database until the caller passes
            // deletedEntities to DeleteEntityList; context is not used here.
            foreach (CymeVik.Business.DataSets.DataSet obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSet(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Add DataSet object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSet(CymeVik.Business.DataSets.DataSet obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Both the pending-deletion lists and the live child lists are queued, since the whole
            // data set goes. Children are added before the data set itself, so DeleteEntityList,
            // which deletes in list order, removes dependent rows first. For a data set with one
            // interval and one output variable holding two input variables, the list becomes
            // interval, input1, input2, output variable, data set.
            DeleteDataSetIntervalList(obj.DeletedDataSetIntervalList, deletedEntities);
            DeleteDataSetIntervalList(obj.DataSetIntervalList, deletedEntities);
            DeleteDataSetOutputVariableList(obj.DeletedDataSetOutputVariableList, deletedEntities);
            DeleteDataSetOutputVariableList(obj.DataSetOutputVariableList, deletedEntities);
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Add DataSetInputVariable object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSetInputVariable(CymeVik.Business.DataSets.DataSetInputVariable obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // A leaf entity with no child lists, so it is queued directly.
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Add DataSetInputVariable object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSetInputVariableList(IEnumerable<CymeVik.Business.DataSets.DataSetInputVariable> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.DataSetInputVariable obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSetInputVariable(obj, deletedEntities);
            }
        }
        /// <summary>
        /// Add DataSetInterval object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSetInterval(CymeVik.Business.DataSets.DataSetInterval obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // A leaf entity, queued directly.
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Add DataSetInterval object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSetIntervalList(IEnumerable<CymeVik.Business.DataSets.DataSetInterval> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.DataSetInterval obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSetInterval(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Add DataSetOutputVariable object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSetOutputVariable(CymeVik.Business.DataSets.DataSetOutputVariable obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Uses the same child-first order as DeleteDataSet. Input variables and recoded
            // values, each recoded value with its elements, are queued before the output variable
            // itself.
            DeleteDataSetInputVariableList(obj.DeletedDataSetInputVariableList, deletedEntities);
            DeleteDataSetInputVariableList(obj.DataSetInputVariableList, deletedEntities);
            DeleteRecodedVariableValueList(obj.DeletedRecodedVariableValueList, deletedEntities);
            DeleteRecodedVariableValueList(obj.RecodedVariableValueList, deletedEntities);
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Add DataSetOutputVariable object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteDataSetOutputVariableList(IEnumerable<CymeVik.Business.DataSets.DataSetOutputVariable> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.DataSetOutputVariable obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSetOutputVariable(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Add RecodedVariableValue object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteRecodedVariableValue(CymeVik.Business.DataSets.RecodedVariableValue obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Elements are queued ahead of their recoded value so their rows are deleted first.
            DeleteRecodedVariableValueElementList(obj.DeletedRecodedVariableValueElementList, deletedEntities);
            DeleteRecodedVariableValueElementList(obj.RecodedVariableValueElementList, deletedEntities);
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Add RecodedVariableValue object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteRecodedVariableValueList(IEnumerable<CymeVik.Business.DataSets.RecodedVariableValue> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.RecodedVariableValue obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteRecodedVariableValue(obj, deletedEntities);
            }
        }

        /// <summary>
        /// Add RecodedVariableValueElement object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteRecodedVariableValueElement(CymeVik.Business.DataSets.RecodedVariableValueElement obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // The deepest level of the tree, with nothing below it to queue.
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Add RecodedVariableValueElement object to list of entities to be delete on subsequent call to DataContext.SubmitChanges
        /// </summary>

        internal static void DeleteRecodedVariableValueElementList(IEnumerable<CymeVik.Business.DataSets.RecodedVariableValueElement> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.RecodedVariableValueElement obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteRecodedVariableValueElement(obj, deletedEntities);
            }
        }


        /// <summary>
        /// Save a DataSet object to the database.
        /// </summary>
        public static void Save(CymeVik.Business.DataSets.DataSet obj)
        {
            // SaveCustom performs the full save in its own transaction and reports true, in which
            // case Save returns here.
            if (SaveCustom(obj))
                return;
            List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<PersistenceBase>();

            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            con.Open();
            SqlTransaction transaction = con.BeginTransaction();
            try
            {
                using (DataSetDataContext context = GetDataContextForUpdate(con, transaction))
                {
                    SaveDataSet(context, obj, deletedEntities);
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedEntities);
                }
                transaction.Commit();
                obj.Reset();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Save all instances from list of DataSet entities.
        /// </summary>

        public static void SaveDataSetList(DataSetDataContext context, EntitySet<CymeVik.Business.DataSets.DataSet> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // The caller owns context and deletedEntities. It must call SubmitChanges and then
            // DeleteEntityList for anything queued here to take effect.
            foreach (CymeVik.Business.DataSets.DataSet obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.SaveDataSet(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// Save one instance of DataSet entity.
        /// </summary>

        internal static void SaveDataSet(DataSetDataContext context, CymeVik.Business.DataSets.DataSet obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // IsInsert chooses between queuing an INSERT and attaching an existing row. Attaching
            // with IsModified true makes SubmitChanges issue an UPDATE, while false registers the
            // row as unchanged.
            if (obj.IsInsert())
            {
                context.DataSet.InsertOnSubmit(obj);
            }
            else
            {
                context.DataSet.Attach(obj, obj.IsModified);
            }
            // Live children are saved recursively. Children in the Deleted lists are only queued,
            // together with their own descendants, and are removed by the caller after
            // SubmitChanges.
            SaveDataSetIntervalList(context, obj.DataSetIntervalList, deletedEntities);
            foreach (CymeVik.Business.DataSets.DataSetInterval deletedObj in obj.DeletedDataSetIntervalList)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSetInterval(deletedObj, deletedEntities);
            }
            SaveDataSetOutputVariableList(context, obj.DataSetOutputVariableList, deletedEntities);
            foreach (CymeVik.Business.DataSets.DataSetOutputVariable deletedObj in obj.DeletedDataSetOutputVariableList)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSetOutputVariable(deletedObj, deletedEntities);
            }
        }

        /// <summary>
        /// Save one instance of DataSetInputVariable entity.
        /// </summary>

        internal static void SaveDataSetInputVariable(DataSetDataContext context, CymeVik.Business.DataSets.DataSetInputVariable obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Leaf entities return right after queuing the insert, since they have no child lists
            // to walk.
            if (obj.IsInsert())
            {
                context.DataSetInputVariable.InsertOnSubmit(obj);
                return;
            }

            context.DataSetInputVariable.Attach(obj, obj.IsModified);
        }

        /// <summary>
        /// Save all instances from list of DataSetInputVariable entities.
        /// </summary>

        internal static void SaveDataSetInputVariableList(DataSetDataContext context, IEnumerable<CymeVik.Business.DataSets.DataSetInputVariable> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.DataSetInputVariable obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.SaveDataSetInputVariable(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// Save one instance of DataSetInterval entity.
        /// </summary>

        internal static void SaveDataSetInterval(DataSetDataContext context, CymeVik.Business.DataSets.DataSetInterval obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.DataSetInterval.InsertOnSubmit(obj);
                return;
            }

            context.DataSetInterval.Attach(obj, obj.IsModified);
        }

        /// <summary>
        /// Save all instances from list of DataSetInterval entities.
        /// </summary>

        internal static void SaveDataSetIntervalList(DataSetDataContext context, IEnumerable<CymeVik.Business.DataSets.DataSetInterval> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.DataSetInterval obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.SaveDataSetInterval(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// Save one instance of DataSetOutputVariable entity.
        /// </summary>

        internal static void SaveDataSetOutputVariable(DataSetDataContext context, CymeVik.Business.DataSets.DataSetOutputVariable obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Follows the same insert-or-attach rule as SaveDataSet before descending to this
            // variable's own children.
            if (obj.IsInsert())
            {
                context.DataSetOutputVariable.InsertOnSubmit(obj);
            }
            else
            {
                context.DataSetOutputVariable.Attach(obj, obj.IsModified);
            }
            // Input variables are plain inserts or attaches. Recoded values recurse one level
            // further into their elements.
            SaveDataSetInputVariableList(context, obj.DataSetInputVariableList, deletedEntities);
            foreach (CymeVik.Business.DataSets.DataSetInputVariable deletedObj in obj.DeletedDataSetInputVariableList)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteDataSetInputVariable(deletedObj, deletedEntities);
            }
            SaveRecodedVariableValueList(context, obj.RecodedVariableValueList, deletedEntities);
            foreach (CymeVik.Business.DataSets.RecodedVariableValue deletedObj in obj.DeletedRecodedVariableValueList)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteRecodedVariableValue(deletedObj, deletedEntities);
            }
        }

        /// <summary>
        /// Save all instances from list of DataSetOutputVariable entities.
        /// </summary>

        internal static void SaveDataSetOutputVariableList(DataSetDataContext context, IEnumerable<CymeVik.Business.DataSets.DataSetOutputVariable> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.DataSetOutputVariable obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.SaveDataSetOutputVariable(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// Save one instance of RecodedVariableValue entity.
        /// </summary>

        internal static void SaveRecodedVariableValue(DataSetDataContext context, CymeVik.Business.DataSets.RecodedVariableValue obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // Recoded values are the deepest entities with children. Their live elements are saved
            // and removed ones are queued through DeleteRecodedVariableValueElement.
            if (obj.IsInsert())
            {
                context.RecodedVariableValue.InsertOnSubmit(obj);
            }
            else
            {
                context.RecodedVariableValue.Attach(obj, obj.IsModified);
            }
            SaveRecodedVariableValueElementList(context, obj.RecodedVariableValueElementList, deletedEntities);
            foreach (CymeVik.Business.DataSets.RecodedVariableValueElement deletedObj in obj.DeletedRecodedVariableValueElementList)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.DeleteRecodedVariableValueElement(deletedObj, deletedEntities);
            }
        }

        /// <summary>
        /// Save all instances from list of RecodedVariableValue entities.
        /// </summary>

        internal static void SaveRecodedVariableValueList(DataSetDataContext context, IEnumerable<CymeVik.Business.DataSets.RecodedVariableValue> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.RecodedVariableValue obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.SaveRecodedVariableValue(context, obj, deletedEntities);
            }
        }

        /// <summary>
        /// Save one instance of RecodedVariableValueElement entity.
        /// </summary>

        internal static void SaveRecodedVariableValueElement(DataSetDataContext context, CymeVik.Business.DataSets.RecodedVariableValueElement obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            // A leaf entity: a new element is queued for insert and needs nothing more.
            if (obj.IsInsert())
            {
                context.RecodedVariableValueElement.InsertOnSubmit(obj);
                return;
            }

            context.RecodedVariableValueElement.Attach(obj, obj.IsModified);
        }

        /// <summary>
        /// Save all instances from list of RecodedVariableValueElement entities.
        /// </summary>

        internal static void SaveRecodedVariableValueElementList(DataSetDataContext context, IEnumerable<CymeVik.Business.DataSets.RecodedVariableValueElement> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.DataSets.RecodedVariableValueElement obj in list)
            {
                CymeVik.Business.Data.Dao.DataSets.DataSetDAO.SaveRecodedVariableValueElement(context, obj, deletedEntities);
            }
        }


        /// <summary>
        /// Each queued entity is attached as unmodified to the table for its runtime entity type
        /// and then marked for deletion, so the context can issue a DELETE for an object it did not
        /// load. SubmitChanges runs once per entity, so the deletes reach the database in list
        /// order, which the Delete methods build children first. An empty list sends nothing.
        /// </summary>
        internal static void DeleteEntityList(DataSetDataContext context, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.Core.PersistenceBase obj in deletedEntities)
            {
                context.GetTable(obj.GetEntityType()).Attach(obj, false);
                context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Read object and descendent objects by primary key
        /// </summary>

        public static CymeVik.Business.DataSets.DataSet GetByKey(int dataSetId, int childDepth)
        {
            // Runs on a non-tracking context. Load options are assigned before the query runs,
            // because LINQ to SQL rejects changes to LoadOptions once a query has been executed.
            using (DataSetDataContext context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                // Returns null when no row matches, and the query's SingleOrDefault throws if
                // several do. Only the child levels enabled by childDepth are filled.
                return CompiledQueryExecutor.Execute<DataSetDataContext, int, CymeVik.Business.DataSets.DataSet>(context, LinqQuery.GetByKey, dataSetId);
            }
        }

        /// <summary>
        /// Create DataLoadOptions for selecting the given child depth
        /// </summary>

        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Depths above 4 are clamped before the cache lookup, so every value from 4 up shares
            // one cached entry. Depth 4 configures the same three levels as depth 3, and zero or a
            // negative depth loads no children.
            if (childDepth >= 4)
                childDepth = 4; // limit depth to what is implemented

            // Options are cached per depth under the "DataSetDAO" key so each tree is built once.
            // The instance returned by Add is the one used.
            DataLoadOptions result = LoadOptionsCache.Get("DataSetDAO", childDepth);
            if (result != null)
                return result;
            result = new DataLoadOptions();  // Create default load "tree"

            // Levels are cumulative. For example, childDepth 2 eagerly loads each data set's
            // intervals and output variables, plus every output variable's input variables and
            // recoded values, but not recoded value elements, which need depth 3.
            if (childDepth >= 1)
            {
                result.LoadWith<CymeVik.Business.DataSets.DataSet>(level1 => level1.DataSetIntervalList);
                result.LoadWith<CymeVik.Business.DataSets.DataSet>(level1 => level1.DataSetOutputVariableList);
            }
            if (childDepth >= 2)
            {
                result.LoadWith<CymeVik.Business.DataSets.DataSetOutputVariable>(level2 => level2.DataSetInputVariableList);
                result.LoadWith<CymeVik.Business.DataSets.DataSetOutputVariable>(level2 => level2.RecodedVariableValueList);
            }
            if (childDepth >= 3)
            {
                result.LoadWith<CymeVik.Business.DataSets.RecodedVariableValue>(level3 => level3.RecodedVariableValueElementList);
            }

            result = LoadOptionsCache.Add("DataSetDAO", childDepth, result);
            return result;
        }



        /// <summary>
        /// Create DataContext for insert or update use.
        /// </summary>
        private static DataSetDataContext GetDataContextForUpdate()
        {
            // A standalone update context on its own connection. Lazy loading of associations is
            // off, so navigation lists hold only what was explicitly loaded or assigned.
            return new DataSetDataContext { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// Create DataContext for insert or update witin parent transaction and connection.
        /// </summary>

        private static DataSetDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            // Bound to the caller's open connection and transaction, so SubmitChanges and
            // ExecuteCommand join that transaction. Opening, committing and closing stay with the
            // caller.
            return new DataSetDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// Create DataContext for simple select operations
        /// </summary>
        private static DataSetDataContext GetDataContextForSelect()
        {
            // With tracking off the context is read-only. Results are not change-tracked, and
            // SubmitChanges cannot be used on it.
            return new DataSetDataContext { ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// Create DataContext from connection and transaction if available.
        /// </summary>

        private static DataSetDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            // A null transaction leaves the context working directly on the connection, as
            // GetDataSet uses it.
            DataSetDataContext result = new DataSetDataContext(connection);
            if (transaction != null)
                result.Transaction = transaction;
            result.ObjectTrackingEnabled = false;
            return result;
        }




        /// <summary>
        /// Copies a data set through the dbo.DataSetCopy stored procedure on its own connection,
        /// without an explicit transaction, and returns the new id from the NewDataSetId output
        /// parameter. A null workspaceId reaches the procedure as SQL NULL.
        /// </summary>
        public static int Copy(int dataSetIdToCopy, int? workspaceId)
        {
            SqlCommand cmd = GetCopyDataSetCommand(dataSetIdToCopy, workspaceId);

            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = con;
            try
            {
                con.Open();
                cmd.ExecuteNonQuery();
                // Value throws if the procedure left the output parameter NULL.
                return SqlUtil.GetIntFromOutputParameter(cmd, "NewDataSetId").Value;
            }
            catch (SqlException sqlex)
            {
                // A SqlException goes to SqlUtil.HandleSqlException. If that returns without
                // throwing, control passes the finally block and reaches the generic exception
                // below, which names the source id.
                SqlUtil.HandleSqlException(sqlex);
            }
            finally
            {
                con.Close();
            }
            throw new Exception("Encountered error copying dataset: " + dataSetIdToCopy);
        }

        /// <summary>
        /// A variant for callers that already hold an open connection and transaction. It neither
        /// opens nor closes them and lets any exception propagate to the caller's rollback.
        /// </summary>
        internal static int Copy(SqlConnection connection, SqlTransaction transaction, int dataSetIdToCopy, int? workspaceId)
        {
            SqlCommand cmd = GetCopyDataSetCommand(dataSetIdToCopy, workspaceId);
            cmd.Connection = connection;
            cmd.Transaction = transaction;
            cmd.ExecuteNonQuery();
            return SqlUtil.GetIntFromOutputParameter(cmd, "NewDataSetId").Value;
        }


        /// <summary>
        /// Appends one pair to the caller's mapping for each output variable of the copy: the
        /// source variable id maps to the copy's id, matched through the copy's DuplicateOf column.
        /// For example, variable 10 in data set 1 and variable 25 in data set 2 with DuplicateOf 10
        /// add the pair (10, 25). Existing entries are not checked for duplicates.
        /// </summary>
        internal static void AddOutputVariableIdMappingFromDataSetCopy(WorkspaceDataContext context, int fromDataSetId, int toDataSetId, ICollection<KeyValuePair<int, int>> mapping)
        {
            IQueryable<KeyValuePair<int,int>> query = CompiledQueryExecutor.Execute<WorkspaceDataContext, int, int, IQueryable<KeyValuePair<int, int>>>(context, LinqQuery.GetOutputVariableIdMapping, fromDataSetId, toDataSetId);
            foreach (KeyValuePair<int, int> pair in query)
            {
                mapping.Add(pair);
            }
        }


        /// <summary>
        /// Builds a full data set from separate reads on one connection: the data set with
        /// intervals and ordered output variables, input variables from a stored procedure, recoded
        /// values with their elements, and has-data flags. Returns null for an unknown id.
        /// </summary>
        public static CymeVik.Business.DataSets.DataSet GetDataSet(int dataSetId)
        {
            CymeVik.Business.DataSets.DataSet dataSet;
            ISingleResult<DataSetInputVariableRecord> inputVariableRecords;
            List<RecodedVariableValue> recodedVariableValues;

            // Stays null for data sets without a workspace and is then passed to
            // AddHasDataToOutputVariable as null.
            List<HasDataMappingElement> outputVariableHasData = null;

            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            con.Open();
            try
            {
                // The null transaction leaves this read-only context on the bare connection.
                using (DataSetDataContext context = GetDataContextForSelect(con, null))
                {
                    // The custom options order output variables by DisplayOrder but do not load
                    // input variables or recoded values, which is why those are fetched separately
                    // below.
                    context.LoadOptions = GetLoadOptionsForDataSetQuery();

                    dataSet = CompiledQueryExecutor.Execute<DataSetDataContext, int, CymeVik.Business.DataSets.DataSet>(context, LinqQuery.GetDataSetQuery, dataSetId);
                    if (dataSet == null)
                        return null;

                    // Result of the DataSetInputVariableListSelect procedure for this data set.
                    // Each record is turned into a DataSetInputVariable with
                    // CreateDataSetInputVariable further down.
                    inputVariableRecords = context.DataSetInputVariableListSelect(dataSetId);
                    // ToList runs the query now, before the context is disposed and the connection
                    // closed.
                    recodedVariableValues = CompiledQueryExecutor.Execute<DataSetDataContext, int, IQueryable<RecodedVariableValue>>(context, LinqQuery.GetRecodedVariableValues, dataSetId).ToList();

                    // Has-data rows are joined on the workspace, so the lookup is only made when
                    // the data set belongs to one.
                    if (dataSet.WorkspaceId != null)
                    {
                        outputVariableHasData = CompiledQueryExecutor.Execute<DataSetDataContext, int, IQueryable<HasDataMappingElement>>(context, LinqQuery.GetOutputVariableHasData, dataSet.DataSetId).ToList();
                    }
                }
            }
            finally
            {
                con.Close();
            }

            // Children are distributed after the connection is closed. Each input variable and
            // recoded value is handed to the data set through its Add methods to be placed under
            // an output variable.
            foreach (var item in inputVariableRecords)
            {
                dataSet.AddInputVariableToOutputVariable(item.CreateDataSetInputVariable());
            }

            foreach (RecodedVariableValue recodedVariableValue in recodedVariableValues)
            {
                dataSet.AddRecodedValueToOutputVariable(recodedVariableValue);
            }

            DataSetUtils.AddHasDataToOutputVariable(dataSet, outputVariableHasData);

            return dataSet;
        }

        /// <summary>
        /// Returns the project's data sets ordered by Title, without child lists since no load
        /// options are set. The list is empty when the project has none.
        /// </summary>
        public static List<CymeVik.Business.DataSets.DataSet> GetDataSetList(int projectId)
        {
            using (DataSetDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute<DataSetDataContext, int, IQueryable<CymeVik.Business.DataSets.DataSet>>(context, LinqQuery.GetDataSetListQuery, projectId).ToList();
            }
        }

        /// <summary>
        /// Returns the data set's Title, or null when no data set has that id.
        /// </summary>
        public static string GetDataSetName(int dataSetId)
        {
            using (DataSetDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute<DataSetDataContext, int, string>(context, LinqQuery.GetDataSetNameQuery, dataSetId);
            }
            
        }


        /// <summary>
        /// Gets a list of all the objects this output variable is used in.
        /// </summary>
        /// <param name="dataSetOutputVariableId">The output variable id.</param>
        /// <returns>A UsingEntityWithParent for each item the output variable is
        /// being used in. If the output variable is not used in any items the list will be empty.</returns>
        public static List<UsingEntityWithParent> GetDataSetOutputVariableWhereUsed(int dataSetOutputVariableId)
        {
            // Runs on a read context from WorkspaceDAO because the query spans curve and display
            // map tables. The list is empty when the variable is unused.
            using (WorkspaceDataContext context = WorkspaceDAO.GetWorkspaceDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>(context, LinqQuery.GetOutputVariableWhereUsed, dataSetOutputVariableId).ToList();
            }
        }

        #region Public Helper Methods

        /// <summary>
        /// Queries the database to get the projectId of a specified data set
        /// </summary>
        /// <param name="dataSetId">The dataSetId of the data set you want the projectId of</param>
        /// <returns>The project id of the data set you queried for</returns>
        public static int GetProjectIdFromDataSet(int dataSetId)
        {
            // The procedure's single value is read with ExecuteScalar. The cast to int throws if
            // it returns no row or NULL.
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DataSetProjectIdSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = con;
            con.Open();
            try
            {
                int projectId = (int)cmd.ExecuteScalar();
                return projectId;
            }
            finally
            {
                con.Close();
            }
        }

        /// <summary>
        /// Runs on the caller's context with whatever load options it carries, and returns null for
        /// an unknown id.
        /// </summary>
        internal static CymeVik.Business.DataSets.DataSet GetDataSetObject(DataSetDataContext context, int dataSetId)
        {
            return CompiledQueryExecutor.Execute<DataSetDataContext, int, CymeVik.Business.DataSets.DataSet>(context, LinqQuery.GetDataSetQuery, dataSetId);
        }

        #endregion

        /// <summary>
        /// Builds the dbo.DataSetCopy command without a connection, which each Copy overload
        /// attaches itself. The third CreateIntParam argument is true only for NewDataSetId, the
        /// value Copy reads back afterwards.
        /// </summary>
        private static SqlCommand GetCopyDataSetCommand(int dataSetIdToCopy, int? workspaceId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DataSetCopy");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetIdToCopy", dataSetIdToCopy, false));
            // The nullable workspace id becomes a SqlInt32, with null mapped to SqlInt32.Null.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("WorkspaceId", (workspaceId == null) ? SqlInt32.Null : (SqlInt32)workspaceId.Value, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("NewDataSetId", SqlInt32.Null, true));
            return cmd;
        }


        #region Custom implementations of select operations

        /// <summary>
        /// Create DataLoadOptions for the single data set query.
        /// </summary>
        private static DataLoadOptions GetLoadOptionsForDataSetQuery()
        {
            // Cached once under its own key with depth 0, kept apart from the depth-based entries
            // built by GetDefaultLoadOptions.
            DataLoadOptions result = LoadOptionsCache.Get("DataSetDAO.CustomQuery", 0);
            if (result != null)
                return result;
            result = new DataLoadOptions();  // Create default load "tree"
            // AssociateWith adds no filter to intervals and sorts output variables by
            // DisplayOrder. LoadWith then fetches both lists together with the data set, and
            // fetches elements with any recoded value loaded through this context.
            result.AssociateWith<CymeVik.Business.DataSets.DataSet>(ds => ds.DataSetIntervalList);
            result.AssociateWith<CymeVik.Business.DataSets.DataSet>(ds => ds.DataSetOutputVariableList.OrderBy(i => i.DisplayOrder));
            result.LoadWith<CymeVik.Business.DataSets.DataSet>(ds => ds.DataSetIntervalList);
            result.LoadWith<CymeVik.Business.DataSets.DataSet>(ds => ds.DataSetOutputVariableList);
            result.LoadWith<CymeVik.Business.DataSets.RecodedVariableValue>(rv => rv.RecodedVariableValueElementList);

            result = LoadOptionsCache.Add("DataSetDAO.CustomQuery", 0, result);

            return result;
        }
        #endregion





        #region Custom Save

        /// <summary>
        /// Delete the dataSet with the given id via a stored proc
        /// </summary>
        private static bool DeleteCustom(int dataSetId)
        {
            // Runs dbo.DataSetDelete on a standalone context outside any transaction.
            // ExecuteCommand sends {0} as a SQL parameter rather than as text, and any database
            // error propagates as an exception.
            using (DataSetDataContext context = GetDataContextForUpdate())
            {
                context.ExecuteCommand("EXEC dbo.DataSetDelete @DataSetId={0}", dataSetId);
            }
            return true;
        }


        /// <summary>
        /// sourceMethod is ignored, so every caller gets the depth-based default tree.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Saves in one transaction: insert or update the tree, submit, delete the queued entities,
        /// then ensure the workspace project link. Reset is called only after commit, and any
        /// failure rolls all steps back and rethrows.
        /// </summary>
        private static bool SaveCustom(CymeVik.Business.DataSets.DataSet dataSet)
        {
            List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<CymeVik.Business.Core.PersistenceBase>();

            SqlConnection con = SqlConnectionFactory.Instance.Connection;
            con.Open();
            SqlTransaction transaction = con.BeginTransaction();
            try
            {
                using (DataSetDataContext context = GetDataContextForUpdate(con, transaction))
                {
                    SaveDataSet(context, dataSet, deletedEntities);
                    // Inserts and updates are submitted before DeleteEntityList, so the deletes
                    // run as a separate pass afterwards.
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedEntities);
                    
                    // Make sure the workspace project table contains the project of this data set.
                    if (dataSet.WorkspaceId != null)
                    {
                        context.AWorkspaceprojectinsertifnotexists(dataSet.WorkspaceId, dataSet.ProjectId);
                    }
                    
                }
                transaction.Commit();
                // Reached only after a successful commit, so a failed save never calls Reset.
                dataSet.Reset();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                if (ex is ChangeConflictException)
                {
                    SqlUtil.HandleSqlException(ex as ChangeConflictException);
                }
                throw;
            }
            finally
            {
                con.Close();
            }

            // Returning true tells Save that the work is complete. On failure the exception has
            // already left the method.
            return true;
        }

        #endregion
        /// <summary>
        /// This class holds the query expressions executed through the compiled query executor.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// The queries are kept as expression trees and run through CompiledQueryExecutor with
            /// a context and arguments. GetByKey's SingleOrDefault yields null when no row matches.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, CymeVik.Business.DataSets.DataSet>> GetByKey =
                    (DataSetDataContext context, int dataSetId) =>
                    context.GetTable<CymeVik.Business.DataSets.DataSet>().Where(item => item.DataSetId == dataSetId).SingleOrDefault();

            /// <summary>
            /// Filters on ProjectId and sorts by Title. Execution is deferred until the caller
            /// enumerates the result.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<CymeVik.Business.DataSets.DataSet>>> GetDataSetListQuery =
                (DataSetDataContext context, int projectId) =>
                    from item in context.GetTable<CymeVik.Business.DataSets.DataSet>()
                    where item.ProjectId == projectId
                    orderby item.Title
                    select item;

            /// <summary>
            /// Applies the same filter as GetByKey, used by GetDataSet and GetDataSetObject, whose
            /// contexts carry the custom load options.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, CymeVik.Business.DataSets.DataSet>> GetDataSetQuery =
                (DataSetDataContext context, int dataSetId) =>
                    (from item in context.GetTable<CymeVik.Business.DataSets.DataSet>()
                     where item.DataSetId == dataSetId
                     select item).SingleOrDefault();


            /// <summary>
            /// Selects only the Title column; FirstOrDefault gives null when the id is unknown.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, string>> GetDataSetNameQuery =
                (DataSetDataContext context, int dataSetId) =>
                    (from ds in context.GetTable<CymeVik.Business.DataSets.DataSet>()
                     where ds.DataSetId == dataSetId
                     select ds.Title).FirstOrDefault();

            /// <summary>
            /// Joins the output variable table with itself, restricted to the two data sets and
            /// linked through the copy's DuplicateOf column.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, int, IQueryable<KeyValuePair<int, int>>>> GetOutputVariableIdMapping =
                (WorkspaceDataContext context, int fromDataSetId, int toDataSetId) =>
                    (from fromVar in context.GetTable<DataSetOutputVariable>()
                     from toVar in context.GetTable<DataSetOutputVariable>()
                     where fromVar.DataSetId == fromDataSetId && toVar.DataSetId == toDataSetId && toVar.DuplicateOf == fromVar.DataSetOutputVariableId
                     select new KeyValuePair<int, int>(fromVar.DataSetOutputVariableId, toVar.DataSetOutputVariableId));

            /// <summary>
            /// Matches has-data rows to this data set's output variables on workspace, project and
            /// cross-reference id. Only rows whose CrossTypeCode marks an output-variable reference
            /// are kept.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<CymeVik.Common.Core.Entities.HasDataMappingElement>>> GetOutputVariableHasData =
                (DataSetDataContext context, int dataSetId) =>
                    from v in context.GetTable<DataSetOutputVariable>()
                    from h in context.GetTable<HasDataMappingElement>()
                    where v.DataSetId == dataSetId
                    where v.WorkspaceId == h.WorkspaceId
                    where h.ProjectId == v.ProjectId
                    where h.CrossRid == v.DataSetOutputVariableId
                    where h.CrossTypeCode == (int)CymeVik.Common.Core.Entities.CodingTableRidEnum.DataSetOutputVariableRid
                    select h;


            /// <summary>
            /// Combines two queries: curves that use the variable through CurveVariable, and
            /// display maps that use it through DisplayMapVariable. Each result carries the using
            /// item's id and title, a SummaryCurve or MapCurve code, the AggregatedRunResults code
            /// and the parent data set id. Distinct removes repeats within each part, and Union
            /// merges the two without duplicates.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetOutputVariableWhereUsed =
                (WorkspaceDataContext context, int dataSetOutputVariableId) =>
                    (from curveVar in context.GetTable<CurveVariable>()
                     where curveVar.DataSetOutputVariableId == dataSetOutputVariableId
                     join curve in context.GetTable<Curve>() on curveVar.CurveId equals curve.CurveId
                     join dataSet in context.GetTable<CymeVik.Business.DataSets.DataSet>() on curve.DataSetId equals dataSet.DataSetId
                     select new UsingEntityWithParent((int)CymeVik.Business.Analysis.CurveTypeEnum.SummaryCurve, curve.CurveId, curve.Title, 
                     (int)CymeVik.Business.Analysis.AnalysisTypeEnum.AggregatedRunResults,dataSet.DataSetId)).Distinct().Union(
                    (from displayMapVar in context.GetTable<DisplayMapVariable>()
                     where displayMapVar.DataSetOutputVariableId == dataSetOutputVariableId
                     join displayMap in context.GetTable<DisplayMap>() on displayMapVar.DisplayMapId equals displayMap.DisplayMapId
                     join dataSet in context.GetTable<CymeVik.Business.DataSets.DataSet>() on displayMap.DataSetId equals dataSet.DataSetId
                     select new UsingEntityWithParent((int)CymeVik.Business.Analysis.CurveTypeEnum.MapCurve, displayMap.DisplayMapId, displayMap.Title, (int)CymeVik.Business.Analysis.AnalysisTypeEnum.AggregatedRunResults, dataSet.DataSetId)).Distinct());

            /// <summary>
            /// Selects every recoded value whose DataSetId matches. Their elements come from the
            /// load options of whichever context runs the query.
            /// </summary>
            internal static readonly Expression<Func<DataSetDataContext, int, IQueryable<RecodedVariableValue>>> GetRecodedVariableValues =
                (DataSetDataContext context, int dataSetId) =>
                    from item in context.GetTable<RecodedVariableValue>()
                    where item.DataSetId == dataSetId
                    select item;
        }

    }
}
