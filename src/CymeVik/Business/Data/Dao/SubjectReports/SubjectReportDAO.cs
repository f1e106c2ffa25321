/*
 * Stores report templates for subjects and queries them. The stored-procedure helpers take the
 * caller's SqlContext and build one command per call with parameters, then replace its values for
 * each row. Save and both Delete overloads create a LINQ to SQL data context on the connection and
 * transaction of a new SqlContext that wraps the caller's one. They queue the entity for insert,
 * update or delete and then submit. Lookups use a separate context that does not track objects.
 * Load options come from a shared cache keyed by type name and by a child depth that is capped at
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using NLog;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.SubjectReports;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using System.Data.Linq.SqlClient;

namespace CymeVik.Business.Data.Dao.SubjectReports
{
    public static class SubjectReportDAO
    {
        /// <summary>
        /// Runs the child-data delete procedure for one template id on the caller's connection. A
        /// null context throws here, unlike Save and Delete, which accept null.
        /// </summary>
        public static void DeleteSubjectReportTemplateChildData(SqlContext context, int subjectReportTemplateId)
        {
            if (context == null)
            {
                throw new Exception("Assert context (type SqlContext) is not null");
            }

            var _command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateChildDataDelete");
            _command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId));
            context.InitializeCommand(_command);
            _command.ExecuteNonQuery();
        }

        /// <summary>
        /// Maps outdated alias codes to their replacements for one template. Lookups on the result
        /// ignore case under the current culture, so "Weight" and "WEIGHT" find the same entry.
        /// When the procedure returns the same old alias twice, the first row's new alias wins and
        /// later rows are dropped.
        /// </summary>
        public static Dictionary<string, string> GetOutdatedCodes(int subjectReportTemplateId, SqlContext context)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateOutdatedAliasCodeListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId));

            var dict = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

            // The command runs through a new SqlContext built from the caller's one. The reader is
            // closed before that context is disposed.
            using (var ctx = new SqlContext(context))
            {
                ctx.InitializeCommand(command);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string oldAlias = SqlUtil.ReadStringValue(reader, "OldAlias", true);
                        string newAlias = SqlUtil.ReadStringValue(reader, "NewAlias", true);

                        if (!dict.ContainsKey(oldAlias))
                        {
                            dict.Add(oldAlias, newAlias);
                        }
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Inserts one row per interval and variable-group pair for the template. The command and
        /// its parameters are built and initialised once. The zeros are placeholders that each loop
        /// pass overwrites before executing, so an empty list runs nothing.
        /// </summary>
        public static void InsertIntervalVariableGroups(SqlContext context, int subjectReportTemplateId, IList<SubjectReportTemplateIntervalVariableGroup> intervalVariableGroups)
        {
            if (context == null)
                throw new Exception("Assert context (type SqlContext) is not null");

            var command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateIntervalVariableGroupInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", 0));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", 0));

            context.InitializeCommand(command);

            foreach (var item in intervalVariableGroups)
            {
                // These lookups rely on the parameters added above carrying the "@" prefix in
                // their names.
                command.Parameters["@IntervalId"].Value = item.IntervalId;
                command.Parameters["@VariableGroupId"].Value = item.VariableGroupId;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one alias row per item, using the same build-once, fill-per-row command as
        /// InsertIntervalVariableGroups. SubjectReportTemplateId and SubjectReportTemplateAliasId
        /// are set only here, so every row gets these same values.
        /// </summary>
        public static void InsertAliases(SqlContext context, int subjectReportTemplateId, List<SubjectReportTemplateAlias> aliases)
        {
            if (context == null)
            {
                throw new Exception("Assert context (type SqlContext) is not null");
            }

            var command = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateAliasInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateAliasId", 0));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", 0));
            command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", 0));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80, ""));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsPartOfEncounterCollection", false));

            context.InitializeCommand(command);

            foreach (SubjectReportTemplateAlias item in aliases)
            {
                // A null VariableId or SystemVariableId is sent as DBNull. The object cast gives
                // the ?? operands a common type, which int? and DBNull lack.
                command.Parameters["@VariableId"].Value = item.VariableId ?? (object)DBNull.Value;
                command.Parameters["@SystemVariableId"].Value = item.SystemVariableId ?? (object)DBNull.Value;
                command.Parameters["@IsIntermediateVariable"].Value = item.IsIntermediateVariable;
                command.Parameters["@VariableAlias"].Value = item.VariableAlias;
                command.Parameters["@IsPartOfEncounterCollection"].Value = item.IsPartOfEncounterCollection;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lists the project's templates that are linked to the given interval through at least one
        /// interval and variable-group row. When excludeIfNotAllowedForSubject is true, only
        /// templates with AvailableToSubjects set are returned. When it is false, that flag is
        /// ignored.
        /// </summary>
        public static List<IDescriptiveEntity> GetIntervalReports(int projectId, int intervalId, bool excludeIfNotAllowedForSubject)
        {
            using (var context = GetDataContextForSelect())
            {
                var query = CompiledQueryExecutor.Execute(context, LinqQuery.GetReportsForIntervalQuery, projectId, intervalId, excludeIfNotAllowedForSubject);
                // ToList runs the query while the data context is still open. Returning the lazy
                // query instead would fail once the using block disposes the context.
                return query.ToList();
            }
        }

        public static List<IDescriptiveEntity> GetUniversalsReports(int projectId, bool excludeIfNotAllowedForSubject)
        {
            using (var context = GetDataContextForSelect())
            {
                // Universal reports are templates of the project tied to no interval whose
                // template does not contain the <<ProjectSitePhone>> token.
                var query = CompiledQueryExecutor.Execute(context, LinqQuery.GetUniversalReportsQuery, projectId, excludeIfNotAllowedForSubject);
                return query.ToList();
            }
        }

        /// <summary>
        /// Returns false, so Delete(int) always goes on to the standard delete path.
        /// </summary>
        private static bool DeleteCustom(int subjectReportTemplateId, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// sourceMethod is not used; the result depends only on childDepth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Returns false, so Save always goes on to the standard insert or update path.
        /// </summary>
        private static bool SaveCustom(SubjectReportTemplate entity, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// Deletes by id: it loads the template, then deletes it through an update context bound to
        /// the SqlContext's transaction. GetDefaultLoadOptions caps the Int32.MaxValue child depth
        /// to zero. An unknown id returns without any further database work.
        /// </summary>
        public static void Delete(int subjectReportTemplateId, SqlContext context = null)
        {
            if (DeleteCustom(subjectReportTemplateId, context))
            {
                return;
            }

            var SubjectReportTemplate = GetByKey(subjectReportTemplateId, Int32.MaxValue);
            if (SubjectReportTemplate == null)
            {
                // return because the entity is never persisted
                return;
            }

            // DeleteSubjectReportTemplate adds only the template itself, so this list ends up with
            // one entry.
            var deletedEntities = new List<PersistenceBase>();

            DeleteSubjectReportTemplate(SubjectReportTemplate, deletedEntities);

            using (var ctx = new SqlContext(context, true))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(ctx))
                    {
                        // The entity came from a select context that does not track objects.
                        // DeleteEntityList therefore attaches it to this new context before
                        // deleting it.
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                }
                catch (Exception exception)
                {
                        // Any failure, including one from SubmitChanges, goes to the SqlContext
                        // instead of being thrown here. Whether it propagates depends on
                        // HandleException.
                        ctx.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Deletes an entity the caller already holds, so there is no lookup by id. DeleteCustom is
        /// not consulted on this path.
        /// </summary>
        public static void Delete(SubjectReportTemplate entity, SqlContext context = null)
        {
            var deletedEntities = new List<PersistenceBase>();

            DeleteSubjectReportTemplate(entity, deletedEntities);

            using (var ctx = new SqlContext(context, true))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(ctx))
                    {
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                }
                catch (Exception exception)
                {
                        ctx.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Queues each template in the list for deletion. Nothing reaches the database until
        /// DeleteEntityList runs.
        /// </summary>
        internal static void DeleteSubjectReportTemplateList(IEnumerable<SubjectReportTemplate> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var childEntity in list)
            {
                DeleteSubjectReportTemplate(childEntity, deletedEntities);
            }
        }

        /// <summary>
        /// Only appends to the list; callers pass the list to DeleteEntityList later.
        /// </summary>
        internal static void DeleteSubjectReportTemplate(SubjectReportTemplate entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);            
        }

        /// <summary>
        /// Inserts or updates one template inside the SqlContext's transaction. SubmitChanges runs
        /// before DeleteEntityList, so pending inserts and updates are written before any queued
        /// deletes. SaveSubjectReportTemplate adds nothing to deletedEntities, so the delete step
        /// has nothing to do here.
        /// </summary>
        public static void Save(SubjectReportTemplate entity, SqlContext context = null)
        {
            if (SaveCustom(entity, context))
            {
                return;
            }

            var deletedEntities = new List<PersistenceBase>();

            using (var ctx = new SqlContext(context, true))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(ctx))
                    {
                        SaveSubjectReportTemplate(dataContext, entity, deletedEntities);
                        dataContext.SubmitChanges();
                        DeleteEntityList(dataContext, deletedEntities);
                    }

                    // Reached only after every submit has succeeded. Any exception jumps to the
                    // catch block and skips it.
                    entity.Reset();
                }
                catch (Exception exception)
                {
                        ctx.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Queues each child template for insert or update on the given context. The caller must
        /// call SubmitChanges afterwards.
        /// </summary>
        public static void SaveSubjectReportTemplateList(SubjectReportDataContext context, EntitySet<SubjectReportTemplate> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var childEntity in list)
            {
                SaveSubjectReportTemplate(context, childEntity, deletedEntities);
            }
        }

        /// <summary>
        /// New entities are queued for insert. Existing ones are attached with IsModified as LINQ
        /// to SQL's asModified flag. True makes SubmitChanges write an update with all members
        /// treated as changed. False attaches the entity unchanged, so nothing is written for it.
        /// </summary>
        internal static void SaveSubjectReportTemplate(SubjectReportDataContext context, SubjectReportTemplate entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.SubjectReportTemplate.InsertOnSubmit(entity);
            }
            else
            {
                context.SubjectReportTemplate.Attach(entity, entity.IsModified);
            }
        }

        /// <summary>
        /// Deletes entities in list order, calling SubmitChanges once per entity. Deletes earlier
        /// in the list have already been sent to the database when a later one fails.
        /// </summary>
        internal static void DeleteEntityList(SubjectReportDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
            {
                // Basically the same as Table<T>.Attach()
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                // DeleteOnSubmit needs an entity that the context tracks, which is why it is
                // attached first. GetTable by runtime type lets one list hold entities of
                // different types.
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Loads one template by id from a context that does not track objects. It returns null
        /// when no row matches. The context is disposed on return, so the entity is detached from
        /// it.
        /// </summary>
        public static SubjectReportTemplate GetByKey(int subjectReportTemplateId, int childDepth)
        {
            using (var context = GetDataContextForSelect())
            {
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, subjectReportTemplateId);
            }
        }

        /// <summary>
        /// Positive depths are clamped to zero, so Delete's Int32.MaxValue and a depth of 0 both
        /// use cache key 0. Negative values pass through unchanged. The options created here are
        /// empty, so no related sets are loaded eagerly.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth > 0)
            {
                childDepth = 0;
            }

            DataLoadOptions loadOptions = LoadOptionsCache.Get("SubjectReportDAO", childDepth);

            if (loadOptions != null)
            {
                return loadOptions;
            }

            loadOptions = new DataLoadOptions();

            // Callers receive the object returned by Add, which is not necessarily the instance
            // created above.
            loadOptions = LoadOptionsCache.Add("SubjectReportDAO", childDepth, loadOptions);

            return loadOptions;
        }

        /// <summary>
        /// Update contexts keep change tracking on so that SubmitChanges works. They turn off
        /// deferred loading, so navigation properties are not fetched lazily.
        /// </summary>
        private static SubjectReportDataContext GetDataContextForUpdate()
        {
            var context = new SubjectReportDataContext();
            context.DeferredLoadingEnabled = false;
            return context;
        }

        /// <summary>
        /// With a SqlContext, the data context runs on its connection and inside its transaction,
        /// so submits share the caller's transaction. With null, it falls back to a context built
        /// with the parameterless constructor.
        /// </summary>
        private static SubjectReportDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }

            var context = new SubjectReportDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction;
            context.DeferredLoadingEnabled = false;
            return context;
        }

        /// <summary>
        /// With object tracking off, SubmitChanges cannot be used on this context. Entities loaded
        /// here must be attached to an update context before they are saved or deleted.
        /// </summary>
        private static SubjectReportDataContext GetDataContextForSelect()
        {
            var context = new SubjectReportDataContext();
            context.ObjectTrackingEnabled = false;
            return context;
        }

        /// <summary>
        /// The select counterpart of the SqlContext overload above; it shares the caller's
        /// connection and transaction.
        /// </summary>
        private static SubjectReportDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }

            var context = new SubjectReportDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction;
            context.ObjectTrackingEnabled = false;
            return context;
        }

        private static class LinqQuery
        {
            /// <summary>
            /// Selects templates of the project with at least one interval and variable-group row
            /// for intervalId. The flag test is written as "flag == false || AvailableToSubjects",
            /// so passing false turns off the availability filter inside the SQL itself.
            /// </summary>
            internal readonly static System.Linq.Expressions.Expression<Func<SubjectReportDataContext, int, int, bool, IQueryable<IDescriptiveEntity>>> GetReportsForIntervalQuery =
                (ctx, projectId, intervalId, excludeIfNotAllowedForSubject) =>
                (from report in ctx.SubjectReportTemplate
                 where report.ProjectId == projectId &&
                     ctx.SubjectReportTemplateIntervalVariableGroup.Any(reportInterval => reportInterval.SubjectReportTemplateId == report.SubjectReportTemplateId &&
                         reportInterval.IntervalId == intervalId) &&
                     (excludeIfNotAllowedForSubject == false || report.AvailableToSubjects)
                 select report).Cast<IDescriptiveEntity>();

            /// <summary>
            /// SqlMethods.Like becomes a SQL LIKE with % wildcards on both sides, so any template
            /// whose text contains the token anywhere is excluded. It works only when LINQ to SQL
            /// translates the query, not when evaluated in memory.
            /// </summary>
            internal readonly static System.Linq.Expressions.Expression<Func<SubjectReportDataContext, int, bool, IQueryable<IDescriptiveEntity>>> GetUniversalReportsQuery =
            (ctx, projectId, excludeIfNotAllowedForSubject) =>
            (from report in ctx.SubjectReportTemplate
             where report.ProjectId == projectId &&
               !ctx.SubjectReportTemplateIntervalVariableGroup.Any(reportInterval => reportInterval.SubjectReportTemplateId == report.SubjectReportTemplateId) &&
               (excludeIfNotAllowedForSubject == false || report.AvailableToSubjects == true) &&
               !SqlMethods.Like(report.Template, "%<<ProjectSitePhone>>%")
             select report).Cast<IDescriptiveEntity>();
          /// <summary>
          /// Left-joins the template to its interval and variable-group rows and to its alias rows
          /// through DefaultIfEmpty, but selects only the template. For example, a template with 2
          /// groups and 3 aliases yields 6 rows of the same template. FirstOrDefault keeps the
          /// first of them, or null when the id has no row.
          /// </summary>
          internal readonly static System.Linq.Expressions.Expression<Func<SubjectReportDataContext, int, SubjectReportTemplate>> GetByKey =
                (ctx, subjectReportTemplateId) =>
                    (from subjectReportTemplate in ctx.SubjectReportTemplate
                     where subjectReportTemplate.SubjectReportTemplateId == subjectReportTemplateId
                     from subjectReportTemplateIntervalVariableGroup in ctx.SubjectReportTemplateIntervalVariableGroup
                     .Where(c => c.SubjectReportTemplateId == subjectReportTemplate.SubjectReportTemplateId)
                     .DefaultIfEmpty()
                     from subjectReportTemplateAlias in ctx.SubjectReportTemplateAlias
                     .Where(c => c.SubjectReportTemplateId == subjectReportTemplate.SubjectReportTemplateId)
                     .DefaultIfEmpty()
                     select subjectReportTemplate).FirstOrDefault();
        }
    }
}
