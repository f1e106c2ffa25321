/*
 * Persists and reads NotificationLog rows through LINQ to SQL. Deletes and saves collect entities,
 * open a SqlContext over the caller's, and do the work on an update context that shares its
 * connection and transaction; exceptions are passed to SqlContext.HandleException. Reads use
 * untracked select contexts and the expressions in LinqQuery, run through CompiledQueryExecutor.
 * The Custom stubs return false, so the generic paths always run.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Batch;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Batch
{
  public static class NotificationLogDAO
  {


    /// <summary>
    /// Looks the row up by its three key values and returns quietly when none exists;
    /// GetDefaultLoadOptions clamps the int.MaxValue depth to zero. The lookup opens its own select
    /// context, apart from the caller's SqlContext, and only the delete runs on the context bound
    /// to it.
    /// </summary>
    public static void Delete(int projectId, int intervalId, int userId, SqlContext context = null )
    {
      if (DeleteCustom(projectId, intervalId, userId, context))
        return;

      NotificationLog ent = GetByKey(projectId, intervalId, userId, int.MaxValue);
      if (ent == null)
        return;

      var deletedEntities = new System.Collections.Generic.List<PersistenceBase>();
      DeleteNotificationLog(ent, deletedEntities);

      using (SqlContext sqlContext = new SqlContext(context, true))
      {
        try
        {
          using (BatchDataContext con = GetDataContextForUpdate(sqlContext))
          {



            DeleteEntityList(con, deletedEntities);
          }
        }
        catch (Exception ex)
        {
          sqlContext.HandleException(ex);
        }
      }
    }
    /// <summary>
    /// Deletes without reading the row first; DeleteEntityList attaches the entity as unmodified,
    /// so it must hold the key of an existing row.
    /// </summary>
    public static void Delete(NotificationLog entity, SqlContext context = null)
    {

      var deletedEntities = new System.Collections.Generic.List<PersistenceBase>();
      DeleteNotificationLog(entity, deletedEntities);

      using (SqlContext sqlContext = new SqlContext(context, true))
      {
        try
        {
          using (BatchDataContext con = GetDataContextForUpdate(sqlContext))
          {



            DeleteEntityList(con, deletedEntities);
          }
        }
        catch (Exception ex)
        {
          sqlContext.HandleException(ex);
        }
      }
    }
    /// <summary>
    /// Only queues entities; nothing reaches the database until DeleteEntityList runs.
    /// </summary>
    internal static void DeleteNotificationLogList(System.Collections.Generic.IEnumerable<NotificationLog> list
      , System.Collections.Generic.List<PersistenceBase> deletedEntities)
    {
      foreach (NotificationLog ent in list)
      {
        DeleteNotificationLog(ent, deletedEntities);
        }
    }

    internal static void DeleteNotificationLog(NotificationLog entity
      , System.Collections.Generic.List<PersistenceBase> deletedEntities)
    {
      deletedEntities.Add(entity);
    }


    /// <summary>
    /// The insert or update is submitted before any queued deletes; SaveNotificationLog adds none,
    /// so deletedEntities stays empty here. Reset runs only when submission finishes without
    /// throwing.
    /// </summary>
    public static void Save(NotificationLog entity, SqlContext context = null)
    {
      if (SaveCustom(entity, context))
        return;

      var deletedEntities = new System.Collections.Generic.List<PersistenceBase>();

      using (SqlContext sqlContext = new SqlContext(context, true))
      {
        try
        {
          using (BatchDataContext context2 = GetDataContextForUpdate(sqlContext))
          {
            SaveNotificationLog(context2, entity, deletedEntities);
            context2.SubmitChanges();
            DeleteEntityList(context2, deletedEntities);
          }
          entity.Reset();
        }
        catch (Exception ex)
        {
          sqlContext.HandleException(ex);
        }
      }
    }

    public static void SaveNotificationLogList(BatchDataContext context, EntitySet<NotificationLog> list
      , System.Collections.Generic.List<PersistenceBase> deletedEntities)
    {
      foreach (NotificationLog ent in list)
      {
        SaveNotificationLog(context, ent, deletedEntities);
      }
    }
    internal static void SaveNotificationLog(BatchDataContext context, NotificationLog entity
      , System.Collections.Generic.List<PersistenceBase> deletedEntities)
    {
      // A new entity is queued for insert; any other is attached and marked modified only when
      // IsModified is true, so an unchanged entity produces no UPDATE.
      if (entity.IsInsert())
      {
        context.NotificationLog.InsertOnSubmit(entity);
      }
      else
      {
        context.NotificationLog.Attach(entity, entity.IsModified);
      }
    }


    internal static void DeleteEntityList(BatchDataContext context, System.Collections.Generic.List<PersistenceBase> deletedEntities)
    {


      // Each entity is attached first because the update context is new, and DeleteOnSubmit
      // rejects entities the context does not track. SubmitChanges runs once per entity, so when a
      // later delete fails the earlier ones have already been sent. An empty list does nothing.
      foreach (PersistenceBase ent in deletedEntities)
      {
        context.GetTable(ent.GetEntityType()).Attach(ent, false);
        context.GetTable(ent.GetEntityType()).DeleteOnSubmit(ent);
        context.SubmitChanges();
      }
    }


    public static NotificationLog GetByKey(int projectId, int intervalId, int userId
      , int childDepth)
    {
      using (BatchDataContext con = GetDataContextForSelect())
      {
        con.LoadOptions = GetLoadOptions("GetByKey", childDepth);



        return CompiledQueryExecutor.Execute(con, LinqQuery.GetByKey, projectId, intervalId, userId);
      }
    }

    private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
    {
      // Any positive depth becomes zero, so int.MaxValue from Delete maps to 0 and all positive
      // depths share one cache entry; a negative depth passes through and gets its own entry.
      if (childDepth > 0)
        childDepth = 0;

      DataLoadOptions loadOptions = LoadOptionsCache.Get("NotificationLogDAO", childDepth);
      if (loadOptions != null)
        return loadOptions;

      loadOptions = new DataLoadOptions();


      return LoadOptionsCache.Add("NotificationLogDAO", childDepth, loadOptions);
    }

    private static BatchDataContext GetDataContextForUpdate()
    {
      return new BatchDataContext { DeferredLoadingEnabled = false };
    }

    /// <summary>
    /// With a SqlContext, the update context uses that context's connection and transaction; with
    /// none, a parameterless context is created. Deferred loading is off, so navigation properties
    /// are not queried lazily.
    /// </summary>
    private static BatchDataContext GetDataContextForUpdate(SqlContext sqlContext)
    {
      if (sqlContext == null)
        return GetDataContextForUpdate();

      return new BatchDataContext(sqlContext.Connection)
      {
        Transaction = sqlContext.Transaction,
        DeferredLoadingEnabled = false
      };
    }

    private static BatchDataContext GetDataContextForSelect()
    {
      // Object tracking is off, so the entities returned are snapshots that this context cannot
      // submit.
      return new BatchDataContext { ObjectTrackingEnabled = false };
    }

    private static BatchDataContext GetDataContextForSelect(SqlContext sqlContext)
    {
      if (sqlContext == null)
        return GetDataContextForSelect();

      return new BatchDataContext(sqlContext.Connection)
      {
        Transaction = sqlContext.Transaction,
        ObjectTrackingEnabled = false
      };
    }





    #region Manually created LINQ







    /// <summary>
    /// All joins are inner, so a log comes back only when its user, that user's subject and its
    /// project all exist. Users with a null SubjectId drop out, which is why SubjectId is cast to
    /// int? for the join. For one day, pass midnight as fromDate and the next midnight as toDate; a
    /// log stamped exactly at toDate falls into the next window.
    /// </summary>
    public static System.Collections.Generic.List<NotificationLogResult> GetNotifications(string referenceId, DateTime fromDate, DateTime toDate)
    {
      using (BatchDataContext con = GetDataContextForSelect())
      {


        // ToList runs the query while the context is still open; returning the IQueryable would
        // put execution after disposal.
        return CompiledQueryExecutor.Execute(con, LinqQuery.FindNotificationsQuery, referenceId, fromDate, toDate).ToList();
      }
    }

    #endregion

    #region Custom methods & Function stubs

    private static bool DeleteCustom(int projectId, int intervalId, int userId, SqlContext context)
    {

      return false;
    }


    private static System.Data.Linq.DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
    {

      return GetDefaultLoadOptions(childDepth);
    }





    private static bool SaveCustom(NotificationLog entity, SqlContext context)
    {

      return false;
    }



    #endregion Custom methods
   /// <summary>
   /// Expressions that take a BatchDataContext as their first argument and run through
   /// CompiledQueryExecutor; GetByKey's FirstOrDefault yields null when no row matches.
   /// </summary>
   private static class LinqQuery
    {
      internal static readonly Expression<Func<BatchDataContext, int, int, int, NotificationLog>> GetByKey =
       (db, projectId, intervalId, userId) =>
        db.NotificationLog.FirstOrDefault(ag =>
          ag.ProjectId == projectId &&
          ag.IntervalId == intervalId &&
          ag.UserId == userId);





      /// <summary>
      /// Logs sent to the users of the subject with the reference id, in the window from fromDate
      /// (inclusive) to toDate (exclusive), newest first.
      /// </summary>
      internal static readonly Expression<Func<BatchDataContext, string, DateTime, DateTime, IQueryable<NotificationLogResult>>> FindNotificationsQuery =
              (batchDb, referenceId, fromDate, toDate) =>
                    from log in batchDb.NotificationLog
                    join u in batchDb.User on log.UserId equals u.UserId
                    join s in batchDb.Subject on u.SubjectId equals (int?)s.SubjectId
                    join p in batchDb.Project on log.ProjectId equals p.ProjectId
                    where s.ReferenceId == referenceId
                          && log.LastUpdateDate >= fromDate
                          && log.LastUpdateDate < toDate
                    orderby log.LastUpdateDate descending
                    select new NotificationLogResult(u.Username, u.EmailAddress, s.ReferenceId, u.FirstName, u.LastName,
                                                     p.ProjectName, log.IntervalId.ToString(), log.LastUpdateDate, log.NotificationTypeId);
    }
  }
}
