/*
 * Edit page for a data view definition. Its attributes, design and preview tabs all bind to the
 * same cached entity. GetEntity creates a new definition when no id is given and keeps the
 * "dataSetId" and "projectRoles" cache parameters in step with the definition's data set, and
 * Attributes_DataSetChanged refreshes them when the data set changes. Design commands cache the
 * chosen column or row. The dialog editors bind to that cached item, and their update buttons save
 * it and rebind the design tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System.Linq;


public class DataViews_Update : UpdateEntityBasePage<DataViewDefinition>
{
    /// <summary>
    /// The column and row open in the edit dialogs are cached under these keys. Design_ItemCommand
    /// replaces them, and CurrentColumn and CurrentRow read them.
    /// </summary>
    private const string GroupByCacheKeyName = "GroupBy";
    private const string RowCacheKeyName = "Row";

    protected CymeVik.Web.UI.Controls.Toolbar.SaveAndContinueButton SaveAndContinueButton;
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected ActivationButton AttributesButton;
    protected ActivationButton DesignButton;
    protected ActivationButton PreviewButton;
    protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    protected DataViews_Controls_Attributes Attributes;
    protected DataViews_Controls_Design Design;
    protected DataViews_Controls_Preview Preview;
    protected UpdatePanel ColumnDialogPanel;
    protected DataViews_Controls_GroupByAttributes GroupByAttributes;
    protected UpdatePanel RowDialogPanel;
    protected DataViewItem_Controls_Update DataViewItemUpdate;
    protected System.Web.UI.WebControls.LinkButton DialogCancelButton;
    protected System.Web.UI.WebControls.LinkButton UpdateColumnButton;
    protected System.Web.UI.WebControls.LinkButton UpdateGroupByButton;
    protected System.Web.UI.WebControls.LinkButton UpdateRowButton;

    public GroupByOutputVariable CurrentColumn
    {
        get
        {
            return DataCache.GetCachedObject<GroupByOutputVariable>(GroupByCacheKeyName);
        }
    }

    public DataViewItemDefinition CurrentRow
    {
        get
        {
            return DataCache.GetCachedObject<DataViewItemDefinition>(RowCacheKeyName);
        }
    }

    /// <summary>
    /// EntityId is null for a new definition. GetEntity then caches a fresh definition instead of
    /// loading one.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["dataViewDefinitionId"] = this.EntityId;
        parameters["includeHasDataFlag"] = true;
        parameters["role"] = UserRole.DatasetManagement;
        parameters["dataSetExportOptions"] = new DataSetExportOptions(false, true, false);
        return parameters;
    }

    /// <summary>
    /// The definition is written and the page rebound so every tab shows the stored state. This
    /// always returns true.
    /// </summary>
    public override bool OnSave()
    {
        WorkspaceManager.UpdateDataViewDefinition(this.Entity);
        ReDataBind();
        return true;
    }

    protected override DataViewDefinition GetEntity()
    {
        CymeVik.Common.Core.FunctionInvoker.Function<int, bool, DataViewDefinition> loader = WorkspaceDataLoaders.DataView;

        //When creating new data view definition, we don't have ENTITY ID
        if (!this.EntityId.HasValue && !DataCache.Contains(loader))
        {
            // The workspace id comes from the WorkspaceId page parameter. Caching the new item
            // under the loader makes later Entity reads return this same instance.
            DataViewDefinition newItem = new DataViewDefinition(this.PageParameters.Get<int>("WorkspaceId"));
            DataCache.AddCachedObject(loader, newItem);
        }

        // Get entity from cache...
        DataViewDefinition dataViewDefinition = DataCache.GetCachedObject(loader, true);

        // Roles are looked up only for a persisted data set id that differs from the cached
        // "dataSetId", so repeated Entity reads do not query them again.
        if (EntityIdManager.IsIdForPersistedEntity(dataViewDefinition.DataSetId))
        {
            if (!DataCache.Parameters.Contains("dataSetId") || (int)DataCache.Parameters["dataSetId"] != dataViewDefinition.DataSetId)
            {
                DataCache.Parameters["dataSetId"] = dataViewDefinition.DataSetId;

                int projectId = DataSetManager.GetProjectIdFromDataSet(dataViewDefinition.DataSetId);

                List<UserRoleAssignment> roles =
                    CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, projectId).ToList();

                DataCache.Parameters["projectRoles"] = roles;
            }
        }

        return dataViewDefinition;
    }
    protected DataViewDefinition Attributes_GetData()
    {
        return this.Entity;
    }

    protected DataViewDefinition Design_GetData()
    {
        return this.Entity;
    }

    protected DataViewDefinition Preview_GetData()
    {
        return this.Entity;
    }

    protected void Attributes_DataSetChanged(object sender, EventArgs e)
    {
        DataViewDefinition dataViewDefinition = this.Entity;

        // "dataSetId" is set for any id, but roles are refreshed only for a persisted one, so an
        // unsaved id keeps the earlier roles. The definition is then cleared and the cached export
        // metadata removed, so both are rebuilt for the new data set.
        DataCache.Parameters["dataSetId"] = dataViewDefinition.DataSetId;
        if (EntityIdManager.IsIdForPersistedEntity(dataViewDefinition.DataSetId))
        {
            int projectId = DataSetManager.GetProjectIdFromDataSet(dataViewDefinition.DataSetId);
            DataCache.Parameters["projectRoles"] =
                CymeVikPrincipal.Current.SecurityContext.GetRoleAssignments(CustomerId, projectId).ToList();
        }
        dataViewDefinition.Clear();
        DataCache.Remove(DataSetDataLoaders.MetaDataForWorkspace);
    }

    /// <summary>
    /// Each command takes the item's first data key, caches the matching column or row, refreshes
    /// its dialog panel and rebinds the editor before a startup script opens the client dialog.
    /// Other command names are ignored.
    /// </summary>
    protected void Design_ItemCommand(object sender, System.Web.UI.WebControls.ListViewCommandEventArgs e)
    {
        System.Web.UI.WebControls.ListView listView = (System.Web.UI.WebControls.ListView)sender;

        switch (e.CommandName)
        {
            case "EditColumn":
                {
                    int dataKeyValue = ControlUtils.GetDataKey<int>(listView, e.Item, 0);
                    GroupByOutputVariable column = this.Entity.GetGroupByVariable(dataKeyValue);
                    // Replacing the entry lets each edit overwrite the column that was opened
                    // before.
                    DataCache.ReplaceCachedObject(GroupByCacheKeyName, column);
                    this.ColumnDialogPanel.Update();
                    GroupByAttributes.ReDataBind();

                    ScriptManager.RegisterStartupScript(this, typeof(System.Web.UI.Page), "EditColumn.OpenDialog", "_columnDialog.openDialog();", true);
                    return;
                }
            case "EditRow":
                {
                    int dataKeyValue = ControlUtils.GetDataKey<int>(listView, e.Item, 0);
                    DataViewItemDefinition row = this.Entity.GetItem(dataKeyValue);
                    DataCache.ReplaceCachedObject(RowCacheKeyName, row);
                    this.RowDialogPanel.Update();
                    DataViewItemUpdate.ReDataBind();
                    ScriptManager.RegisterStartupScript(this, typeof(System.Web.UI.Page), "EditRow.OpenDialog", "_rowDialog.openDialog();", true);
                    return;
                }
        }
    }

    protected GroupByOutputVariable GroupByAttributes_GetData()
    {
        return this.CurrentColumn;
    }

    protected DataViewItemDefinition DataViewItemUpdate_GetData()
    {
        return this.CurrentRow;
    }

    /// <summary>
    /// The design tab is rebound after the save so its list shows the edited column.
    /// </summary>
    protected void UpdateColumn_Click(object sender, EventArgs e)
    {
        this.GroupByAttributes.Save();
        Design.ReDataBind();
    }

    protected void UpdateGroupBy_Click(object sender, EventArgs e)
    {

    }
    
    protected void UpdateRow_Click(object sender, EventArgs e)
    {
        this.DataViewItemUpdate.Save();
        Design.ReDataBind();
    }

    /// <summary>
    /// Both editors are rebound and both panels refreshed, whichever dialog was open.
    /// </summary>
    protected void DialogCancelButton_Click(object sender, EventArgs e)
    {
        this.GroupByAttributes.ReDataBind();
        this.DataViewItemUpdate.ReDataBind();
        this.ColumnDialogPanel.Update();
        this.RowDialogPanel.Update();
    }

    /// <summary>
    /// Only the design control's Save runs here, and WorkspaceManager is called only from OnSave.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        Design.Save();
    }
}
