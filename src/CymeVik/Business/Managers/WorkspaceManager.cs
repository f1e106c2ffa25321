using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Data.Dao.DataSets;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using static CymeVik.Common.Core.Applications.ResourceContext;


namespace CymeVik.Business.Managers
{
    /// <summary>
    /// Interface for calling business layer of CymeVik.NET, regarding Workspaces
    /// </summary>
    public static class WorkspaceManager
    {
        /// <summary>
        /// Add the specified project to the workspace
        /// </summary>
        /// <param name="project">contains info to know which workspace and project</param>
        public static void AddWorkspaceProject(WorkspaceProject project) =>
            WorkspaceProjectDAO.Save(project);

        /// <summary>
        /// Add the specified user to the workspace
        /// </summary>
        /// <param name="user">contains info to know which workspace and user</param>
        public static void AddWorkspaceUser(WorkspaceUser user) =>
            WorkspaceUserDAO.Save(user);

        /// <summary>
        /// Adds a data source (data set) to a workspace.  The newly created data set will include the source id
        /// so it can always be refreshed with data from the data set it was created from.
        /// </summary>
        /// <param name="dataSetId">existing data set id that the new workspace data source will be based on</param>
        /// <param name="workspaceId">workspace into which the new data source will be placed</param>
        public static int ImportDataSet(int dataSetId, int workspaceId) =>
            DataSetDAO.Copy(dataSetId, workspaceId);

        /// <summary>
        /// Takes an existing chart definition and creates a copy in the workspace
        /// </summary>
        /// <param name="definitionId">id of existing chart</param>
        public static void CopyChartDefinition(int definitionId)
        {
            // The definition is loaded, changed in memory and then saved as a new record, so the
            // original row is left untouched.
            ChartDefinition definition = GetChartDefinition(definitionId);
            definition.ChartDefinitionName += ResourceProvider.GetText(ResourceType.Label, "EntityCopySuffix");
            // The code must be unique within the workspace, so a numbered suffix may be appended;
            // the name only gets the localized copy suffix and may still repeat.
            definition.Code = GetUniqueCodeForCopy(definition.WorkspaceId, definition.Code);
            // Without MarkAsNew the save would overwrite the source chart instead of inserting a
            // copy.
            definition.MarkAsNew();
            UpdateChartDefinition(definition);
        }

        /// <summary>
        /// Takes an existing data set definition and creates a copy in the workspace.
        /// </summary>
        /// <param name="dataSetId">id of existing data set</param>
        /// <returns>new id for the new copy</returns>
        public static int CopyDataSet(int dataSetId) =>
            DataSetDAO.Copy(dataSetId, null);

        /// <summary>
        /// Takes an existing definition and creates a copy and saves it in the workspace.
        /// </summary>
        /// <param name="definitionId">of existing dataview to copy</param>
        /// <returns></returns>
        public static DataViewDefinition CopyDataViewDefinition(int definitionId)
        {
            // The has-data flags are not needed for a copy, so they are not calculated.
            DataViewDefinition copy = GetDataViewDefinition(definitionId, false);
            copy.DataViewDefinitionName += ResourceProvider.GetText(ResourceType.Label, "EntityCopySuffix");
            copy.Code = GetUniqueCodeForCopy(copy.WorkspaceId, copy.Code);
            // The definition and each of its items get fresh global ids so the copy can be told
            // apart from the source wherever global ids are compared.
            copy.GlobalId = Guid.NewGuid();
            copy.MarkAsNew();
            foreach (DataViewItemDefinition item in copy.DataViewItemDefinitionList)
            {
                item.GlobalId = Guid.NewGuid();
            }
            // The save goes through UpdateDataViewDefinition so each item is aligned and validated
            // exactly as for an edit.
            UpdateDataViewDefinition(copy);
            return copy;
        }

        /// <summary>
        /// Takes an existing definition and creates a copy and saves it in the workspace
        /// </summary>
        /// <param name="definitionId">of existing fileview to copy</param>
        public static void CopyFileDefinition(int definitionId)
        {
            string suffix = ResourceProvider.GetText(ResourceType.Label, "EntityCopySuffix");
            FileDefinitionDAO.Copy(definitionId, suffix);
        }

        /// <summary>
        /// Takes an existing definition and creates a copy, and sets the published flag to false
        /// </summary>
        /// <param name="definitionId">of existing report to copy</param>
        public static void CopyReportDefinition(int definitionId)
        {
            // Passing true refreshes outdated codes before the copy is saved, so the copy starts
            // with current codes.
            ReportDefinition definition = GetReportDefinition(definitionId, true);
            // A copy always starts unpublished, whatever the state of the source report.
            definition.IsPublished = false;
            definition.ReportDefinitionName += ResourceProvider.GetText(ResourceType.Label, "EntityCopySuffix");
            definition.GlobalId = Guid.NewGuid();
            definition.MarkAsNew();
            UpdateReportDefinition(definition);
        }

        /// <summary>
        /// Takes an existing definition and creates a copy.
        /// </summary>
        /// <param name="definitionId">of existing matrix to copy</param>
        public static void CopyTableDefinition(int definitionId)
        {
            // The code is made unique within the workspace and a new global id is set before
            // MarkAsNew turns the save into an insert.
            TableDefinition definition = GetTableDefinition(definitionId);
            definition.TableDefinitionName += ResourceProvider.GetText(ResourceType.Label, "EntityCopySuffix");
            definition.Code = GetUniqueCodeForCopy(definition.WorkspaceId, definition.Code);
            definition.GlobalId = Guid.NewGuid();
            definition.MarkAsNew();
            UpdateTableDefinition(definition);
        }

        /// <summary>
        /// Copies a workspace.  This method will create copies of all objects that are
        /// stored in a workspace.  Here is a list of what will be copied:
        /// 1)	Workspace name
        /// 2)	Datasets (optional)
        /// 3)	Charts
        /// 4)	Tables
        /// 5)	Filesets
        /// 6)	Dataviews
        /// 7)	Reports
        /// 
        /// All copies will have the same name .To differentiate, the copy wil have the date and time of the copying, 
        /// which user performed the copy, and if the object itself was a copy, that it was copied from the original.
        /// 
        /// If the copied is metadata versioned, it will be updated to the current metadata version
        /// </summary>
        /// <param name="userId">user that is performing the copy, and will be stamped on some of the objects</param>
        /// <param name="workspaceId">workspace being copied</param>
        /// <param name="copyUsers">should the users be copied also?</param>
		public static void CopyWorkspace(int userId, int workspaceId, bool copyUsers) =>
            WorkspaceDAO.Copy(userId, workspaceId, copyUsers);

        /// <summary>
        /// Removes a chart definition from workspace
        /// </summary>
        /// <param name="id">object to remove</param>
        public static void DeleteChartDefinition(int id) =>
            ChartDefinitionDAO.Delete(id);

        /// <summary>
        /// Removes a dataview definition from workspace
        /// </summary>
        /// <param name="id">object to remove</param>
        public static void DeleteDataViewDefinition(int id) =>
            DataViewDefinitionDAO.Delete(id);

        /// <summary>
        /// Removes a fileview definition from workspace
        /// </summary>
        /// <param name="id">object to remove</param>
        public static void DeleteFileDefinition(int id) =>
            FileDefinitionDAO.Delete(id);

        /// <summary>
        /// Removes a report definition from workspace
        /// </summary>
        /// <param name="id">object to remove</param>
        public static void DeleteReportDefinition(int id) =>
            ReportDefinitionDAO.Delete(id);

        /// <summary>
        /// Removes a table/matrix definition from workspace
        /// </summary>
        /// <param name="id">object to remove</param>
        public static void DeleteTableDefinition(int id) =>
            TableDefinitionDAO.Delete(id);

        /// <summary>
        /// Removes an entire workspace
        /// </summary>
        /// <param name="id">object to remove</param>
        public static void DeleteWorkspace(int id) =>
            WorkspaceDAO.Delete(id);

        /// <summary>
        /// Removes a data set from workspace
        /// </summary>
        /// <param name="dataSetId">object to remove</param>
        public static void DeleteWorkspaceDataSet(int dataSetId) =>
            DataSetDAO.Delete(dataSetId);

        /// <summary>
        /// Removes the specified user from the workspace
        /// </summary>
        /// <param name="workspaceId">remove the user from this workspace</param>
        /// <param name="userId">user to remove</param>
        public static void DeleteWorkspaceUser(int workspaceId, int userId) =>
            WorkspaceUserDAO.Delete(workspaceId, userId);

        /// <summary>
        /// Gets a single ChartDefinition by id
        /// </summary>
        /// <param name="chartDefinitionId">chart definition to get</param>
        /// <returns></returns>
        public static ChartDefinition GetChartDefinition(int chartDefinitionId) =>
            ChartDefinitionDAO.GetByKey(chartDefinitionId, int.MaxValue);

        /// <summary>
        /// Gets a list of chart definitions for the workspace.
        /// </summary>
        /// <param name="workspaceId">workspace containing the chart definitions</param>
        /// <returns></returns>
        public static List<ChartDefinitionForDisplay> GetChartDefinitionList(int workspaceId) =>
            ChartDefinitionDAO.GetListWithoutHasData(null, workspaceId);

        /// <summary>
        /// This variant asks the DAO for the has-data information that GetChartDefinitionList
        /// leaves out.
        /// </summary>
        public static List<ChartDefinitionForDisplay> GetChartDefinitionListWithHasData(int workspaceId) =>
        ChartDefinitionDAO.GetListWithHasData(workspaceId);

        /// <summary>
        /// Get a list of items that will be affected by the deletion of the specified chart definition
        /// </summary>
        /// <param name="chartDefinitionId">definition to check</param>
        /// <returns></returns>
        public static List<UsingEntityWithParent> GetChartDefinitionWhereUsed(int chartDefinitionId) =>
            ChartDefinitionDAO.GetWhereUsed(chartDefinitionId);

        /// <summary>
        /// Returns a list of data sets in the project whose names start with the search string.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<DataSets.DataSet> GetDataSetListData(int workspaceId, int projectId, string dataSetNameSearchString) {
            // The match is a case-insensitive prefix test using the current culture. A null search
            // string makes StartsWith throw, and an empty one matches every data set. The
            // workspaceId argument is not used.
            IEnumerable<DataSets.DataSet> dataSetList = DataSetManager.GetDataSetList(projectId)
                .Where(ds => ds.DataSetName.StartsWith(dataSetNameSearchString, true, null));
            return dataSetList;
        }

        /// <summary>
        /// Gets a single DataViewDefinition by id
        /// </summary>
        /// <param name="dataViewDefinitionId">dataview definition to get</param>
        /// <param name="includeHasDataFlag">should this calculate item has data flags</param>
        /// <returns></returns>
        public static DataViewDefinition GetDataViewDefinition(int dataViewDefinitionId, bool includeHasDataFlag)
        {
            // int.MaxValue is passed as the second GetByKey argument here, as in the other
            // single-definition getters.
            DataViewDefinition definition = DataViewDefinitionDAO.GetByKey(dataViewDefinitionId, int.MaxValue);

            if (includeHasDataFlag)
            {
                // The items are copied into a list of IReferenceableEntity so that
                // EntityUtils.AddHasData can set their flags from the query results.
                var items = new List<IReferenceableEntity>(definition.DataViewItemDefinitionList.Count);
                items.AddRange(definition.DataViewItemDefinitionList);
                var results = DataViewDefinitionDAO.GetDataViewItemDefinitionHasData(dataViewDefinitionId);
                EntityUtils.AddHasData(items, results);
            }

            return definition;
        }

        /// <summary>
        /// Gets a list of dataview definitions for the workspace.
        /// </summary>
        /// <param name="workspaceId">workspace containing the dataview definitions</param>
        /// <returns></returns>
        public static List<DataViewDefinitionForDisplay> GetDataViewDefinitionList(int workspaceId) =>
            DataViewDefinitionDAO.GetListWithoutHasData(null, workspaceId);

        public static List<DataViewDefinitionForDisplay> GetDataViewDefinitionListWithHasData(int workspaceId) =>
            DataViewDefinitionDAO.GetListWithHasData(workspaceId);

        /// <summary>
        /// Get a list of items that will be affected by the deletion of the specified dataview definition
        /// </summary>
        /// <param name="dataViewDefinitionId">definition to check</param>
        /// <returns></returns>
        public static List<UsingEntityWithParent> GetDataViewDefinitionWhereUsed(int dataViewDefinitionId) =>
            DataViewDefinitionDAO.GetWhereUsed(dataViewDefinitionId);

        /// <summary>
        /// Get a list of all places (workspaces) that this dataview item definition is used
        /// </summary>
        /// <param name="dataViewItemDefinitionId"></param>
        /// <returns></returns>
        public static List<UsingEntityWithParent> GetDataViewItemDefinitionWhereUsed(int dataViewItemDefinitionId) =>
            DataViewDefinitionDAO.GetDataViewItemDefinitionWhereUsed(dataViewItemDefinitionId);

        /// <summary>
        /// Gets a single FileDefinition by id
        /// </summary>
        /// <param name="fileDefinitionId">fileview definition to get</param>
        ///<returns></returns>
        public static FileDefinition GetFileDefinition(int fileDefinitionId) =>
            FileDefinitionDAO.GetEntity(fileDefinitionId);

        /// <summary>
        /// Gets a list of file definitions for the workspace.
        /// </summary>
        ///<param name="workspaceId">workspace containing the filset definitions</param>
        ///<returns></returns>
        public static List<FileDefinition> GetFileDefinitionWithHasData(int workspaceId) =>
            FileDefinitionDAO.GetListWithHasData(workspaceId);

        /// <summary>
        /// Get a list of items that will be affected by the deletion of the specified fileview definition
        /// </summary>
        /// <param name="fileDefinitionId">definition to check</param>
        /// <returns></returns>
        public static List<UsingEntityWithParent> GetFileDefinitionWhereUsed(int fileDefinitionId) =>
            FileDefinitionDAO.GetWhereUsed(fileDefinitionId);

        /// <summary>
        /// Get all the users for a customer that are not already people in the workspace
        /// </summary>
        /// <param name="customerId"></param>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        public static List<WorkspaceDisplayUser> GetPotentialWorkspaceUsers(int customerId, int workspaceId) =>
            WorkspaceUserDAO.GetPotentialWorkspaceUsers(customerId, workspaceId);

        /// <summary>
        /// Gets a single report definition
        /// </summary>
        /// <param name="reportDefinitionId">the report definition to get</param>
        /// <param name="updateOutdatedCodes">Set to true if retrieving in order to edit or preview a report, as opposed to simply viewing it</param>
        /// <returns></returns>
        public static ReportDefinition GetReportDefinition(int reportDefinitionId, bool updateOutdatedCodes)
        {
            ReportDefinition definition = ReportDefinitionDAO.GetById(reportDefinitionId);

            // The outdated codes are looked up per workspace and report, then rewritten on the
            // in-memory definition only; nothing is saved here.
            if (updateOutdatedCodes)
            {
                IDictionary<int, string> outdatedCodes = ReportDefinitionDAO.SelectOutdatedCodes(
                    definition.WorkspaceId, definition.ReportDefinitionId);
                definition.UpdateReportDefinitionCodes(outdatedCodes);
            }

            return definition;
        }

        /// <summary>
        /// Gets a list of the report definitions in the workspace
        /// </summary>
        /// <param name="workspaceId">workspace id</param>
        /// <returns></returns>
        public static List<IPublishableEntity> GetReportDefinitionListForDisplay(int workspaceId) =>
            ReportDefinitionDAO.GetByWorkspaceId(workspaceId);

        /// <summary>
        /// Gets a list of workspaces and thier projects that are associated with (published) a report definition
        /// </summary>
        /// <param name="reportDefinitionId">report definition in question</param>
        /// <param name="workspaceId">workspace id</param>
        /// <returns></returns>
        public static List<DescriptiveEntity> GetReportDefinitionProjects(int workspaceId, int reportDefinitionId) =>
            ReportDefinitionDAO.GetAssociatedProjects(workspaceId, reportDefinitionId);

        /// <summary>
        /// Not to be used in user-controlled situations.  Returns the version of the report that is loaded into the report engine.
        /// </summary>
        /// <param name="reportDefinitionId"></param>
        public static string GetReportExecutableTemplate(int reportDefinitionId) =>
            ReportDefinitionDAO.GetReportExecutableTemplate(reportDefinitionId);

        /// <summary>
        /// Gets a single table definition
        /// </summary>
        /// <param name="tableDefinitionId">table to get</param>
        ///<returns></returns>
        public static TableDefinition GetTableDefinition(int tableDefinitionId) =>
            TableDefinitionDAO.GetByKey(tableDefinitionId, int.MaxValue);

        /// <summary>
        /// Gets a list of table definitions for the workspace as well as info about whether they are being used
        /// </summary>
        /// <param name="workspaceId">workspace in which to look</param>
        public static List<TableDefinitionForDisplay> GetTableDefinitionListWithHasData(int workspaceId) =>
            TableDefinitionDAO.GetListWithHasData(workspaceId);

        /// <summary>
        /// Get a list of items that will be affected by the deletion of the specified table/matrix definition
        /// </summary>
        /// <param name="tableDefinitionId">definition to check</param>
        /// <returns></returns>
		public static List<UsingEntityWithParent> GetTableDefinitionWhereUsed(int tableDefinitionId) =>
            TableDefinitionDAO.GetWhereUsed(tableDefinitionId);

        /// <summary>
        /// Gets a single workspace
        /// </summary>
        /// <param name="workspaceId">required</param>
        /// <returns></returns>
        public static Workspace GetWorkspace(int workspaceId) =>
            WorkspaceDAO.GetByKey(workspaceId, int.MaxValue);

		/// <summary>
		/// Gets a list of Workspaces based on User, Customer and Project using the optionality defined in MetaData.
		/// </summary>
		public static List<DisplayWorkspace> GetWorkspaces(int userId, int customerId, int? projectId) =>
			WorkspaceDAO.GetList(userId, customerId, projectId);

		/// <summary>
		/// Returns a list of data sets, which only includes id, name, url, and whether or not autorefresh should be done
		/// for the workspace comparison work
		/// </summary>
		/// <param name="workspaceId"></param>
		/// <returns></returns>
		public static List<WorkspaceDataSet> GetWorkspaceDataSetList(int workspaceId) =>
            WorkspaceDAO.GetDataSetList(workspaceId);

		/// <summary>
		/// Returns a list of data sets that are candidates for data collection.  Only closed datasets and those 
		/// with daily_fixed interval are returned.
		/// </summary>
		/// <param name="workspaceId"></param>
		/// <returns></returns>
		public static List<WorkspaceDataSet> GetWorkspaceDataSetWithOnlyFixedIntervalsList(int workspaceId) =>
            WorkspaceDAO.GetDataSetWithOnlyFixedIntervalsList(workspaceId);

		/// <summary>
		/// Get a list of items that will be affected by the deletion of the specified data set
		/// </summary>
		/// <param name="dataSetId">definition to check</param>
		/// <returns></returns>
		public static List<UsingEntityWithParent> GetWorkspaceDataSetWhereUsed(int dataSetId) =>
            WorkspaceDAO.GetDataSetWhereUsed(dataSetId);

		/// <summary>
		/// Gets the workspace entity.
		/// </summary>
		/// <param name="workspaceId">the workspace.</param>
		/// <param name="code">the code.</param>
		/// <returns></returns>
		public static CymeVik.Common.Core.Workspaces.WorkspaceEntity GetWorkspaceEntity(int workspaceId, string code) =>
            WorkspaceDAO.GetWorkspaceEntityByCode(workspaceId, code);

        /// <summary>
        /// Get a list of the projects that are associated with this workspace
        /// </summary>
        /// <param name="workspaceId">id of workspace</param>
        /// <returns></returns>
        public static List<WorkspaceProject> GetWorkspaceProjectList(int workspaceId) =>
            WorkspaceProjectDAO.GetList(workspaceId);

        /// <summary>
        /// Get a list of the users that are associated with this workspace
        /// This list consists of all users within the customer that has access to the workspace, regardless of whether they are also a member of the project.
        /// </summary>
        /// <param name="workspaceId">id of workspace</param>
        /// <returns></returns>
        public static List<WorkspaceUser> GetWorkspaceUsersList(int workspaceId) =>
            WorkspaceUserDAO.GetList(workspaceId);

        /// <summary>
        /// Marks the specified report definition as published
        /// </summary>
        /// <param name="userId">required by the back end data stamping</param>
        /// <param name="reportDefinition">report definition to save and publish</param>
        /// <returns>a validation error, if one exists; otherwise, null.</returns>
        public static ValidationMessage PublishReport(int userId, ref ReportDefinition reportDefinition)
        {
            string errorMessage = ReportDefinitionDAO.SaveAndPublish(userId, ref reportDefinition);

            // Any non-empty message from the DAO becomes a validation message that uses this
            // message key, with the DAO text as its argument.
            return string.IsNullOrEmpty (errorMessage) 
                ? null 
                : new ValidationMessage ("PublishReportRoleForAllProjects", new object [] {errorMessage} );
        }

        /// <summary>
        /// Updates an existing chart definition.  Calling this method when there is no changes to the definition is blocked by the back-end
        /// and will cause a runtime error.
        /// </summary>
        /// <param name="definition">definition that has been changed and has the valuetype of dirty</param>
        public static void UpdateChartDefinition(ChartDefinition definition) =>
            ChartDefinitionDAO.Save(definition);

        /// <summary>
        /// Updates an existing dataview definition.  Calling this method when there is no changes to the definition is blocked by the back-end
        /// and will cause a runtime error.
        /// </summary>
        /// <param name="definition">definition that has been changed and has the valuetype of dirty</param>
        public static void UpdateDataViewDefinition(DataViewDefinition definition)
        {
            // Each item is aligned before it is validated, so validation sees the aligned values.
            // A failing item stops the loop before anything is saved.
            foreach (DataViewItemDefinition item in definition.DataViewItemDefinitionList)
            {
                item.AlignPropertyValues();
                item.Validate();
            }
            DataViewDefinitionDAO.Save(definition);
        }

        /// <summary>
        /// Updates an existing fileview definition.  Calling this method when there is no changes to the definition is blocked by the back-end
        /// and will cause a runtime error.
        /// </summary>
        /// <param name="fileDefinition">definition that has been changed and has the valuetype of dirty</param>
        public static void UpdateFileDefinition(FileDefinition fileDefinition) =>
            FileDefinitionDAO.Save(fileDefinition);

        /// <summary>
        /// Updates an existing table/matrix definition.  Calling this method when there is no changes to the definition is blocked by the back-end
        /// and will cause a runtime error.
        /// </summary>
        /// <param name="definition">definition that has been changed and has the valuetype of dirty</param>
        public static void UpdateTableDefinition(TableDefinition definition) =>
            TableDefinitionDAO.Save(definition);

        /// <summary>
        /// Updates an existing report definition.
        /// </summary>
        /// <param name="definition">definition that has been changed and has the valuetype of dirty</param>
        public static void UpdateReportDefinition(ReportDefinition definition) =>
            ReportDefinitionDAO.Save(definition);

        /// <summary>
        /// Updates an existing workspace
        /// </summary>
        /// <param name="userId">required by the back end data stamping</param>
        /// <param name="definition">workspace to save</param>
        public static void UpdateWorkspace(int userId, Workspace definition) =>
            WorkspaceDAO.Save(userId, definition);

        /// <summary>
        /// Returns an empty list, so that a common where-used summary report can be used with
        /// a passed-in reference entity id.
        /// </summary>
        /// <param name="referenceableEntityId"></param>
        /// <returns></returns>
        public static IList<UsingEntityWithParent> GetWhereUsed(int? referenceableEntityId) =>
            new List<UsingEntityWithParent>();

        /// <summary>
        /// The first attempt keeps the code unchanged, and later attempts append 1 through 99. For
        /// example, if "ABC" is taken, the next candidate is "ABC" with suffix "1" added by
        /// EntityUtils.AddSuffixToCode.
        /// </summary>
        private static string GetUniqueCodeForCopy(int workspaceId, string code)
        {
            // if a certain suffix is already in use in this workspace, try a different one
            const int tryLimit = 100;
            for (int i = 0; i < tryLimit; i++)
            {
                string suffix = (i == 0)
                    ? code
                    : EntityUtils.AddSuffixToCode(code, i.ToString());

                if (!IsCodeUsed(workspaceId, suffix))
                {
                    return suffix;
                }
            }
            // If all 100 attempts are already in use, the copy fails with this exception and
            // nothing is saved.
            throw new Exception("Could not get a new code in the allowable attempts");
        }

        private static bool IsCodeUsed(int workspaceId, string code) =>
            WorkspaceDAO.IsCodeUsed(workspaceId, code);
    }
}
