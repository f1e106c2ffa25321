/*
 * Static entry point for working with workspaces and what they hold: chart, data view, file,
 * report and table definitions, data sets, projects and users. Most methods hand their arguments
 * to a single DAO call and return its result unchanged. The chart, data view, table and report
 * copy methods do more. Each loads the stored entity through this class's own getter, calls
 * MarkAsNew, appends the localized "EntityCopySuffix" text to its name and saves it through the
 * matching Update method. For chart, data view and table copies, GetUniqueCodeForCopy first finds
 * a code that is free in the workspace. The class holds no state, so its methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.DataSets;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Managers
{
    public static class WorkspaceManager
    {
        public static void AddWorkspaceProject(WorkspaceProject project)
        {
            WorkspaceProjectDAO.Save(project);
        }
        public static void AddWorkspaceUser(WorkspaceUsers user)
        {
            WorkspaceUsersDAO.Save(user);
        }

        /// <summary>
        /// Passes the target workspace id to DataSetDAO.Copy and returns the DAO's integer result.
        /// CopyDataSet makes the same call with null in place of the workspace id.
        /// </summary>
        public static int ImportDataSet(int dataSetId, int workspaceId)
        {
            return DataSetDAO.Copy(dataSetId, workspaceId);
        }

        /// <summary>
        /// The steps run in this order: load, MarkAsNew, rename, choose a code, save. The free code
        /// is looked up in definition.WorkspaceId, the workspace the original was read from, which
        /// is also where the copy is saved. A null from GetChartDefinition would fail at MarkAsNew
        /// with a NullReferenceException.
        /// </summary>
        public static void CopyChartDefinition(int definitionId)
        {
            ChartDefinition definition = GetChartDefinition(definitionId);
            definition.MarkAsNew();
            // The suffix is read from the message resources, so the copy's name follows the
            // current resource provider. The suffix is appended each time, so copying a copy adds
            // it a second time.
            definition.ChartDefinitionName += ApplicationContext.ResourceProvider.GetText(ResourceType.Message, "EntityCopySuffix");
            definition.Code = GetUniqueCodeForCopy(definition.WorkspaceId, definition.Code);
            UpdateChartDefinition(definition);
        }

        public static int CopyDataSet(int dataSetId)
        {
            return DataSetDAO.Copy(dataSetId, null);
        }

        /// <summary>
        /// Passes false, so no has-data query runs for the item definitions before the copy is
        /// saved. The same object is returned after UpdateDataViewDefinition, so the caller sees
        /// whatever Save set on it.
        /// </summary>
        public static DataViewDefinition CopyDataViewDefinition(int definitionId)
        {
            DataViewDefinition definition = GetDataViewDefinition(definitionId, false);
            definition.MarkAsNew();
            definition.DataViewDefinitionName += ApplicationContext.ResourceProvider.GetText(ResourceType.Message, "EntityCopySuffix");
            definition.Code = GetUniqueCodeForCopy(definition.WorkspaceId, definition.Code);
            UpdateDataViewDefinition(definition);
            return definition;
        }

        /// <summary>
        /// No entity is loaded and no code is chosen here. Only the id and the localized suffix go
        /// to FileDefinitionDAO.Copy, which does the rest.
        /// </summary>
        public static void CopyFileDefinition(int definitionId)
        {
            string suffix = ApplicationContext.ResourceProvider.GetText(ResourceType.Message, "EntityCopySuffix");
            FileDefinitionDAO.Copy(definitionId, suffix);
        }

        public static void CopyReportDefinition(int definitionId)
        {
            // Passing true means any codes that SelectOutdatedCodes reports for this report are
            // replaced on the object before it is saved as the copy. The report's code is not
            // passed through GetUniqueCodeForCopy.
            ReportDefinition definition = GetReportDefinition(definitionId, true);
            definition.MarkAsNew();
            definition.ReportDefinitionName += ApplicationContext.ResourceProvider.GetText(ResourceType.Message, "EntityCopySuffix"); ;
            UpdateReportDefinition(definition);
        }

        public static void CopyTableDefinition(int definitionId)
        {
            TableDefinition definition = GetTableDefinition(definitionId);
            definition.MarkAsNew();
            definition.TableDefinitionName += ApplicationContext.ResourceProvider.GetText(ResourceType.Message, "EntityCopySuffix"); ;
            definition.Code = GetUniqueCodeForCopy(definition.WorkspaceId, definition.Code);
            UpdateTableDefinition(definition);
        }

        public static void CopyWorkspace(int userId, int workspaceId, bool copyTasks, bool copyUsers)
        {
            // copyTasks and copyUsers are passed through as given; what each flag brings along is
            // decided inside WorkspaceDAO.Copy.
            WorkspaceDAO.Copy(userId, workspaceId, copyTasks, copyUsers);
        }

        public static void DeleteChartDefinition(int id)
        {
            ChartDefinitionDAO.Delete(id);
        }

        public static void DeleteDataViewDefinition(int id)
        {
            DataViewDefinitionDAO.Delete(id);
        }

        public static void DeleteFileDefinition(int id)
        {
            FileDefinitionDAO.Delete(id);
        }

        public static void DeleteReportDefinition(int id)
        {
            ReportDefinitionDAO.Delete(id);
        }

        public static void DeleteTableDefinition(int id)
        {
            TableDefinitionDAO.Delete(id);
        }

        public static void DeleteWorkspace(int id)
        {
            WorkspaceDAO.Delete(id);
        }

        public static void DeleteWorkspaceDataSet(int dataSetId)
        {
            DataSetDAO.Delete(dataSetId);
        }

        public static void DeleteWorkspaceProject(int workspaceId, int projectId)
        {
            WorkspaceProjectDAO.Delete(workspaceId, projectId);
        }

        public static void DeleteWorkspaceUser(int workspaceId, int userId)
        {
            WorkspaceUsersDAO.Delete(workspaceId, userId);
        }

        public static ChartDefinition GetChartDefinition(int chartDefinitionId)
        {
            return ChartDefinitionDAO.GetByKey(chartDefinitionId);
        }

        public static List<ChartDefinitionForDisplay> GetChartDefinitionList(int workspaceId)
        {
            return ChartDefinitionDAO.GetListWithoutHasData(null, null, workspaceId);
        }

        public static List<ChartDefinitionForDisplay> GetChartDefinitionListWithHasData(int workspaceId)
        {
            return ChartDefinitionDAO.GetListWithHasData(workspaceId);
        }

        public static List<UsingEntityWithParent> GetChartDefinitionWhereUsed(int chartDefinitionId)
        {
            return ChartDefinitionDAO.GetWhereUsed(chartDefinitionId);
        }

        public static IEnumerable<DataSet> GetDataSetListData(int workspaceId, int projectId, string dataSetNameSearchString)
        {
            IList<DataSet> dataSetList = DataSetManager.GetDataSetList(projectId);
            // Where is deferred: the list is fetched immediately, but the name test runs each time
            // the result is enumerated. StartsWith with ignoreCase true and a null culture
            // compares without case, using the current culture. An empty search string matches
            // every data set; a null one throws ArgumentNullException when the result is
            // enumerated.
            return dataSetList.Where(ds =>
            {
                return ds.DataSetName.StartsWith(dataSetNameSearchString, true, null);
            });
        }

        public static DataViewDefinition GetDataViewDefinition(int dataViewDefinitionId, bool includeHasDataFlag)
        {
            DataViewDefinition definition = DataViewDefinitionDAO.GetByKey(dataViewDefinitionId);
            // When the flag is false, the definition is returned as loaded and no second query
            // runs.
            if (includeHasDataFlag)
            {
                // The item definitions are copied into a list typed as IReferenceableEntity so
                // they can be passed to EntityUtils.AddHasData. Cast throws InvalidCastException
                // if an item does not implement that interface.
                List<IReferenceableEntity> referenceableEntityList = new List<IReferenceableEntity>(definition.DataViewItemDefinitionList.Count);
                referenceableEntityList.AddRange(definition.DataViewItemDefinitionList.Cast<IReferenceableEntity>());
                // One query returns the has-data mappings for every item of this definition.
                // AddHasData then matches them against the items in memory.
                List<HasDataMappingElement> hasDataMappingElementList = DataViewDefinitionDAO.GetDataViewItemDefinitionHasData(dataViewDefinitionId);
                EntityUtils.AddHasData(referenceableEntityList, hasDataMappingElementList);
            }
            return definition;
        }

        public static List<DataViewDefinitionForDisplay> GetDataViewDefinitionList(int workspaceId)
        {
            return DataViewDefinitionDAO.GetListWithoutHasData(null, null, workspaceId);
        }

        public static List<DataViewDefinitionForDisplay> GetDataViewDefinitionListWithHasData(int workspaceId)
        {
            return DataViewDefinitionDAO.GetListWithHasData(workspaceId);
        }

        public static List<UsingEntityWithParent> GetDataViewDefinitionWhereUsed(int dataViewDefinitionId)
        {
            return DataViewDefinitionDAO.GetWhereUsed(dataViewDefinitionId);
        }

        public static List<UsingEntityWithParent> GetDataViewItemDefinitionWhereUsed(int dataViewItemDefinitionId)
        {
            return DataViewDefinitionDAO.GetDataViewItemDefinitionWhereUsed(dataViewItemDefinitionId);
        }

        public static FileDefinition GetFileDefinition(int fileDefinitionId)
        {
            return FileDefinitionDAO.GetEntity(fileDefinitionId);
        }

        public static List<FileDefinition> GetFileDefinitionWithHasData(int workspaceId)
        {
            return FileDefinitionDAO.GetListWithHasData(workspaceId);
        }

        public static List<UsingEntityWithParent> GetFileDefinitionWhereUsed(int fileDefinitionId)
        {
            return FileDefinitionDAO.GetWhereUsed(fileDefinitionId);
        }

        public static List<WorkspaceDisplayUser> GetPotentialWorkspaceUsers(int customerId, int workspaceId)
        {
            return WorkspaceUsersDAO.GetPotentialWorkspaceUsers(customerId, workspaceId);
        }

        public static ReportDefinition GetReportDefinition(int reportDefinitionId, bool updateOutdatedCodes)
        {
            ReportDefinition reportDefinition = ReportDefinitionDAO.GetById(reportDefinitionId);
            if (updateOutdatedCodes)
            {
                // The map returned by SelectOutdatedCodes, keyed by int, is applied to the loaded
                // object by UpdateReportDefinitionCodes. Nothing is saved here.
                IDictionary<int, string> reportDefinitionCodes = ReportDefinitionDAO.SelectOutdatedCodes(reportDefinition.WorkspaceId, reportDefinition.ReportDefinitionId);
                reportDefinition.UpdateReportDefinitionCodes(reportDefinitionCodes);
            }
            return reportDefinition;
        }

        public static List<IPublishableEntity> GetReportDefinitionListForDisplay(int workspaceId)
        {
            return ReportDefinitionDAO.GetByWorkspaceId(workspaceId);
        }

        public static List<DescriptiveEntity> GetReportDefinitionProjects(int workspaceId, int reportDefinitionId)
        {
            return ReportDefinitionDAO.GetAssociatedProjects(workspaceId, reportDefinitionId);
        }

        public static string GetReportExecutableTemplate(int reportDefinitionId)
        {
            return ReportDefinitionDAO.GetReportExecutableTemplate(reportDefinitionId);
        }

        public static TableDefinition GetTableDefinition(int tableDefinitionId)
        {
            return TableDefinitionDAO.GetByKey(tableDefinitionId);
        }

        public static List<TableDefinitionForDisplay> GetTableDefinitionListWithHasData(int workspaceId)
        {
            return TableDefinitionDAO.GetListWithHasData(workspaceId);
        }

        public static List<UsingEntityWithParent> GetTableDefinitionWhereUsed(int tableDefinitionId)
        {
            return TableDefinitionDAO.GetWhereUsed(tableDefinitionId);
        }

        public static Workspace GetWorkspace(int workspaceId)
        {
            return WorkspaceDAO.GetByKey(workspaceId);
        }

        public static List<Workspace> GetWorkspaces(int userId, int customerId)
        {
            return WorkspaceDAO.GetList(userId, customerId);
        }

        public static List<WorkspaceDataSet> GetWorkspaceDataSetList(int workspaceId)
        {
            return WorkspaceDAO.GetDataSetList(workspaceId);
        }

        public static List<UsingEntityWithParent> GetWorkspaceDataSetWhereUsed(int dataSetId)
        {
            return WorkspaceDAO.GetDataSetWhereUsed(dataSetId);
        }

        public static CymeVik.Common.Core.Workspaces.WorkspaceEntity GetWorkspaceEntity(int workspaceId, string code)
        {
            return WorkspaceDAO.GetWorkspaceEntityByCode(workspaceId, code);
        }

        public static List<WorkspaceProject> GetWorkspaceProjectList(int workspaceId)
        {
            return WorkspaceProjectDAO.GetList(workspaceId);
        }

        public static List<WorkspaceUsers> GetWorkspaceUsersList(int workspaceId)
        {
            return WorkspaceUsersDAO.GetList(workspaceId);
        }

        public static ValidationMessage PublishReport(int userId, ref ReportDefinition reportDefinition)
        {
            // Because the definition is passed by ref, the DAO can replace the object, and the
            // caller's variable then refers to that replacement.
            string projectPublizationFail = ReportDefinitionDAO.SaveAndPublish(userId, ref reportDefinition);
            // A non-empty string from the DAO becomes a ValidationMessage keyed
            // "PublishReportRoleForAllProjects", with that string as its only argument. A null or
            // empty string makes the method return null.
            if (!String.IsNullOrEmpty(projectPublizationFail))
            {
                ValidationMessage validationMessage = new ValidationMessage("PublishReportRoleForAllProjects", new object[] { projectPublizationFail });
                return validationMessage;
            }

            return null;
        }

        public static void UpdateChartDefinition( ChartDefinition definition)
        {
            ChartDefinitionDAO.Save(definition);
        }

        public static void UpdateDataViewDefinition(DataViewDefinition definition)
        {
            DataViewDefinitionDAO.Save(definition);
        }

        public static void UpdateFileDefinition(FileDefinition fileDefinition)
        {
            FileDefinitionDAO.Save(fileDefinition);
        }

        public static void UpdateTableDefinition(TableDefinition definition)
        {
            TableDefinitionDAO.Save(definition);
        }

        public static void UpdateReportDefinition(ReportDefinition definition)
        {
            ReportDefinitionDAO.Save(definition);
        }

        public static void UpdateWorkspace(int userId, Workspace definition)
        {
            WorkspaceDAO.Save(userId, definition);
        }

        public static IList<UsingEntityWithParent> GetWhereUsed(int? referenceableEntityId)
        {
            return new List<UsingEntityWithParent>();
        }

        /// <summary>
        /// Tries the original code first, then the code with suffixes "1" to "99" added by
        /// EntityUtils.AddSuffixToCode. Each candidate costs one WorkspaceDAO query. For example,
        /// if the code and its versions with "1" and "2" are taken, the third check fails and the
        /// fourth returns the code with suffix "3".
        /// </summary>
        static string GetUniqueCodeForCopy(int workspaceId, string code)
        {
            int attempts = 100;
            for (int i = 0; i < attempts; i++)
            {
                string proposedCode = i == 0 ? code : EntityUtils.AddSuffixToCode(code, Convert.ToString(i));
                if (!IsCodeUsed(workspaceId, proposedCode))
                {
                    return proposedCode;
                }
            }
            // Reached only after all 100 candidates are in use in the workspace. The copy is then
            // not saved, because every caller picks the code before saving.
            throw new Exception("Could not get a new code in the allowable attempts");
        }

        
        static bool IsCodeUsed(int workspaceId, string code)
        {
            return WorkspaceDAO.IsCodeUsed(workspaceId, code);
        }
    }
}
