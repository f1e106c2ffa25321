/*
 * Shows one workspace's charts, data sets, data views, files, reports, tables, projects and users,
 * each list read from DataCache under its own workspace loader key, with the keys built from
 * GetDataCacheParameters. Each list's item command handler follows one pattern: a copy evicts the
 * cached list and rebinds, and a delete removes the item on the server, prunes it from the cached
 * list, and rebinds. Deleting a data set or a task also evicts the project list. New data sets
 * start in DataSetList_New, which fills and opens a project dialog, and finish in
 * NewDataSetButton_Click, which redirects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Tasks;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.Input.Generic;

public partial class Workspaces_Overview : OverviewEntityBasePage
{
    //*****************************************************************************
    //** Properties
    //*****************************************************************************
    protected Workspace Entity { get { return DataCache.GetCachedObject<int, Workspace>(WorkspaceDataLoaders.Workspace, false); } }

    //*****************************************************************************
    //** Protected Methods
    //*****************************************************************************
    protected override IDictionary GetDataCacheParameters()
    {
        // Starts from the shared global parameters and adds the keys the workspace loaders use.
        // The indexer overwrites any workspaceId already there, but Add would throw if the global
        // set already held taskFilter, taskType or subjectId.
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["workspaceId"] = EntityId;
        parameters.Add("taskFilter", new TaskFilter());
        parameters.Add("taskType", TaskType.Workspace);
        // The subjectId key is present with a null value, not left out.
        parameters.Add("subjectId", null);
        return parameters;
    }

    protected List<ChartDefinitionForDisplay> Chart_GetData()
    {
        // ChartList_ItemCommand edits or evicts this same cache entry.
        return DataCache.GetCachedObject<int, List<ChartDefinitionForDisplay>>(WorkspaceDataLoaders.ChartListWithHasData);
    }

    protected void ChartList_ItemCommand(Object sender, ListViewCommandEventArgs e)
    {
        // Reads the id of the row whose button raised the command. Commands other than CopyItem
        // and DeleteItem fall through the switch with no effect.
        var entityId = ChartList.GetEntityId(e);

        switch (e.CommandName)
        {
            case ("CopyItem"):
                // The list is evicted rather than patched, so the rebind reloads it and the new
                // copy appears without building a display item here.
                DataCache.Remove(WorkspaceDataLoaders.ChartListWithHasData);
                WorkspaceManager.CopyChartDefinition(entityId);
                ChartList.ReDataBind();
                break;
            case ("DeleteItem"):
                WorkspaceManager.DeleteChartDefinition(entityId);
                // Instead of reloading, the deleted chart is removed from the cached list by id
                // before rebinding.
                DataCache.GetCachedObject<int, List<ChartDefinitionForDisplay>>(WorkspaceDataLoaders.ChartListWithHasData).RemoveAll(t => t.EntityId == entityId);
                ChartList.ReDataBind();
                break;
        }
    }

    protected List<WorkspaceDataSet> DataSet_GetData()
    {
        return DataCache.GetCachedObject<int, List<WorkspaceDataSet>>(WorkspaceDataLoaders.DataSetList);
    }

    protected void DataSet_ItemCommand(Object sender, ListViewCommandEventArgs e)
    {
        // Same copy and delete pattern as the chart list, plus one extra eviction on delete.
        var entityId = DataSetList.GetEntityId(e);

        switch (e.CommandName)
        {
            case ("CopyItem"):
                DataCache.Remove(WorkspaceDataLoaders.DataSetList);
                WorkspaceManager.CopyDataSet(entityId);
                DataSetList.ReDataBind();
                break;
            case ("DeleteItem"):
                WorkspaceManager.DeleteWorkspaceDataSet(entityId);
                DataCache.GetCachedObject<int, List<WorkspaceDataSet>>(WorkspaceDataLoaders.DataSetList).RemoveAll(t => t.EntityId == entityId);
                DataSetList.ReDataBind();
                // Data set deletion also drops the cached project list so it is not served from a
                // stale entry.
                DataCache.Remove(WorkspaceDataLoaders.ProjectList);
                break;
        }
    }

    protected List<DataViewDefinitionForDisplay> DataView_GetData()
    {
        return DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewListWithHasData);
    }

    protected void DataView_ItemCommand(Object sender, ListViewCommandEventArgs e)
    {
        var entityId = DataViewList.GetEntityId(e);

        switch (e.CommandName)
        {
            case ("CopyItem"):
                DataCache.Remove(WorkspaceDataLoaders.DataViewListWithHasData);
                WorkspaceManager.CopyDataViewDefinition(entityId);
                DataViewList.ReDataBind();
                break;
            case ("DeleteItem"):
                WorkspaceManager.DeleteDataViewDefinition(entityId);
                DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewListWithHasData).RemoveAll(t => t.EntityId == entityId);
                DataViewList.ReDataBind();
                break;
        }
    }

    protected List<FileDefinition> FileList_GetData()
    {
        return DataCache.GetCachedObject<int, List<FileDefinition>>(WorkspaceDataLoaders.FileListWithHasData);
    }

    protected void FileList_ItemCommand(Object sender, ListViewCommandEventArgs e)
    {
        var entityId = FileList.GetEntityId(e);

        switch (e.CommandName)
        {
            case ("CopyItem"):
                DataCache.Remove(WorkspaceDataLoaders.FileListWithHasData);
                WorkspaceManager.CopyFileDefinition(entityId);
                FileList.ReDataBind();
                break;
            case ("DeleteItem"):
                WorkspaceManager.DeleteFileDefinition(entityId);
                DataCache.GetCachedObject<int, List<FileDefinition>>(WorkspaceDataLoaders.FileListWithHasData).RemoveAll(t => t.EntityId == entityId);
                FileList.ReDataBind();
                break;
        }
    }

    protected void Task_DeleteCommand(object sender, EventArgs e)
    {
        // Task deletion evicts the same project list entry as data set deletion; nothing else is
        // refreshed here.
        DataCache.Remove(WorkspaceDataLoaders.ProjectList);
    }

    protected List<WorkspaceProject> Project_GetData()
    {
        return DataCache.GetCachedObject<int, List<WorkspaceProject>>(WorkspaceDataLoaders.ProjectList);
    }

    protected List<IPublishableEntity> ReportList_GetData()
    {
        return DataCache.GetCachedObject<int, List<IPublishableEntity>>(WorkspaceDataLoaders.ReportList);
    }

    protected void ReportList_ItemCommand(Object sender, ListViewCommandEventArgs e)
    {
        var entityId = ReportList.GetEntityId(e);

        switch (e.CommandName)
        {
            case ("CopyItem"):
                DataCache.Remove(WorkspaceDataLoaders.ReportList);
                WorkspaceManager.CopyReportDefinition(entityId);
                ReportList.ReDataBind();
                break;
            case ("DeleteItem"):
                WorkspaceManager.DeleteReportDefinition(entityId);
                DataCache.GetCachedObject<int, List<IPublishableEntity>>(WorkspaceDataLoaders.ReportList).RemoveAll(t => t.EntityId == entityId);
                ReportList.ReDataBind();
                break;
        }
    }

    protected List<TableDefinitionForDisplay> TableList_GetData()
    {
        return DataCache.GetCachedObject<int, List<TableDefinitionForDisplay>>(WorkspaceDataLoaders.TableListWithHasData);
    }

    protected void TableList_ItemCommand(Object sender, ListViewCommandEventArgs e)
    {
        var entityId = TableList.GetEntityId(e);

        switch (e.CommandName)
        { 
            case ("CopyItem"):
                DataCache.Remove(WorkspaceDataLoaders.TableListWithHasData);
                WorkspaceManager.CopyTableDefinition(entityId);
                TableList.ReDataBind();
                break;
            case ("DeleteItem"):
                WorkspaceManager.DeleteTableDefinition(entityId);
                DataCache.GetCachedObject<int, List<TableDefinitionForDisplay>>(WorkspaceDataLoaders.TableListWithHasData).RemoveAll(t => t.EntityId == entityId);
                TableList.ReDataBind();
                break;
        }
    }

    protected void User_DeleteItem(Int32 userId, Object sender, EventArgs e)
    {
        // Unlike the list handlers, users are matched by UserId, and the workspace id comes from
        // the page rather than the row.
        WorkspaceManager.DeleteWorkspaceUser(EntityId, userId);
        var users = DataCache.GetCachedObject<int, List<WorkspaceUsers>>(WorkspaceDataLoaders.UserList);
        users.RemoveAll(t => t.UserId == userId);
        UserList.ReDataBind();
    }

    protected List<WorkspaceUsers> User_GetData()
    {
        return DataCache.GetCachedObject<int, List<WorkspaceUsers>>(WorkspaceDataLoaders.UserList);
    }

    protected void NewDataSetButton_Click(object sender, EventArgs e)
    {
        // The selected value is the project id string that DataSetList_New stored in each item.
        var selectedProjectId = TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue);
        // The workspace id comes from the cached Entity, so the new data set page receives both
        // the project and the workspace.
        PageLinks.DataSets.New.UrlCreator(selectedProjectId, Entity.WorkspaceId).Redirect();
    }

    protected void DataSetList_New(object sender, EventArgs e)
    {
        // Clearing first stops projects from being listed twice when the dialog is opened again.
        ProjectDrop.Items.Clear();
        // Only projects where the current user holds the data set management role are offered.
        IList<ProjectRoles> projectRoles = SessionManager.AuthorizationContext.GetProjectListByRole(SystemRole.DatasetManagement);
        var projectList = ProjectValueCache.GetValueList(projectRoles);
        // The list is sorted by ProjectValue's own comparison, and the drop-down keeps that order.
        projectList.Sort();
        foreach (ProjectValue p in projectList)
        {
            var item = new ListItem(p.ProjectName, p.ProjectId.ToString());
            ProjectDrop.Items.Add(item);
        }
        //Populate the project drop and Update the update panel that contains it.
        SelectProjectUpdatePanel.Update();
        // Opens the dialog whose button is handled by NewDataSetButton_Click.
        base.ShowDialog("_dialog");
    }
}
