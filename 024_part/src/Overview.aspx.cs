/*
 * Backs a workspace overview page that lists the workspace's charts, data sets, data views, files,
 * reports, tables, projects and users. Each list reads from the page's DataCache under a
 * WorkspaceDataLoaders key, and GetDataCacheParameters supplies the values those loaders receive.
 * Copy commands drop the cached list, copy through WorkspaceManager and rebind. Delete commands
 * delete through WorkspaceManager, remove the item from the cached list itself and rebind. A new
 * data set starts in a dialog that fills a project drop-down, then redirects with the chosen
 * project and this workspace's id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Business.Tasks;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Web.UI.Core.UserControls;

public partial class Workspaces_Overview : OverviewEntityBasePage
{
    #region properties

    protected ActivationButton ProjectsButton;
    protected ActivationButton TasksButton;
    protected ActivationButton UsersButton;
    protected ActivationButton DataSetsButton;
    protected ActivationButton DataViewsButton;
    protected ActivationButton TablesButton;
    protected ActivationButton ChartsButton;
    protected ActivationButton FilesButton;
    protected ActivationButton ReportsButton;

    protected Projects_Controls_WorkspaceList ProjectList;
    protected Tasks_Controls_Search TaskSearch;
    protected DataSets_Controls_WorkspaceList DataSetList;
    protected DataViews_Controls_List DataViewList;
    protected Charts_Controls_List ChartList;
    protected Tables_Controls_List TableList;
    protected Files_Controls_List FileList;
    protected WorkspaceReports_Controls_List ReportList;
    protected Users_Controls_WorkspaceList UserList;

    protected ActivatableControlPanel ActivatableControlPanel;
    protected LinkButton NewDataSetButton;
    protected DropDownList ProjectDrop;
    protected UpdatePanel SelectProjectUpdatePanel;

    #endregion

    #region asp profile properties

    /// <summary>
    /// Hides the inherited Profile with one cast to the typed default profile. Each access casts
    /// Context.Profile again.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Gives typed access to the application object by casting Context.ApplicationInstance on each
    /// read.
    /// </summary>
    protected new ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Reads the workspace from the same cache the lists use. NewDataSetButton_Click takes the
    /// workspace id from here.
    /// </summary>
    protected Workspace Entity
    {
        get { return this.DataCache.GetCachedObject(WorkspaceDataLoaders.Workspace, false); }
    }

    #endregion

    #region protected overrides

    protected override IDictionary GetDataCacheParameters()
    {
        // Starts from the global parameters and adds the ones this page's loaders need.
        var result = ContextManager.Current.GetGlobalParameters();
        result["workspaceId"] = this.EntityId;
        // Add, unlike the indexer above, throws an ArgumentException if the global parameters
        // already hold this key. The same holds for taskType and subjectId.
        result.Add("taskFilter", new TaskFilter());
        result.Add("taskType", TaskType.FILE);
        // The key is stored with a null value rather than left out.
        result.Add("subjectId", null);
        return result;
    }
    #endregion

    #region Chart

    protected List<ChartDefinitionForDisplay> Chart_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.ChartListWithHasData);
    }

    protected void ChartList_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // GetEntityId reads the id of the row that raised the command.
        int chartId = this.ChartList.GetEntityId(e);
        // Any command name other than CopyItem or DeleteItem does nothing.
        switch (e.CommandName)
        {
            case "CopyItem":
                {
                    // The cached list is removed before the copy, so the rebind below does not
                    // reuse the list that was cached before the copy existed.
                    DataCache.Remove(WorkspaceDataLoaders.ChartListWithHasData);
                    WorkspaceManager.CopyChartDefinition(chartId);

                    this.ChartList.ReDataBind();
                }
                break;

            case "DeleteItem":
                {
                    // The delete is stored first. If it throws, the code never reaches RemoveAll
                    // and the cached list keeps the item.
                    WorkspaceManager.DeleteChartDefinition(chartId);

                    var list = this.DataCache.GetCachedObject(
                      WorkspaceDataLoaders.ChartListWithHasData);

                    // Removing by id brings the cached list in line with the deletion without
                    // reloading it. For example, deleting chart 7 drops every entry whose EntityId
                    // is 7.
                    list.RemoveAll(t =>t.EntityId == chartId);

                    this.ChartList.ReDataBind();
                }
                break;
        }
    }
    #endregion

    #region DataSet

    /// <summary>
    /// new hides an inherited member of the same name, so calls made through this page type bind
    /// here.
    /// </summary>
    protected new List<WorkspaceDataSet> DataSet_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.DataSetList);
    }

    protected void DataSet_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        int dataSetId = this.DataSetList.GetEntityId(e);
        switch (e.CommandName)
        {
            case "CopyItem":
                {
                    // Same copy order as for charts: clear the cache entry, copy, rebind.
                    DataCache.Remove(WorkspaceDataLoaders.DataSetList);
                    WorkspaceManager.CopyDataSet(dataSetId);

                    this.DataSetList.ReDataBind();
                }
                break;

            case "DeleteItem":
                {
                    // Same delete order as for charts: store the delete, then trim the cached
                    // list.
                    WorkspaceManager.DeleteWorkspaceDataSet(dataSetId);

                    var list = this.DataCache.GetCachedObject(
                      WorkspaceDataLoaders.DataSetList);

                    list.RemoveAll(t => t.EntityId == dataSetId);

                    this.DataSetList.ReDataBind();
                }
                break;
        }
    }
    #endregion

    #region DataView

    protected new List<DataViewDefinitionForDisplay> DataView_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.DataViewListWithHasData);
    }

    protected void DataView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        int dataViewId = this.DataViewList.GetEntityId(e);
        switch (e.CommandName)
        {
            case "CopyItem":
                {
                    // Clears the cached data view list before copying, so the rebind does not show
                    // the list cached before the copy.
                    DataCache.Remove(WorkspaceDataLoaders.DataViewListWithHasData);
                    WorkspaceManager.CopyDataViewDefinition(dataViewId);

                    this.DataViewList.ReDataBind();
                }
                break;

            case "DeleteItem":
                {
                    // If this delete throws, the cached data view list is left unchanged.
                    WorkspaceManager.DeleteDataViewDefinition(dataViewId);

                    var list = this.DataCache.GetCachedObject(
                      WorkspaceDataLoaders.DataViewListWithHasData);

                    list.RemoveAll(t => t.EntityId == dataViewId);

                    this.DataViewList.ReDataBind();
                }
                break;
        }
    }
    #endregion

    #region File

    protected new List<FileDefinition> FileList_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.FileListWithHasData);
    }

    protected void FileList_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        int fileId = this.FileList.GetEntityId(e);
        switch (e.CommandName)
        {
            case "CopyItem":
                {
                    // Clears the cached file list before copying, so the rebind does not show the
                    // list cached before the copy.
                    DataCache.Remove(WorkspaceDataLoaders.FileListWithHasData);
                    WorkspaceManager.CopyFileDefinition(fileId);

                    this.FileList.ReDataBind();
                }
                break;

            case "DeleteItem":
                {
                    // If this delete throws, the cached file list is left unchanged.
                    WorkspaceManager.DeleteFileDefinition(fileId);

                    var list = this.DataCache.GetCachedObject(
                      WorkspaceDataLoaders.FileListWithHasData);

                    list.RemoveAll(t => t.EntityId == fileId);

                    this.FileList.ReDataBind();
                }
                break;
        }
    }
    #endregion

    #region Project

    protected new void Project_DeleteItem(int projectId, object sender, EventArgs e)
    {
        // Removes the project's link to this workspace, identified by both ids.
        WorkspaceManager.DeleteWorkspaceProject(this.EntityId, projectId);

        var list = this.DataCache.GetCachedObject(
          WorkspaceDataLoaders.ProjectList);

        // Matches on both workspace id and project id, because entries are workspace-project links
        // rather than projects.
        list.RemoveAll(t => t.WorkspaceId == this.EntityId && t.ProjectId == projectId);

        // The rebind uses the trimmed cached list.
        this.ProjectList.ReDataBind();
    }

    protected new List<WorkspaceProject> Project_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.ProjectList);
    }

    #endregion

    #region Report

    protected List<IPublishableEntity> ReportList_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.ReportList);
    }

    protected void ReportList_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Despite its name, tableId holds the id of the report row that raised the command.
        int tableId = this.ReportList.GetEntityId(e);
        switch (e.CommandName)
        {
            case "CopyItem":
                {
                    DataCache.Remove(WorkspaceDataLoaders.ReportList);
                    WorkspaceManager.CopyReportDefinition(tableId);

                    this.ReportList.ReDataBind();
                }
                break;

            case "DeleteItem":
                {
                    WorkspaceManager.DeleteReportDefinition(tableId);

                    var list = this.DataCache.GetCachedObject(
                      WorkspaceDataLoaders.ReportList);

                    // Elements are typed IPublishableEntity, so each one is cast to IEntity to
                    // reach EntityId. An element that does not implement IEntity makes the cast
                    // throw an InvalidCastException.
                    list.RemoveAll(t => ((IEntity)t).EntityId == tableId);

                    this.ReportList.ReDataBind();
                }
                break;
        }
    }
    #endregion

    #region Table

    protected new List<TableDefinitionForDisplay> TableList_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.TableListWithHasData);
    }

    protected void TableList_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        int tableId = this.TableList.GetEntityId(e);
        switch (e.CommandName)
        {
            case "CopyItem":
                {
                    // Clears the cached table list before copying, so the rebind does not show the
                    // list cached before the copy.
                    DataCache.Remove(WorkspaceDataLoaders.TableListWithHasData);
                    WorkspaceManager.CopyTableDefinition(tableId);

                    this.TableList.ReDataBind();
                }
                break;

            case "DeleteItem":
                {
                    // If this delete throws, the cached table list is left unchanged.
                    WorkspaceManager.DeleteTableDefinition(tableId);

                    var list = this.DataCache.GetCachedObject(
                      WorkspaceDataLoaders.TableListWithHasData);

                    list.RemoveAll(t => t.EntityId == tableId);

                    this.TableList.ReDataBind();
                }
                break;
        }
    }
    #endregion

    #region User

    protected new void User_DeleteItem(int userId, object sender, EventArgs e)
    {
        // Removes the user from this workspace, not the user account itself.
        WorkspaceManager.DeleteWorkspaceUser(this.EntityId, userId);

        var list = this.DataCache.GetCachedObject(
          WorkspaceDataLoaders.UserList);

        // Matches on UserId alone, unlike the project delete, which also checks the workspace id.
        list.RemoveAll(t => t.UserId == userId);

        this.UserList.ReDataBind();
    }

    protected List<WorkspaceUsers> User_GetData()
    {
        return DataCache.GetCachedObject(
          WorkspaceDataLoaders.UserList);
    }
    #endregion

    protected void NewDataSetButton_Click(object sender, EventArgs e)
    {
        // The selected value is the ProjectId string written by DataSetList_New. For example, the
        // value "12" becomes 12.
        int projectId = TypeConvert.ChangeType<int>(this.ProjectDrop.SelectedValue);

        // Builds the new data set link from the chosen project and this workspace, then redirects.
        PageLinks.DataSets.New.UrlCreator(projectId, this.Entity.WorkspaceId).Redirect();
    }

    /// <summary>
    /// Opens the project chooser used by NewDataSetButton_Click.
    /// </summary>
    protected void DataSetList_New(object sender, EventArgs e)
    {
        // Clearing first keeps the drop-down from gaining duplicate entries when the dialog is
        // opened again.
        this.ProjectDrop.Items.Clear();

        // Offers only projects where the current user holds the DATASET_MANAGEMENT role.
        IList<ProjectValue> projectValues =
            SessionManager.AuthorizationContext.GetProjectListByRole(UserRoleEnum.DATASET_MANAGEMENT);

        List<ProjectValue2> valueListByProjectName =
            ProjectCache.GetValueList(projectValues);

        // Sort uses ProjectValue2's own default ordering.
        valueListByProjectName.Sort();

        foreach (ProjectValue2 projectValue in valueListByProjectName)
        {
            // Each item shows the project name and carries the project id as its value.
            ProjectDrop.Items.Add(new ListItem(projectValue.ProjectName, projectValue.ProjectId.ToString()));
        }
        // The panel is refreshed so the rebuilt drop-down reaches the browser along with the
        // dialog.
        this.SelectProjectUpdatePanel.Update();
        this.ShowDialog("_dialog");
    }
}
