/*
 * Reads, lists, saves and deletes chart definitions and their child rows through a LINQ to SQL
 * WorkspaceDataContext. Reads eagerly load children to a chosen depth, capped at three levels.
 * Saving walks the graph top-down, queuing each row for insert or attaching it, submits that
 * batch, and only then deletes the rows gathered in a shared deletedEntities list. The Delete
 * helpers fill that list children-first, so DeleteEntityList, which submits one row at a time in
 * list order, removes each child before the row that owns it. The public Save and Delete(int)
 * entry points first call SaveCustom and DeleteCustom.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Workspaces
{
    public static class ChartDefinitionDAO
    {
        /// <summary>
        /// Deletes a chart by id. The fallback below runs only when DeleteCustom returns false. It
        /// loads the graph with int.MaxValue depth, which GetDefaultLoadOptions clamps to 3, so
        /// every child the Delete helpers walk is loaded. That read uses its own select context,
        /// not the caller's transaction.
        /// </summary>
        public static void Delete(int chartDefinitionId, SqlContext context = null)
        {
            // DeleteCustom returns true after running the stored procedure, and the method returns
            // here.
            if (DeleteCustom(chartDefinitionId, context)) return;

            var entity = GetByKey(chartDefinitionId, int.MaxValue);
            // An unknown id is a silent no-op.
            if (entity == null) return;

            var deletedEntities = new List<PersistenceBase>();
            // Only gathers the chart and its descendants, children first; nothing touches the
            // database yet.
            DeleteChartDefinition(entity, deletedEntities);

            using (var sqlContext = new SqlContext(context))
            {
                try
                {
                    // The update context reuses sqlContext's connection and transaction, so the
                    // deletes run inside whatever transaction it carries.
                    using (var dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are handed to HandleException rather than thrown from here; whether
                    // they surface to the caller depends on that method.
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Deletes an in-memory graph without DeleteCustom and without loading anything, so the
        /// caller's object must already hold its children. A null ChartDisplayProperties throws
        /// when DeleteChartDisplayProperties reads its ChartFrame.
        /// </summary>
        public static void Delete(ChartDefinition entity, SqlContext context = null)
        {
            var deletedEntities = new List<PersistenceBase>();
            DeleteChartDefinition(entity, deletedEntities);

            using (var sqlContext = new SqlContext(context))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Each list helper only appends, so the order of items in list becomes the order of their
        /// DELETE statements.
        /// </summary>
        internal static void DeleteChartDefinitionList(IEnumerable<ChartDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartDefinition(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Appends the chart's subtree in post-order. Example: a chart with display properties
        /// (frame, font, legend with font), value labels, one item with one group holding one
        /// value, and one axis with a font queues 12 rows. The order is frame, font, legend font,
        /// legend, display properties, value labels, group value, group, item, axis font, axis, and
        /// the chart last.
        /// </summary>
        internal static void DeleteChartDefinition(ChartDefinition entity, List<PersistenceBase> deletedEntities)
        {
            DeleteChartDisplayProperties(entity.ChartDisplayProperties, deletedEntities);
            DeleteChartValueLabelsDefinition(entity.ChartValueLabelsDefinition, deletedEntities);
            // Children moved to the Deleted lists but not yet saved are queued along with the
            // current ones.
            DeleteChartItemDefinitionList(entity.DeletedChartItemDefinitionList, deletedEntities);
            DeleteChartItemDefinitionList(entity.ChartItemDefinitionList, deletedEntities);
            DeleteAxisDefinitionList(entity.DeletedAxisDefinitionList, deletedEntities);
            DeleteAxisDefinitionList(entity.AxisDefinitionList, deletedEntities);
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteChartDisplayPropertiesList(IEnumerable<ChartDisplayProperties> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartDisplayProperties(entity, deletedEntities);
            }
        }

        /// <summary>
        /// The frame, the font and the legend (itself after its own font) all come before the
        /// display properties that hold them.
        /// </summary>
        internal static void DeleteChartDisplayProperties(ChartDisplayProperties entity, List<PersistenceBase> deletedEntities)
        {
            DeleteChartFrame(entity.ChartFrame, deletedEntities);
            DeleteFontInfo(entity.FontInfo, deletedEntities);
            DeleteLegendDefinition(entity.LegendDefinition, deletedEntities);
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteChartFrameList(IEnumerable<ChartFrame> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartFrame(entity, deletedEntities);
            }
        }

        /// <summary>
        /// A leaf row with no children, so it is only appended.
        /// </summary>
        internal static void DeleteChartFrame(ChartFrame entity, List<PersistenceBase> deletedEntities)
        {
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteFontInfoList(IEnumerable<FontInfo> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteFontInfo(entity, deletedEntities);
            }
        }

        internal static void DeleteFontInfo(FontInfo entity, List<PersistenceBase> deletedEntities)
        {
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteLegendDefinitionList(IEnumerable<LegendDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteLegendDefinition(entity, deletedEntities);
            }
        }

        /// <summary>
        /// The legend's font is queued before the legend.
        /// </summary>
        internal static void DeleteLegendDefinition(LegendDefinition entity, List<PersistenceBase> deletedEntities)
        {
            DeleteFontInfo(entity.FontInfo, deletedEntities);
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteChartValueLabelsDefinitionList(IEnumerable<ChartValueLabelsDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartValueLabelsDefinition(entity, deletedEntities);
            }
        }

        internal static void DeleteChartValueLabelsDefinition(ChartValueLabelsDefinition entity, List<PersistenceBase> deletedEntities)
        {
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteChartItemDefinitionList(IEnumerable<ChartItemDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartItemDefinition(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Both the groups marked deleted and the current groups, each with its values, are queued
        /// before the item.
        /// </summary>
        internal static void DeleteChartItemDefinition(ChartItemDefinition entity, List<PersistenceBase> deletedEntities)
        {
            DeleteChartItemGroupDefinitionList(entity.DeletedChartItemGroupDefinitionList, deletedEntities);
            DeleteChartItemGroupDefinitionList(entity.ChartItemGroupDefinitionList, deletedEntities);
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteChartItemGroupDefinitionList(IEnumerable<ChartItemGroupDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartItemGroupDefinition(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Every value, marked deleted or current, precedes its group.
        /// </summary>
        internal static void DeleteChartItemGroupDefinition(ChartItemGroupDefinition entity, List<PersistenceBase> deletedEntities)
        {
            DeleteChartItemGroupValueList(entity.DeletedChartItemGroupValueList, deletedEntities);
            DeleteChartItemGroupValueList(entity.ChartItemGroupValueList, deletedEntities);
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteChartItemGroupValueList(IEnumerable<ChartItemGroupValue> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteChartItemGroupValue(entity, deletedEntities);
            }
        }

        internal static void DeleteChartItemGroupValue(ChartItemGroupValue entity, List<PersistenceBase> deletedEntities)
        {
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        internal static void DeleteAxisDefinitionList(IEnumerable<AxisDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteAxisDefinition(entity, deletedEntities);
            }
        }

        /// <summary>
        /// The axis font is queued before the axis.
        /// </summary>
        internal static void DeleteAxisDefinition(AxisDefinition entity, List<PersistenceBase> deletedEntities)
        {
            DeleteFontInfo(entity.FontInfo, deletedEntities);
            // Delete from list of parent
            deletedEntities.Add(entity);
        }

        /// <summary>
        /// Saves a chart graph in one data context. SaveChartDefinition registers the rows and the
        /// first SubmitChanges writes the inserts and updates. Only afterwards does
        /// DeleteEntityList remove the rows the graph marked deleted, each with its own submit.
        /// SaveCustom runs first and throws when context is non-null.
        /// </summary>
        public static void Save(ChartDefinition entity, SqlContext context = null)
        {
            // A true result means SaveCustom has already validated and saved the graph.
            if (SaveCustom(entity, context)) return;

            var deletedEntities = new List<PersistenceBase>();

            using (var sqlContext = new SqlContext(context))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        SaveChartDefinition(dataContext, entity, deletedEntities);
                        // Inserts and updates must reach the database before the deletes, which
                        // run as separate submits afterwards.
                        dataContext.SubmitChanges();
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                    // Reset runs only when both the submit and the deletes finish without an
                    // exception.
                    entity.Reset();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// The public list savers iterate the EntitySet and register each row the same way.
        /// </summary>
        public static void SaveChartDefinitionList(WorkspaceDataContext context, EntitySet<ChartDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartDefinition(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Registers the chart with the context. A new row is queued with InsertOnSubmit; an
        /// existing one is attached with IsModified as the asModified flag, so an unchanged row is
        /// tracked but yields no UPDATE. Children are then registered the same way, and rows in the
        /// Deleted lists are appended to deletedEntities. Nothing reaches the database until the
        /// caller submits.
        /// </summary>
        internal static void SaveChartDefinition(WorkspaceDataContext context, ChartDefinition entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartDefinition.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartDefinition.Attach(entity, entity.IsModified);
            }

            SaveChartDisplayProperties(context, entity.ChartDisplayProperties, deletedEntities);
            SaveChartValueLabelsDefinition(context, entity.ChartValueLabelsDefinition, deletedEntities);
            SaveChartItemDefinitionList(context, entity.ChartItemDefinitionList, deletedEntities);

            // Only the Deleted list is queued here; the current items were registered for save
            // just above.
            foreach (var childEntity in entity.DeletedChartItemDefinitionList)
            {
                DeleteChartItemDefinition(childEntity, deletedEntities);
            }

            SaveAxisDefinitionList(context, entity.AxisDefinitionList, deletedEntities);

            foreach (var childEntity in entity.DeletedAxisDefinitionList)
            {
                DeleteAxisDefinition(childEntity, deletedEntities);
            }
        }

        public static void SaveChartDisplayPropertiesList(WorkspaceDataContext context, EntitySet<ChartDisplayProperties> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartDisplayProperties(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// The frame, the font and the legend are single references rather than lists, so each is
        /// saved directly after the display properties row.
        /// </summary>
        internal static void SaveChartDisplayProperties(WorkspaceDataContext context, ChartDisplayProperties entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartDisplayProperties.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartDisplayProperties.Attach(entity, entity.IsModified);
            }

            SaveChartFrame(context, entity.ChartFrame, deletedEntities);
            SaveFontInfo(context, entity.FontInfo, deletedEntities);
            SaveLegendDefinition(context, entity.LegendDefinition, deletedEntities);
        }

        public static void SaveChartFrameList(WorkspaceDataContext context, EntitySet<ChartFrame> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartFrame(context, entity, deletedEntities);
            }
        }

        internal static void SaveChartFrame(WorkspaceDataContext context, ChartFrame entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartFrame.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartFrame.Attach(entity, entity.IsModified);
            }
        }

        public static void SaveFontInfoList(WorkspaceDataContext context, EntitySet<FontInfo> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveFontInfo(context, entity, deletedEntities);
            }
        }

        internal static void SaveFontInfo(WorkspaceDataContext context, FontInfo entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.FontInfo.InsertOnSubmit(entity);
            }
            else
            {
                context.FontInfo.Attach(entity, entity.IsModified);
            }
        }

        public static void SaveLegendDefinitionList(WorkspaceDataContext context, EntitySet<LegendDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveLegendDefinition(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// The legend's font is registered after the legend itself.
        /// </summary>
        internal static void SaveLegendDefinition(WorkspaceDataContext context, LegendDefinition entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.LegendDefinition.InsertOnSubmit(entity);
            }
            else
            {
                context.LegendDefinition.Attach(entity, entity.IsModified);
            }

            SaveFontInfo(context, entity.FontInfo, deletedEntities);
        }

        public static void SaveChartValueLabelsDefinitionList(WorkspaceDataContext context, EntitySet<ChartValueLabelsDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartValueLabelsDefinition(context, entity, deletedEntities);
            }
        }

        internal static void SaveChartValueLabelsDefinition(WorkspaceDataContext context, ChartValueLabelsDefinition entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartValueLabelsDefinition.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartValueLabelsDefinition.Attach(entity, entity.IsModified);
            }
        }

        public static void SaveChartItemDefinitionList(WorkspaceDataContext context, EntitySet<ChartItemDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartItemDefinition(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// The item's current groups are saved with their values, while groups marked deleted go to
        /// deletedEntities for the later delete phase.
        /// </summary>
        internal static void SaveChartItemDefinition(WorkspaceDataContext context, ChartItemDefinition entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartItemDefinition.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartItemDefinition.Attach(entity, entity.IsModified);
            }

            SaveChartItemGroupDefinitionList(context, entity.ChartItemGroupDefinitionList, deletedEntities);

            foreach (var childEntity in entity.DeletedChartItemGroupDefinitionList)
            {
                DeleteChartItemGroupDefinition(childEntity, deletedEntities);
            }
        }

        public static void SaveChartItemGroupDefinitionList(WorkspaceDataContext context, EntitySet<ChartItemGroupDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartItemGroupDefinition(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// Same pattern one level down: current values are saved, and values marked deleted are
        /// queued.
        /// </summary>
        internal static void SaveChartItemGroupDefinition(WorkspaceDataContext context, ChartItemGroupDefinition entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartItemGroupDefinition.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartItemGroupDefinition.Attach(entity, entity.IsModified);
            }

            SaveChartItemGroupValueList(context, entity.ChartItemGroupValueList, deletedEntities);

            foreach (var childEntity in entity.DeletedChartItemGroupValueList)
            {
                DeleteChartItemGroupValue(childEntity, deletedEntities);
            }
        }

        public static void SaveChartItemGroupValueList(WorkspaceDataContext context, EntitySet<ChartItemGroupValue> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveChartItemGroupValue(context, entity, deletedEntities);
            }
        }

        internal static void SaveChartItemGroupValue(WorkspaceDataContext context, ChartItemGroupValue entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.ChartItemGroupValue.InsertOnSubmit(entity);
            }
            else
            {
                context.ChartItemGroupValue.Attach(entity, entity.IsModified);
            }
        }

        public static void SaveAxisDefinitionList(WorkspaceDataContext context, EntitySet<AxisDefinition> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveAxisDefinition(context, entity, deletedEntities);
            }
        }

        /// <summary>
        /// The axis's font is registered after the axis.
        /// </summary>
        internal static void SaveAxisDefinition(WorkspaceDataContext context, AxisDefinition entity, List<PersistenceBase> deletedEntities)
        {
            if (entity.IsInsert())
            {
                context.AxisDefinition.InsertOnSubmit(entity);
            }
            else
            {
                context.AxisDefinition.Attach(entity, entity.IsModified);
            }

            SaveFontInfo(context, entity.FontInfo, deletedEntities);
        }

        /// <summary>
        /// Deletes rows one by one in list order. Each entity is first attached unmodified to the
        /// table for entity.GetEntityType(), because DeleteOnSubmit rejects entities the context
        /// does not track. It is then deleted and submitted on its own, so a child's DELETE runs
        /// before its owner's. A failure stops the loop after the earlier rows were already
        /// submitted; whether they persist depends on the surrounding transaction.
        /// </summary>
        internal static void DeleteEntityList(WorkspaceDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        /// <summary>
        /// Reads one chart with its children eagerly loaded to childDepth levels, clamped to 3, on
        /// its own connection. The select context has tracking off, which in LINQ to SQL also turns
        /// off deferred loading, so children beyond that depth stay unloaded instead of being
        /// fetched on access.
        /// </summary>
        public static ChartDefinition GetByKey(int chartDefinitionId, int childDepth)
        {
            using (var context = GetDataContextForSelect())
            {
                // LoadOptions must be assigned before any query runs on this DataContext.
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, chartDefinitionId);
            }
        }

        /// <summary>
        /// Builds and caches the eager-load plan per depth. For example, childDepth 7 is clamped to
        /// 3 and loads every level. Depth 2 loads the chart's four children plus the frame, font
        /// and legend, the item groups and the axis font, but not the legend font or the group
        /// values. Depth 0 or below adds no LoadWith and is cached under that value.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Limit the child depth to three levels.
            if (childDepth > 3) childDepth = 3;

            // Attempt to retrieve a DataLoadOptions from the cache.
            var options = LoadOptionsCache.Get("ChartDefinitionDAO", childDepth);
            // A cached instance is shared across contexts; once assigned to a context, a
            // DataLoadOptions cannot be changed.
            if (options != null)
            {
                return options;
            }

            // Create the DataLoadOptions object.
            options = new DataLoadOptions();

            if (childDepth >= 1)
            {
                options.LoadWith<ChartDefinition>(level1 => level1.ChartDisplayProperties);
                options.LoadWith<ChartDefinition>(level1 => level1.ChartValueLabelsDefinition);
                options.LoadWith<ChartDefinition>(level1 => level1.ChartItemDefinitionList);
                options.LoadWith<ChartDefinition>(level1 => level1.AxisDefinitionList);
            }

            if (childDepth >= 2)
            {
                options.LoadWith<ChartDisplayProperties>(level2 => level2.ChartFrame);
                options.LoadWith<ChartDisplayProperties>(level2 => level2.FontInfo);
                options.LoadWith<ChartDisplayProperties>(level2 => level2.LegendDefinition);
                options.LoadWith<ChartItemDefinition>(level2 => level2.ChartItemGroupDefinitionList);
                options.LoadWith<AxisDefinition>(level2 => level2.FontInfo);
            }

            if (childDepth >= 3)
            {
                options.LoadWith<LegendDefinition>(level3 => level3.FontInfo);
                options.LoadWith<ChartItemGroupDefinition>(level3 => level3.ChartItemGroupValueList);
            }

            // Store the DataLoadOptions object in the cache.
            options = LoadOptionsCache.Add("ChartDefinitionDAO", childDepth, options);

            // The object returned is the one Add hands back, which replaces the local instance
            // built above.
            return options;
        }

        /// <summary>
        /// Update contexts turn off deferred loading, so touching an unloaded relation during save
        /// or delete issues no query. Tracking stays on because InsertOnSubmit, Attach and
        /// DeleteOnSubmit need it.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForUpdate()
        {
            return new WorkspaceDataContext { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// With a SqlContext, the data context runs on its connection and enlists in its
        /// transaction.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }

            return new WorkspaceDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false
            };
        }

        /// <summary>
        /// Select contexts turn off object tracking, so results are read-only snapshots;
        /// SubmitChanges cannot be used through such a context.
        /// </summary>
        private static WorkspaceDataContext GetDataContextForSelect()
        {
            return new WorkspaceDataContext { ObjectTrackingEnabled = false };
        }

        private static WorkspaceDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }

            return new WorkspaceDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false
            };
        }

        /// <summary>
        /// Same read as the public GetByKey, but always at full depth and on the caller's
        /// connection and transaction when sqlContext is non-null.
        /// </summary>
        internal static ChartDefinition GetByKey(SqlContext sqlContext, int chartDefinitionId)
        {
            using (var context = GetDataContextForSelect(sqlContext))
            {
                context.LoadOptions = GetLoadOptions("GetByKey", int.MaxValue);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, chartDefinitionId);
            }
        }

        /// <summary>
        /// Lists a workspace's charts with the names of their data view, data set and project, then
        /// flags which charts have data. The second query runs only when the first returns rows.
        /// For an empty workspace, hasDataList stays null and is passed to AddHasData as null.
        /// </summary>
        public static List<ChartDefinitionForDisplay> GetListWithHasData(int workspaceId)
        {
            List<ChartDefinitionForDisplay> list;
            List<HasDataMappingElement> hasDataList = null;

            using (var context = GetDataContextForSelect())
            {
                // ToList materializes the rows before the context is disposed at the end of the
                // using block.
                list = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
                if (list.Count > 0)
                {
                    hasDataList = CompiledQueryExecutor.Execute(context, LinqQuery.GetHasData, workspaceId).ToList();
                }
            }

            // AddHasData receives a new list holding the same items typed as IReferenceableEntity,
            // and list itself is returned.
            list.Cast<IReferenceableEntity>().ToList().AddHasData(hasDataList);

            return list;
        }

        /// <summary>
        /// Same listing without the HasData query, run either on a fresh connection or inside the
        /// caller's transaction.
        /// </summary>
        internal static List<ChartDefinitionForDisplay> GetListWithoutHasData(SqlContext sqlContext, int workspaceId)
        {
            List<ChartDefinitionForDisplay> list;

            if (sqlContext == null)
            {
                using (var context = GetDataContextForSelect())
                {
                    list = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
                }
            }
            else
            {
                using (var context = GetDataContextForSelect(sqlContext))
                {
                    list = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByWorkspaceId, workspaceId).ToList();
                }
            }

            return list;
        }

        /// <summary>
        /// Runs under its own ReadUncommitted transaction, so the lookup does not wait on rows
        /// other writers hold locked and can see references not yet committed.
        /// </summary>
        internal static List<UsingEntityWithParent> GetWhereUsed(int chartDefinitionId)
        {
            using (var context = new SqlContext(true, System.Data.IsolationLevel.ReadUncommitted))
            {
                using (var dataContext = GetDataContextForSelect(context))
                {
                    return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetWhereUsedQuery, chartDefinitionId).ToList();
                }
            }
        }

        /// <summary>
        /// Deletes through the ChartDefinitionDelete stored procedure. ExecuteCommand turns {0}
        /// into a SQL parameter rather than splicing the id into the text. There is no catch here,
        /// so errors skip HandleException and reach Delete's caller directly. A null context gives
        /// the command its own connection.
        /// </summary>
        private static bool DeleteCustom(int chartDefinitionId, SqlContext context)
        {
            using (var dataContext = GetDataContextForUpdate(context))
            {
                dataContext.ExecuteCommand("EXEC dbo.ChartDefinitionDelete @ChartDefinitionId={0}", chartDefinitionId);
            }

            return true;
        }

        /// <summary>
        /// sourceMethod is not read, so every caller gets the default options for its depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Registers a graph in a context the caller owns and submits. Rows in Deleted lists land
        /// in a throwaway empty list and are never deleted.
        /// </summary>
        internal static void SaveForCopy(WorkspaceDataContext context, ChartDefinition definition)
        {
            SaveChartDefinition(context, definition, new List<PersistenceBase>(0));
        }

        /// <summary>
        /// Validated save. Inside its own Serializable transaction it calls
        /// ThrowExceptionIfCodeExists with the workspace, the Chart type, the code and the chart's
        /// own id, then follows the same register, submit and delete sequence as Save. Serializable
        /// keeps the ranges read by that check locked until the transaction ends. It returns true
        /// once HandleException has dealt with any failure.
        /// </summary>
        private static bool SaveCustom(ChartDefinition definition, SqlContext context)
        {
            // Precondition: callers must not pass a context, because this method opens its own
            // transaction.
            if (context != null)
            {
                throw new Exception("This method expects the 'context' parameter to be null");
            }

            var deletedEntities = new List<PersistenceBase>();

            using (var sqlContext = new SqlContext(context, true, System.Data.IsolationLevel.Serializable))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(sqlContext))
                    {
                        // An existing chart whose IsModified is false skips the code check.
                        if (definition.IsInsert() || definition.IsModified)
                        {
                            WorkspaceDAO.ThrowExceptionIfCodeExists(dataContext, definition.WorkspaceId, WorkspaceEntityType.Chart, definition.Code, definition.ChartDefinitionId);
                        }

                        SaveChartDefinition(dataContext, definition, deletedEntities);
                        dataContext.SubmitChanges();
                        DeleteEntityList(dataContext, deletedEntities);
                    }
                    definition.Reset();
                }
                catch (Exception ex)
                {
                    sqlContext.HandleException(ex);
                }
            }

            return true;
        }

        /// <summary>
        /// Holds the LINQ expressions run through CompiledQueryExecutor, each taking the context
        /// and one int. GetListByWorkspaceId uses inner joins, so a chart with no matching data
        /// view, data set or project row is left out. In GetHasData, Any becomes a correlated
        /// EXISTS, giving one flag per chart in the workspace. GetWhereUsedQuery fills the
        /// using-entity fields with -1, an empty name and UnKnown, and puts the report in the
        /// parent fields; a report with two codes naming the chart comes back twice.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// SingleOrDefault yields null when no row matches and throws if more than one does.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<WorkspaceDataContext, int, ChartDefinition>> GetByKey = (context, chartDefinitionId) =>
                context.ChartDefinition.SingleOrDefault(entity =>
                entity.ChartDefinitionId == chartDefinitionId);

            /// <summary>
            /// The chart with the names of its data view, data set and project; no child rows load.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<WorkspaceDataContext, int, IQueryable<ChartDefinitionForDisplay>>> GetListByWorkspaceId = (context, workspaceId) =>
                                                                    from entity in context.ChartDefinition
                                                                    where entity.WorkspaceId == workspaceId
                                                                    join dataView in context.DataViewDefinition on entity.DataViewDefinitionId equals dataView.DataViewDefinitionId
                                                                    join dataSet in context.DataSet on dataView.DataSetId equals dataSet.DataSetId
                                                                    join project in context.Project on dataSet.ProjectId equals project.ProjectId
                                                                    select new ChartDefinitionForDisplay(entity.ChartDefinitionId, entity.ChartDefinitionName, entity.Description, entity.Code,
                                                                        dataSet.DataSetName, dataView.DataViewDefinitionName, project.ProjectName);

            /// <summary>
            /// A chart has data when a report code of the workspace names it.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<WorkspaceDataContext, int, IQueryable<HasDataMappingElement>>> GetHasData = (context, workspaceId)
                                                                    => context.ChartDefinition
                                                                  .Where(entity =>
                                                                      entity.WorkspaceId == workspaceId).Select(entity =>
                                                                         new HasDataMappingElement(entity.ChartDefinitionId,
                                                                             context.ReportDefinitionCode.Any(rdc => rdc.WorkspaceId == workspaceId && rdc.ChartDefinitionId == entity.ChartDefinitionId)));

            /// <summary>
            /// The reports whose codes name the chart, one row per referencing code.
            /// </summary>
            internal static readonly Expression<Func<WorkspaceDataContext, int, IQueryable<UsingEntityWithParent>>> GetWhereUsedQuery = (context, chartDefinitionId) =>
                        context.ReportDefinitionCode
                          .Where(rdc => rdc.ChartDefinitionId == (int?)chartDefinitionId)
                          .Join(context.ReportDefinition, rdc => rdc.ReportDefinitionId, rd => rd.ReportDefinitionId, (rdc, rd) => rd)
                          .Select(rd => new UsingEntityWithParent(-1, "", CymeVik.Common.Core.Enums.EntityType.UnKnown, rd.ReportDefinitionId, rd.ReportDefinitionName, CymeVik.Common.Core.Enums.EntityType.Report));
        }
    }
}
