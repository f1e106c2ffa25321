/*
 * Reads and writes MedicationClass rows through LINQ to SQL. Reads use a new non-tracking context
 * and run precompiled query expressions through CompiledQueryExecutor. Writes get a connection
 * from SqlConnectionFactory, open it, and start a transaction. They then work through a tracking
 * context bound to that connection and transaction. Save queues an insert or an attach and submits
 * it, then deletes whatever is in its deletedEntities list; Delete collects the entity first and
 * then removes it. On any exception the transaction is rolled back, change conflicts go to
 * SqlUtil, the exception is rethrown, and the connection is closed in a finally block.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Collections.Generic;
using CymeVik.Business.Core;
using CymeVik.Business.Medications;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.Factories;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Medications {
 
 public static class MedicationClassDAO {
  
  /// <summary>
  /// FirstOrDefault yields the default Guid when no row matches both customerId and name.
  /// </summary>
  public static Guid GetGlobalId(int customerId, String medicationClassName) {
    using (MedicationDataContext db = GetDataContextForSelect()) {
      return CompiledQueryExecutor.Execute(db, LinqQuery.GetGlobalIdQuery, customerId, medicationClassName);
		}
  }

  /// <summary>
  /// Each expression takes the data context as its first parameter, so CompiledQueryExecutor can
  /// run it against whichever context the caller created.
  /// </summary>
  static private class LinqQuery {

    // Guid GetGlobalId(System.Int32 customerId, System.String medicationClassName)
    internal readonly static System.Linq.Expressions.Expression<Func<MedicationDataContext, System.Int32, System.String, System.Guid>> GetGlobalIdQuery =
      (db, customerId, medicationClassName) => (db.MedicationClass.Where(mc => (mc.CustomerId == customerId && mc.MedicationClassName == medicationClassName)).Select(mc => mc.GlobalId).FirstOrDefault());

    // MedicationClass GetByKey(System.Int32 medicationClassId)
    internal readonly static System.Linq.Expressions.Expression<Func<MedicationDataContext, System.Int32, MedicationClass>> GetByKey =
      (db, medicationClassId) => db.MedicationClass.SingleOrDefault(alias => alias.MedicationClassId == medicationClassId);
  }

        #region Hook Methods

        /// <summary>
        /// Hook: returning true makes Delete(int) return before anything is loaded or deleted.
        /// </summary>
        static private bool DeleteCustom(int medicationClassId)
        {
            return false;
        }

        /// <summary>
        /// Hook that receives the calling method's name; as written it ignores the name and uses
        /// the default options.
        /// </summary>
        static private DataLoadOptions GetLoadOptions(String sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Hook: returning true makes Save return before opening a connection, so Reset is not
        /// called either.
        /// </summary>
        static private bool SaveCustom(MedicationClass obj)
        {
            return false;
        }

        #endregion

        #region delete

  // uses transaction
  public static void Delete(int medicationClassId) {
    if (DeleteCustom(medicationClassId)) {
      return;
		}
    // Int32.MaxValue asks for the deepest load, but GetDefaultLoadOptions clamps any depth of 1 or
    // more down to 1.
    MedicationClass obj = GetByKey(medicationClassId, Int32.MaxValue);
    // A missing row is a silent no-op, and no connection has been opened yet.
    if (obj == null) {
      return;
		}
    List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
    DeleteMedicationClass(obj, deletedEntities);
    SqlConnection connection = SqlConnectionFactory.Instance.Connection;
    connection.Open();
    SqlTransaction transaction = connection.BeginTransaction();
    try {
      // The context shares the connection and transaction, so every delete commits or rolls back
      // together.
      using (MedicationDataContext context = GetDataContextForUpdate(connection, transaction)) {
        DeleteEntityList(context, deletedEntities);
			}
      transaction.Commit();
    }
    catch (Exception exception) {
      transaction.Rollback();
      if (exception is ChangeConflictException) {
        // Process Data Concurrency Exception
        SqlUtil.HandleSqlException((ChangeConflictException) exception);
      }
      // A bare throw keeps the original stack trace after rollback and conflict handling.
      throw;
		}
    finally {
      // Runs on success and failure alike, so the connection is never left open by this method.
      connection.Close();
		}
	}

  // uses transaction
  public static void Delete(MedicationClass obj) {
    // Unlike Delete(int), this overload skips the DeleteCustom hook and does not reload the entity
    // before deleting it.
    List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
    DeleteMedicationClass(obj, deletedEntities);
    SqlConnection connection = SqlConnectionFactory.Instance.Connection;
    connection.Open();
    SqlTransaction transaction = connection.BeginTransaction();
    try {
      using (MedicationDataContext context = GetDataContextForUpdate(connection, transaction)) {
        DeleteEntityList(context, deletedEntities);
			}
      transaction.Commit();
    }
    catch (Exception exception) {
      transaction.Rollback();
      if (exception is ChangeConflictException) {
        // Process Data Concurrency Exception
        SqlUtil.HandleSqlException((ChangeConflictException) exception);
      }
      throw;
		}
    finally {
      connection.Close();
		}
	}

	/// <summary>
	/// Only queues each element through DeleteMedicationClass; nothing reaches the database until
	/// DeleteEntityList runs.
	/// </summary>
	public static void DeleteMedicationClassList(MedicationDataContext context, EntitySet<MedicationClass> list,
		List<PersistenceBase> deletedEntities)
  {
    foreach (MedicationClass obj in list) {
      DeleteMedicationClass(obj, deletedEntities);
		}
	}

  /// <summary>
  /// Only records the entity; the actual delete happens later in DeleteEntityList within the
  /// caller's transaction.
  /// </summary>
  internal static void DeleteMedicationClass(MedicationClass obj, List<PersistenceBase> deletedEntities) {
    deletedEntities.Add(obj);
	}

        #endregion

        #region save

  // uses transaction
  public static void Save(MedicationClass obj) {
    if (SaveCustom(obj)) {
      return;
		}
    List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
    SqlConnection connection = SqlConnectionFactory.Instance.Connection;
    connection.Open();
    SqlTransaction transaction = connection.BeginTransaction();
    try {
      using (MedicationDataContext context = GetDataContextForUpdate(connection, transaction)) {
        SaveMedicationClass(context, obj, deletedEntities);
				context.SubmitChanges(); // must come before DeleteEntityList
        DeleteEntityList(context, deletedEntities);
			}
      transaction.Commit();
      // Called only after a successful commit, so a failed save never reaches Reset.
      obj.Reset();
    }
    catch (Exception exception) {
      transaction.Rollback();
      if (exception is ChangeConflictException) {
        // Process Data Concurrency Exception
        SqlUtil.HandleSqlException((ChangeConflictException) exception);
      }
      throw;
		}
    finally {
      connection.Close();
		}
	}

  public static void SaveMedicationClassList(MedicationDataContext context, EntitySet<MedicationClass> list,
      List<PersistenceBase> deletedEntities) {
    foreach (MedicationClass obj in list) {
      SaveMedicationClass(context, obj, deletedEntities);
    }
  }

  internal static void SaveMedicationClass(MedicationDataContext context, MedicationClass obj, List<PersistenceBase> deletedEntities) {
    // New objects are queued as inserts. Existing ones are attached with IsModified as the
    // modified flag, so an unchanged object is tracked without issuing an update.
    if (obj.IsInsert()) {
      context.MedicationClass.InsertOnSubmit(obj);
    }
    else {
      context.MedicationClass.Attach(obj, obj.IsModified);
		}
	}

  internal static void DeleteEntityList(MedicationDataContext context, List<PersistenceBase> deletedEntities) {
    foreach (PersistenceBase obj in deletedEntities) {
      context.GetTable(obj.GetEntityType()).Attach(obj); // Required to get proper concurrency handling.
      context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
      // Submitting once per entity sends the deletes in list order; if one fails, earlier deletes
      // are still inside the transaction the caller rolls back.
      context.SubmitChanges();
		}
	}

        #endregion

        #region select

  public static MedicationClass GetByKey(int medicationClassId, int childDepth) {
    using (MedicationDataContext db = GetDataContextForSelect()) {
			// Load options are set before the query runs, because a LINQ to SQL context accepts
			// LoadOptions only before its first query.
			db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
      return CompiledQueryExecutor.Execute(db, LinqQuery.GetByKey, medicationClassId);
		}
	}

  private static DataLoadOptions GetDefaultLoadOptions(int childDepth) {
    // Clamps the depth, so 5 becomes 1 while 0 stays 0; the cache is keyed by the class name plus
    // this clamped depth.
    if (childDepth >= 1) {
      childDepth = 1;
		}
    DataLoadOptions loadOptions = LoadOptionsCache.Get("MedicationClassDAO", childDepth);
    if (loadOptions != null) {
			return loadOptions;
		}
    loadOptions = new DataLoadOptions();
    // The value returned by Add is what callers receive, rather than the freshly created instance.
    loadOptions = LoadOptionsCache.Add("MedicationClassDAO", childDepth, loadOptions);
    return loadOptions;
	}

        #endregion

        #region context

  private static MedicationDataContext GetDataContextForUpdate() {
    // Turning off deferred loading stops navigation properties from triggering extra queries on
    // update contexts.
    return new MedicationDataContext { DeferredLoadingEnabled = false };
	}

  private static MedicationDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction) {
    return new MedicationDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
	}

  private static MedicationDataContext GetDataContextForSelect() {
    // Without object tracking, entities come back detached and read-only, which lets Save attach
    // them to a later update context.
    return new MedicationDataContext { ObjectTrackingEnabled = false };
	}

  private static MedicationDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction) {
    MedicationDataContext context = new MedicationDataContext(connection);
    // The transaction is optional; with null the context runs outside any transaction on the given
    // connection.
    if (transaction != null) {
      context.Transaction = transaction;
		}
    context.ObjectTrackingEnabled = false;
    return context;
	}

        #endregion
 }
}
