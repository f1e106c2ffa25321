/*
 * Workspace overview page showing its projects, data sets, data views, tables, charts, files,
 * reports and users, each list read from the page data cache. Copy and delete commands from the
 * lists go to WorkspaceManager and then bring the cache up to date in one of two ways. A copy
 * drops the cached list so the rebind reloads it with the new item, while a delete removes the
 * item from the cached list in place without reloading it. Adding a data set opens a dialog to
 * choose a project, then redirects to the new data set page for that project and this workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using CymeVik.Business.Managers;
using CymeVik.Business.Projects;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;

public partial class Workspaces_Overview : OverviewEntityBasePage
{
	#region Properties
	#region Entity Properties
	/// <summary>
	/// The cached workspace that NewDataSetButton_Click takes its WorkspaceId from; the cache is
	/// given the parameters built in GetDataCacheParameters.
	/// </summary>
	protected Workspace Entity
	{
		get
		{
			return DataCache.GetCachedObject<int, Workspace>(WorkspaceDataLoaders.Workspace, false);
		}
	}
	#endregion
	#endregion

	#region Control Methods
	protected override IDictionary GetDataCacheParameters()
	{
		IDictionary parameters = ContextManager.Current.GetGlobalParameters();
		// The indexer sets or replaces workspaceId, but IDictionary.Add on the next line throws
		// ArgumentException if the global parameters already hold a subjectId key.
		parameters["workspaceId"] = this.EntityId;
		//null subject id will let it always reload the chart list on customer data attribute change.
		parameters.Add("subjectId", null);
		return parameters;
	}
	#region Chart methods
	protected List<ChartDefinitionForDisplay> Chart_GetData()
	{
		return DataCache.GetCachedObject<int, List<ChartDefinitionForDisplay>>(WorkspaceDataLoaders.ChartListWithHasData);
	}

	protected void ChartList_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
	{
		// GetEntityId reads the id of the row whose command fired; every list handler below
		// follows the same pattern.
		int entityId = ChartList.GetEntityId(e);

		switch (e.CommandName)
		{
			case "CopyItem":
				// Dropping the list before copying means the rebind reads a fresh list that
				// contains the new chart; each list's copy uses the same order.
				DataCache.Remove(WorkspaceDataLoaders.ChartListWithHasData);
				WorkspaceManager.CopyChartDefinition(entityId);
				ChartList.ReDataBind();
				break;
			case "DeleteItem":
				// The item is deleted in storage first, then trimmed from the cached list, so the
				// rebind shows the change without reloading the list.
				WorkspaceManager.DeleteChartDefinition(entityId);
				//delete the entry from the cached list.
				DataCache.GetCachedObject<int, List<ChartDefinitionForDisplay>>(WorkspaceDataLoaders.ChartListWithHasData).RemoveAll(t => t.EntityId == entityId);
				ChartList.ReDataBind();
				break;
		}
	}
	#endregion

	#region DataSet methods
	protected List<WorkspaceDataSet> DataSet_GetData()
	{
		return DataCache.GetCachedObject<int, List<WorkspaceDataSet>>(WorkspaceDataLoaders.DataSetList);
	}

	protected void DataSet_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
	{
		int entityId = DataSetList.GetEntityId(e);

		switch (e.CommandName)
		{
			case "CopyItem":
				DataCache.Remove(WorkspaceDataLoaders.DataSetList);
				WorkspaceManager.CopyDataSet(entityId);
				DataSetList.ReDataBind();
				break;
			case "DeleteItem":
				// A data set delete also drops the cached project list after the rebind, so that
				// list is reloaded the next time it is read.
				WorkspaceManager.DeleteWorkspaceDataSet(entityId);
				DataCache.GetCachedObject<int, List<WorkspaceDataSet>>(WorkspaceDataLoaders.DataSetList).RemoveAll(t => t.EntityId == entityId);
				DataSetList.ReDataBind();
				//Update project count in workspace overview page.
				DataCache.Remove(WorkspaceDataLoaders.ProjectList);
				break;
		}
	}
	#endregion
	#region DataView methods
	protected List<DataViewDefinitionForDisplay> DataView_GetData()
	{
		return DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewListWithHasData);
	}

	protected void DataView_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
	{
		int entityId = DataViewList.GetEntityId(e);

		switch (e.CommandName)
		{
			case "CopyItem":
				DataCache.Remove(WorkspaceDataLoaders.DataViewListWithHasData);
				WorkspaceManager.CopyDataViewDefinition(entityId);
				DataViewList.ReDataBind();
				break;
			case "DeleteItem":
				WorkspaceManager.DeleteDataViewDefinition(entityId);
				DataCache.GetCachedObject<int, List<DataViewDefinitionForDisplay>>(WorkspaceDataLoaders.DataViewListWithHasData).RemoveAll(t => t.EntityId == entityId);
				DataViewList.ReDataBind();
				break;
		}
	}
	#endregion

	#region FileList methods
	protected List<FileDefinition> FileList_GetData()
	{
		return DataCache.GetCachedObject<int, List<FileDefinition>>(WorkspaceDataLoaders.FileListWithHasData);
	}

	protected void FileList_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
	{
		int entityId = FileList.GetEntityId(e);

		switch (e.CommandName)
		{
			case "CopyItem":
				DataCache.Remove(WorkspaceDataLoaders.FileListWithHasData);
				WorkspaceManager.CopyFileDefinition(entityId);
				FileList.ReDataBind();
				break;
			case "DeleteItem":
				WorkspaceManager.DeleteFileDefinition(entityId);
				DataCache.GetCachedObject<int, List<FileDefinition>>(WorkspaceDataLoaders.FileListWithHasData).RemoveAll(t => t.EntityId == entityId);
				FileList.ReDataBind();
				break;
		}
	}
	#endregion
	#region Project methods
	protected List<WorkspaceProject> Project_GetData()
	{
		return DataCache.GetCachedObject<int, List<WorkspaceProject>>(WorkspaceDataLoaders.ProjectList);
	}
	#endregion
	#region Report methods
	protected List<IPublishableEntity> ReportList_GetData()
	{
		return DataCache.GetCachedObject<int, List<IPublishableEntity>>(WorkspaceDataLoaders.ReportList);
	}
	protected void ReportList_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
	{
		int entityId = ReportList.GetEntityId(e);

		switch (e.CommandName)
		{
			case "CopyItem":
				DataCache.Remove(WorkspaceDataLoaders.ReportList);
				WorkspaceManager.CopyReportDefinition(entityId);
				ReportList.ReDataBind();
				break;
			case "DeleteItem":
				WorkspaceManager.DeleteReportDefinition(entityId);
				// Reports are held as IPublishableEntity, so each is cast to IEntity to reach
				// EntityId; the cast expects every report in the list to implement IEntity.
				DataCache.GetCachedObject<int, List<IPublishableEntity>>(WorkspaceDataLoaders.ReportList).RemoveAll(t => ((IEntity)t).EntityId == entityId);
				ReportList.ReDataBind();
				break;
		}
	}
	#endregion
	#region Table methods
	protected List<TableDefinitionForDisplay> TableList_GetData()
	{
		return DataCache.GetCachedObject<int, List<TableDefinitionForDisplay>>(WorkspaceDataLoaders.TableListWithHasData);
	}

	protected void TableList_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
	{
		int entityId = TableList.GetEntityId(e);

		switch (e.CommandName)
		{
			case "CopyItem":
				DataCache.Remove(WorkspaceDataLoaders.TableListWithHasData);
				WorkspaceManager.CopyTableDefinition(entityId);
				TableList.ReDataBind();
				break;
			case "DeleteItem":
				WorkspaceManager.DeleteTableDefinition(entityId);
				DataCache.GetCachedObject<int, List<TableDefinitionForDisplay>>(WorkspaceDataLoaders.TableListWithHasData).RemoveAll(t => t.EntityId == entityId);
				TableList.ReDataBind();
				break;
		}
	}
	#endregion
	#region User methods
	/// <summary>
	/// Users are removed by workspace id plus user id and matched in the cached list by UserId, not
	/// EntityId.
	/// </summary>
	protected void User_DeleteItem(int userId, object sender, EventArgs e)
	{
		WorkspaceManager.DeleteWorkspaceUser(this.EntityId, userId);
		DataCache.GetCachedObject<int, List<WorkspaceUser>>(WorkspaceDataLoaders.UserList).RemoveAll(t => t.UserId == userId);
		UserList.ReDataBind();
	}

	protected List<WorkspaceUser> User_GetData()
	{
		return DataCache.GetCachedObject<int, List<WorkspaceUser>>(WorkspaceDataLoaders.UserList);
	}
	#endregion

	protected void NewDataSetButton_Click(object sender, EventArgs e)
	{
		// The drop down values are project ids that DataSetList_New wrote as strings; they are
		// converted back to int here.
		int projectId = TypeConvert.ChangeType<int>(ProjectDrop.SelectedValue);

		PageLinks.DataSets.New.UrlCreator(projectId, Entity.WorkspaceId).Redirect();
	}

	protected void DataSetList_New(object sender, EventArgs e)
	{
		//load projects into drop down
		ProjectDrop.Items.Clear();
		// Only this customer's projects where the current user has DataSetManagement permission
		// are offered, sorted by ProjectValue's own comparison before they fill the drop down.
		List<CymeVik.Core.Value.ProjectValue> projectList = ProjectValueCache.GetValueList(CymeVikPrincipal.Current.SecurityContext.GetProjectIds(this.CustomerId, UserPermission.DataSetManagement));
		projectList.Sort();
		foreach (CymeVik.Core.Value.ProjectValue project in projectList)
			ProjectDrop.Items.Add(new System.Web.UI.WebControls.ListItem(project.ProjectName, project.ProjectId.ToString()));

		// Refreshing the update panel sends the new items to the browser on a partial postback
		// before the dialog is shown.
		SelectProjectUpdatePanel.Update();
		ShowDialog("_dialog");
	}
	#endregion
}
