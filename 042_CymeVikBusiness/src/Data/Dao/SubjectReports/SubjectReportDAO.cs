/*
 * Reads and writes subject report templates through LINQ to SQL data contexts created per call.
 * Reads run on contexts with tracking off and execute the query expressions held in the nested
 * LinqQuery class through CompiledQueryExecutor. The two listing queries return IDescriptiveEntity
 * items, split by whether a template is tied to an interval. Writes open a connection from
 * SqlConnectionFactory, start a transaction, submit inserts or updates, run queued deletes through
 * DeleteEntityList, and commit; any exception triggers a rollback and is rethrown. GetByKey and
 * the load-options cache serve both the key-based delete and callers that fetch a single template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Data.Dao.SubjectReports
{
  /// <summary>
  /// The class is static, so it has no instance state; its only shared state is the static query
  /// expressions and the load-options cache entries stored under "SubjectReportDAO".
  /// </summary>
  public static class SubjectReportDAO
  {
    #region Custom Method Section

    /// <summary>
    /// Returns the id, display name and description of each template in the project that is linked
    /// to this interval by an interval-variable-group row, or that has an alias row on the
    /// EncounterDate system variable. When excludeIfNotAllowedForSubject is true, templates without
    /// AvailableToSubjects are dropped. ToList runs the query before the using block disposes the
    /// context.
    /// </summary>
    public static List<CymeVik.Common.Core.Entities.IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId, bool excludeIfNotAllowedForSubject)
    {
      using (CymeVik.Business.Data.DataContexts.SubjectReportDataContext context = GetDataContextForSelect())
      {
        return CompiledQueryExecutor.Execute(context, LinqQuery.GetReportsForIntervalQuery, projectId, intervalId, excludeIfNotAllowedForSubject).ToList<CymeVik.Common.Core.Entities.IDescriptiveEntity>();
      }
    }

    /// <summary>
    /// Complement of GetIntervalReports within a project: it keeps templates with no
    /// interval-variable-group row for any interval and no EncounterDate alias row. For example, a
    /// template with a group row for interval 5 appears in GetIntervalReports(p, 5, ...) and never
    /// in this list.
    /// </summary>
    public static List<CymeVik.Common.Core.Entities.IDescriptiveEntity> GetUniveralsReports(int projectId, bool excludeIfNotAllowedForSubject)
    {
      using (CymeVik.Business.Data.DataContexts.SubjectReportDataContext context = GetDataContextForSelect())
      {
        return CompiledQueryExecutor.Execute(context, LinqQuery.GetUniveralReportsQuery, projectId, excludeIfNotAllowedForSubject).ToList<CymeVik.Common.Core.Entities.IDescriptiveEntity>();
      }
    }
    #endregion

    #region Delete
    /// <summary>
    /// Delete(int) checks this hook first, and a true result skips the default delete; as written
    /// it returns false, so the default path runs.
    /// </summary>
    static bool DeleteCustom(int subjectReportTemplateId)
    {
      return false;
    }

    /// <summary>
    /// sourceMethod plays no part in the choice; options depend only on childDepth through
    /// GetDefaultLoadOptions.
    /// </summary>
    static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
    {
      return GetDefaultLoadOptions(childDepth);
    }

    /// <summary>
    /// Loads the template with depth Int32.MaxValue, which GetDefaultLoadOptions clamps to 1, and
    /// returns quietly if no row has that id. The lookup uses its own select context before the
    /// write connection is opened.
    /// </summary>
    public static void Delete(int subjectReportTemplateId)
    {
      if (DeleteCustom(subjectReportTemplateId))
      {
        return;
      }

      CymeVik.Business.SubjectReports.SubjectReportTemplate obj = GetByKey(subjectReportTemplateId, Int32.MaxValue);

      if (obj == null)
      {
        return;
      }

      // Entities gathered here are deleted later, in list order, inside the transaction.
      List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<CymeVik.Business.Core.PersistenceBase>();


      DeleteSubjectReportTemplate(obj, deletedEntities);


      // The connection is opened here so that the data context and the transaction share it; the
      // finally block closes it after either a commit or a rollback.
      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();
      SqlTransaction transaction = connection.BeginTransaction();

      try
      {
        // Because the context is bound to this connection and transaction, each SubmitChanges
        // inside DeleteEntityList is part of the transaction.
        using (CymeVik.Business.Data.DataContexts.SubjectReportDataContext context = GetDataContextForUpdate(connection, transaction))
        {
           DeleteEntityList(context, deletedEntities);
        }

        //...commit the transaction
        transaction.Commit();
      }
      catch (Exception ex)
      {
        // Rollback undoes every delete already submitted by the loop in DeleteEntityList, even
        // though each one was submitted separately.
        transaction.Rollback();

        // Conflict exceptions are passed to SqlUtil.HandleSqlException first; the bare throw then
        // rethrows the original exception with its stack trace in every case.
        if (ex is ChangeConflictException)
        {
          SqlUtil.HandleSqlException((ChangeConflictException)ex);
        }
        throw;
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// Uses the same transactional delete as Delete(int), but takes the given template as it is,
    /// with no DeleteCustom check and no lookup by key.
    /// </summary>
    public static void Delete(CymeVik.Business.SubjectReports.SubjectReportTemplate obj)
    {
      List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<CymeVik.Business.Core.PersistenceBase>();


      DeleteSubjectReportTemplate(obj, deletedEntities);


      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();
      SqlTransaction transaction = connection.BeginTransaction();

      try
      {
        using (CymeVik.Business.Data.DataContexts.SubjectReportDataContext context = GetDataContextForUpdate(connection, transaction))
        {
           DeleteEntityList(context, deletedEntities);
        }

        //...commit the transaction
        transaction.Commit();
      }
      catch (Exception ex)
      {
        transaction.Rollback();

        if (ex is ChangeConflictException)
        {
          SqlUtil.HandleSqlException((ChangeConflictException)ex);
        }
        throw;
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// Queues each template of the EntitySet for deletion; the context parameter is not used, and
    /// nothing is deleted until DeleteEntityList runs.
    /// </summary>
    public static void DeleteSubjectReportTemplateList(CymeVik.Business.Data.DataContexts.SubjectReportDataContext context, EntitySet<global::CymeVik.Business.SubjectReports.SubjectReportTemplate> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
    {
      foreach (CymeVik.Business.SubjectReports.SubjectReportTemplate item in list)
      {
          DeleteSubjectReportTemplate(item, deletedEntities);
      }
    }

    /// <summary>
    /// Appends only the template itself to deletedEntities; no related entities are queued with it.
    /// </summary>
    internal static void DeleteSubjectReportTemplate(global::CymeVik.Business.SubjectReports.SubjectReportTemplate obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
    {
            deletedEntities.Add(obj);

    }
    #endregion

    #region Save
    /// <summary>
    /// Save checks this hook first and returns early on true; as written it returns false.
    /// </summary>
    static bool SaveCustom(CymeVik.Business.SubjectReports.SubjectReportTemplate obj)
    {
      return false;
    }

    /// <summary>
    /// Reset is called only after Commit succeeds, so a failed save leaves obj without that call.
    /// </summary>
    public static void Save(CymeVik.Business.SubjectReports.SubjectReportTemplate obj)
    {
      if (SaveCustom(obj))
      {
        return;
      }

      // In this flow the list stays empty, because SaveSubjectReportTemplate never adds to it, so
      // DeleteEntityList finds nothing to delete.
      List<CymeVik.Business.Core.PersistenceBase> deletedEntities = new List<CymeVik.Business.Core.PersistenceBase>();

      SqlConnection connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();
      SqlTransaction transaction = connection.BeginTransaction();

      try
      {
        using (CymeVik.Business.Data.DataContexts.SubjectReportDataContext context = GetDataContextForUpdate(connection, transaction))
        {
          SaveSubjectReportTemplate(context, obj, deletedEntities);

          // This submit runs before DeleteEntityList, so the insert or update is sent first within
          // the same transaction.
          context.SubmitChanges();

          DeleteEntityList(context, deletedEntities);
        }

        //...commit the transaction
        transaction.Commit();
        obj.Reset();
      }
      catch (Exception ex)
      {
        transaction.Rollback();

        if (ex is ChangeConflictException)
        {
          SqlUtil.HandleSqlException((ChangeConflictException)ex);
        }
        throw;
      }
      finally
      {
        connection.Close();
      }
    }

    /// <summary>
    /// Registers each item with the context but does not call SubmitChanges; the caller has to
    /// submit.
    /// </summary>
    public static void SaveSubjectReportTemplateList(CymeVik.Business.Data.DataContexts.SubjectReportDataContext context, EntitySet<global::CymeVik.Business.SubjectReports.SubjectReportTemplate> list, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
    {
      foreach (CymeVik.Business.SubjectReports.SubjectReportTemplate item in list)
      {
          SaveSubjectReportTemplate(context, item, deletedEntities);
      }
    }

    /// <summary>
    /// IsInsert selects InsertOnSubmit for new templates; otherwise the template is attached with
    /// obj.IsModified as the asModified flag. An unmodified template is then attached without any
    /// UPDATE, and a modified one is updated on SubmitChanges.
    /// </summary>
    internal static void SaveSubjectReportTemplate(CymeVik.Business.Data.DataContexts.SubjectReportDataContext context, global::CymeVik.Business.SubjectReports.SubjectReportTemplate obj, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
    {
      if (obj.IsInsert())
      {
        context.SubjectReportTemplate.InsertOnSubmit(obj);
      }
      else
      {
        context.SubjectReportTemplate.Attach(obj, obj.IsModified);
      }
    }
    #endregion

    #region EntityList
    /// <summary>
    /// For each entity, looks up the table for its runtime type, attaches the entity as unmodified,
    /// marks it for deletion and submits at once, so each entity gets its own SubmitChanges within
    /// the caller's transaction. Example: three queued templates give three attach-delete-submit
    /// cycles; if the second fails, the exception leaves the loop with the first delete submitted
    /// but not committed.
    /// </summary>
    internal static void DeleteEntityList(CymeVik.Business.Data.DataContexts.SubjectReportDataContext context, List<CymeVik.Business.Core.PersistenceBase> deletedEntities)
    {
      foreach (CymeVik.Business.Core.PersistenceBase obj in deletedEntities)
      {
        //This Strange code is to support EntirySet Works on .NET framework 3.5 SP1
        context.GetTable(obj.GetEntityType()).Attach(obj, false);
        context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
        context.SubmitChanges();

      }
    }

    #endregion
    #region GetByKey

    /// <summary>
    /// Returns the matching template, or null when no row has that id.
    /// </summary>
    public static CymeVik.Business.SubjectReports.SubjectReportTemplate GetByKey(int subjectReportTemplateId, int childDepth)
    {
      using (CymeVik.Business.Data.DataContexts.SubjectReportDataContext context = GetDataContextForSelect())
      {
        // LoadOptions has to be assigned before the query runs, because LINQ to SQL rejects
        // changes to LoadOptions once the context has returned results.
        context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
        
        return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, subjectReportTemplateId);
      }
    }


    #endregion

    #region DataLoadOptions
    /// <summary>
    /// Any depth of 1 or more is clamped to 1, so Int32.MaxValue and 3 share the cache entry for 1,
    /// while 0 or a negative depth keeps its own entry. On a cache miss an empty DataLoadOptions,
    /// requesting no related data, is built and stored, and the value that LoadOptionsCache.Add
    /// returns is handed back.
    /// </summary>
    static DataLoadOptions GetDefaultLoadOptions(int childDepth)
    {
      //as long as they are not LARGE objects, we'll always load ChildDepth of 1
      if (childDepth >= 1)
      {
        childDepth = 1;
      }

      DataLoadOptions options = CymeVik.Business.Data.Core.LoadOptionsCache.Get("SubjectReportDAO", childDepth);

      if (options != null)
      {
        return options;
      }

      options = new DataLoadOptions();

      options = CymeVik.Business.Data.Core.LoadOptionsCache.Add("SubjectReportDAO", childDepth, options);

      return options;
    }
    #endregion

    #region DataContexts
    /// <summary>
    /// Uses the context's default connection and leaves object tracking on, which writes need;
    /// deferred loading is off, so related data is not fetched lazily.
    /// </summary>
    static CymeVik.Business.Data.DataContexts.SubjectReportDataContext GetDataContextForUpdate()
    {
      return new CymeVik.Business.Data.DataContexts.SubjectReportDataContext() { DeferredLoadingEnabled = false };
    }

    /// <summary>
    /// Shares the caller's open connection and transaction; the caller closes the connection, as
    /// the finally blocks above do.
    /// </summary>
    static CymeVik.Business.Data.DataContexts.SubjectReportDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
    {
      return new CymeVik.Business.Data.DataContexts.SubjectReportDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
    }

    /// <summary>
    /// With tracking off, reads are lighter, but objects read here cannot be submitted through this
    /// context.
    /// </summary>
    static CymeVik.Business.Data.DataContexts.SubjectReportDataContext GetDataContextForSelect()
    {
      return new CymeVik.Business.Data.DataContexts.SubjectReportDataContext() { ObjectTrackingEnabled = false };
    }

    /// <summary>
    /// Works like the select context without arguments, but on the given connection; a null
    /// transaction leaves the context's Transaction unset.
    /// </summary>
    static CymeVik.Business.Data.DataContexts.SubjectReportDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
    {
      CymeVik.Business.Data.DataContexts.SubjectReportDataContext context =
      new CymeVik.Business.Data.DataContexts.SubjectReportDataContext(connection);

      if (transaction != null)
      {
        context.Transaction = transaction;
      }
      context.ObjectTrackingEnabled = false;

      return context;
    }
    #endregion

    #region Queries
    /// <summary>
    /// Holds the query expressions, which the static constructor assigns once; each call passes one
    /// of them to CompiledQueryExecutor with the data context and the parameters.
    /// </summary>
    private static class LinqQuery
    {
      #region Type Declarations
      #region GetReportsForIntervalQuery
      internal readonly static Expression<Func<CymeVik.Business.Data.DataContexts.SubjectReportDataContext, Int32, Int32, Boolean, IQueryable<CymeVik.Common.Core.Entities.IDescriptiveEntity>>> GetReportsForIntervalQuery;
      #endregion
      #region GetUniveralReportsQuery
      internal readonly static Expression<Func<CymeVik.Business.Data.DataContexts.SubjectReportDataContext, Int32, Boolean, IQueryable<CymeVik.Common.Core.Entities.IDescriptiveEntity>>> GetUniveralReportsQuery;
      #endregion
      #region GetByKey
      internal readonly static Expression<Func<CymeVik.Business.Data.DataContexts.SubjectReportDataContext, Int32, CymeVik.Business.SubjectReports.SubjectReportTemplate>> GetByKey;
      #endregion
      #endregion

      #region Method Declarations

      static LinqQuery()
      {
        #region GetReportsForIntervalQuery
        // The inner Any calls become correlated existence subqueries; a template that meets both
        // conditions is still returned once, because the filter applies to SubjectReportTemplate
        // rows.
        GetReportsForIntervalQuery = (db, projectId, intervalId, excludeIfNotAllowedForSubject) =>
          db.SubjectReportTemplate
            .Where(srt => srt.ProjectId == projectId
              && (!excludeIfNotAllowedForSubject || srt.AvailableToSubjects)
              && (db.SubjectReportTemplateIntervalVariableGroup.Any(srtivg => srtivg.SubjectReportTemplateId == srt.SubjectReportTemplateId && srtivg.IntervalId == intervalId)
                || db.SubjectReportTemplateAlias.Any(srta => srta.SubjectReportTemplateId == srt.SubjectReportTemplateId && srta.SystemVariableId == SystemVariableEnum.EncounterDate.IntValue)))
            .Select(srt => (IDescriptiveEntity)new DescriptiveEntity(srt.SubjectReportTemplateId, srt.DisplayName, srt.Description));
        #endregion
        #region GetUniveralReportsQuery
        // Negates the same OR as the interval query, but drops the intervalId filter on group
        // rows, so a link to any interval excludes the template.
        GetUniveralReportsQuery = (db, projectId, excludeIfNotAllowedForSubject) =>
          db.SubjectReportTemplate
            .Where(srt => srt.ProjectId == projectId
              && (!excludeIfNotAllowedForSubject || srt.AvailableToSubjects)
              && !(db.SubjectReportTemplateIntervalVariableGroup.Any(srtivg => srtivg.SubjectReportTemplateId == srt.SubjectReportTemplateId)
                || db.SubjectReportTemplateAlias.Any(srta => srta.SubjectReportTemplateId == srt.SubjectReportTemplateId && srta.SystemVariableId == SystemVariableEnum.EncounterDate.IntValue)))
            .Select(srt => (IDescriptiveEntity)new DescriptiveEntity(srt.SubjectReportTemplateId, srt.DisplayName, srt.Description));
        #endregion
        #region GetByKey
        // SingleOrDefault gives null when no row matches and throws if more than one row has the
        // id.
        GetByKey = (db, subjectReportTemplateId) =>
          db.SubjectReportTemplate.SingleOrDefault(alias => alias.SubjectReportTemplateId == subjectReportTemplateId);
        #endregion
      }

      #endregion
    }
#endregion
  }
}
