using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Intervals;
using CymeVik.Business.Core;


namespace CymeVik.Business.Data.Dao.Intervals {
  // ReSharper disable once InconsistentNaming
  /// <summary>
  /// DAO for OutputInterval:
  /// </summary>
  public static partial class OutputIntervalDAO {

    #region Public Methods

    /// <summary>
    /// Delete not optional child collections, a one-to-many relation will be deleted
    /// The optional relations will be removed
    /// </summary>
    /// <param name="outputIntervalId">The id which you want to load</param>
    public static void Delete(int outputIntervalId) {

      // A custom hook returning true takes over the whole delete, and the default path below is
      // skipped.
      bool customOperationExecuted;
      customOperationExecuted = DeleteCustom(outputIntervalId);
      if (customOperationExecuted) {
        return;
      }

      // int.MaxValue is clamped to depth 1 by GetDefaultLoadOptions, so only the interval itself
      // is loaded.
      OutputInterval obj = GetByKey(outputIntervalId, int.MaxValue);
      // Deleting an id that no longer exists is a silent no-op.
      if (obj == null) {
        return;
      }

      var deletedEntities = new List<PersistenceBase>();

      // Only marks the entity in the list; nothing reaches the database until DeleteEntityList
      // runs inside the transaction.
      DeleteOutputInterval(obj, deletedEntities);


      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      // The connection is opened here so the data context and the transaction share it; it is
      // closed in the finally block on every path.
      connection.Open();

      SqlTransaction transaction = connection.BeginTransaction();

      try {
        using (IntervalDataContext context = GetDataContextForUpdate(connection,
                                                                     transaction)) {
          DeleteEntityList(context, deletedEntities);
        }
        transaction.Commit();
      } catch (Exception exc) {
        transaction.Rollback();
        // Only change conflicts get the extra SQL handling; every exception is rethrown after the
        // rollback.
        var sqle = exc as ChangeConflictException;
        if (sqle != null) {
          SqlUtil.HandleSqlException(sqle);
        }

        throw;
      } finally {
        connection.Close();
      }
    }

    /// <summary>
    /// Delete an instance from the database. The object contains the primary key value.
    /// </summary>
    /// <param name="obj">The object containing the primary key value</param>
    public static void Delete(OutputInterval obj) {
      // Unlike Delete(int), this skips DeleteCustom and the existence check, so obj must carry the
      // primary key of a stored row.
      var deletedEntities = new List<PersistenceBase>();
      DeleteOutputInterval(obj, deletedEntities);

      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      SqlTransaction transaction = connection.BeginTransaction();

      try {
        using (IntervalDataContext context = GetDataContextForUpdate(connection,
                                                                     transaction)) {
          DeleteEntityList(context, deletedEntities);
        }
        transaction.Commit();
      } catch (Exception exc) {
        transaction.Rollback();

        var sqle = exc as ChangeConflictException;
        if (sqle != null) {
          SqlUtil.HandleSqlException(sqle);
        }

        throw;
      } finally {
        connection.Close();
      }
    }

    /// <summary>
    /// Delete all EntitySet elements
    /// </summary>
    public static
      void DeleteOutputIntervalList(IntervalDataContext context,
                                    EntitySet<OutputInterval> list,
                                    List<PersistenceBase> deletedEntities) {
      foreach (OutputInterval obj in list) {
        DeleteOutputInterval(obj, deletedEntities);
      }
    }

    /// <summary>
    /// Marks an instance for deletion.
    /// </summary>
    internal static void DeleteOutputInterval(OutputInterval obj,
                                              List<PersistenceBase> deletedEntities) {
      // Marks only; the caller must later pass the list to DeleteEntityList within a transaction.
      deletedEntities.Add(obj);
    }


    /// <summary>
    /// Save an instance into the database, this instance contains the values for the columns.
    /// </summary>
    /// <param name="obj">An instance which has the primary key of an existing object from the database</param>
    public static void Save(OutputInterval obj) {

      // A custom hook returning true replaces the default save entirely.
      bool customOperationExecuted = SaveCustom(obj);
      if (customOperationExecuted) {
        return;
      }

      var deletedEntities = new List<PersistenceBase>();

      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      SqlTransaction transaction = connection.BeginTransaction();

      try {

        using (IntervalDataContext context = GetDataContextForUpdate(connection,
                                                                     transaction)) {
          SaveOutputInterval(context, obj, deletedEntities);
          // Inserts and updates are submitted before the deletes, so deletions collected during
          // the save run last.
          context.SubmitChanges();
          DeleteEntityList(context, deletedEntities);
        }

        transaction.Commit();
        // Reset runs only after a successful commit, so a rolled-back save keeps its insert and
        // modified state for a retry.
        obj.Reset();

      } catch (Exception exc) {
        transaction.Rollback();

        var sqle = exc as ChangeConflictException;
        if (sqle != null) {
          SqlUtil.HandleSqlException(sqle);
        }

        throw;
      } finally {
        connection.Close();
      }
    }

    /// <summary>
    /// Save all elements which are new or modified to the database.
    /// </summary>
    public static void SaveOutputIntervalList(IntervalDataContext context,
                                              EntitySet<OutputInterval> list,
                                              List<PersistenceBase> deletedEntities) {
      foreach (OutputInterval obj in list) {
        SaveOutputInterval(context, obj, deletedEntities);
      }
    }

    /// <summary>
    /// deletedEntities is not used here; it is kept so the list savers share one signature.
    /// </summary>
    internal static void SaveOutputInterval(IntervalDataContext context, OutputInterval obj,
                                            List<PersistenceBase> deletedEntities) {
      if (obj.IsInsert()) {
        context.OutputInterval.InsertOnSubmit(obj);
      } else {
        // Attaching with IsModified makes LINQ to SQL issue an update only for changed objects.
        context.OutputInterval.Attach(obj, obj.IsModified);
      }
    }

    internal static void DeleteEntityList(IntervalDataContext context,
                                          List<PersistenceBase> deletedEntities) {
      foreach (PersistenceBase entity in deletedEntities) {
        // Each entity is attached before delete because it comes from a different, non-tracking
        // context.
        context.GetTable(entity.GetEntityType()).Attach(entity);
        context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
        // SubmitChanges runs once per entity, so a failure part way through relies on the outer
        // transaction to undo earlier deletes.
        context.SubmitChanges();
      }
    }

    /// <summary>
    /// Select a record from the database by the Primary Key. Due to the fact that the PK
    /// can be defined on even many fields you can give this method also many arguments or even
    /// a DataRow, but use always the PK fields in the correct order.
    /// </summary>
    /// <param name="outputIntervalId">The outputIntervalId of the OutputInterval</param>
    /// <returns>An instance with the values of the record or null if no record was found.</returns>
    public static OutputInterval GetByKey(int outputIntervalId, int childDepth) {
      
      // The select context has object tracking off, so the returned object cannot be saved through
      // this context.
      using (IntervalDataContext db = GetDataContextForSelect()) {

        db.LoadOptions = GetLoadOptions("GetByKey", childDepth);

        return CompiledQueryExecutor.Execute(db, LinqQuery.GetByKey, outputIntervalId);
      }
    }

    #endregion

    #region Private Methods
    private static class LinqQuery
    {
        internal static readonly Expression<Func<IntervalDataContext, int, OutputInterval>> GetByKey =
            (db, outputIntervalId) => db.OutputInterval.SingleOrDefault(alias => alias.OutputIntervalId == outputIntervalId);
    }

    /// <summary>
    /// sourceMethod is not used; every caller gets the default options.
    /// </summary>
    private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth) {
      return (GetDefaultLoadOptions(childDepth));
    }

    private static DataLoadOptions GetDefaultLoadOptions(int childDepth) {

      // Any depth of 1 or more becomes 1, so at most two cache entries exist for this DAO (depth 0
      // and depth 1).
      if (childDepth >= 1) {
        childDepth = 1; // Only OutputInterval is returned with no children
      }

      var loadOptions = LoadOptionsCache.Get("OutputIntervalDAO", childDepth);
      if (loadOptions != null) {
        return (loadOptions);
      }

      loadOptions = new DataLoadOptions(); // create and add to cache

      // The value returned by the cache is used instead of the new instance, which keeps one
      // shared options object per key.
      loadOptions = LoadOptionsCache.Add("OutputIntervalDAO", childDepth, loadOptions);

      return loadOptions;
    }

    private static IntervalDataContext GetDataContextForUpdate() {
      IntervalDataContext context = new IntervalDataContext();
      context.DeferredLoadingEnabled = false;

      return (context);
    }

    private static IntervalDataContext GetDataContextForUpdate(SqlConnection connection,
                                                               SqlTransaction transaction) {
      IntervalDataContext context = new IntervalDataContext(connection);
      context.Transaction = transaction;
      context.DeferredLoadingEnabled = false;

      return (context);
    }

    private static IntervalDataContext GetDataContextForSelect() {

      IntervalDataContext context = new IntervalDataContext();
      context.ObjectTrackingEnabled = false;

      return (context);
    }

    private static IntervalDataContext GetDataContextForSelect(SqlConnection connection,
                                                               SqlTransaction transaction) {
      IntervalDataContext context = new IntervalDataContext(connection);

      if (transaction != null) {
        context.Transaction = transaction;
      }

      context.ObjectTrackingEnabled = false;

      return (context);
    }
    #endregion
  }
}
