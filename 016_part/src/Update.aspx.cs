/*
 * Edits a data view definition on an ASP.NET page. GetEntity loads the definition from the page's
 * data cache, or creates an empty one for a workspace when no id is given, and keeps the cached
 * "dataSetId" and "projectRoles" parameters in step with its data set. The Attributes, Design and
 * Preview controls all bind to that one entity. Choosing a column or row in Design caches that
 * item under a fixed key, refreshes the matching dialog and opens it on the client; the dialog's
 * update button saves it and rebinds Design.
 */
using System;
using System.Collections;
using System.Web.UI;
using CymeVik.Common.Core;
using CymeVik.Business.Managers;
using CymeVik.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Exceptions;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Areas.TabsArea;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Utils;
using CymeVik.Business.Criteria;
using CymeVik.Business.DataSets.MetaData;
using CymeVik.Business.Survey;


public partial class DataViews_Update : UpdateEntityBasePage<DataViewDefinition> {
    /// <summary>
    /// Keys for the column or row picked in the Design list, so the dialog controls can bind to it
    /// on later postbacks.
    /// </summary>
    const string GroupByCacheKeyName = "GroupBy";
    const string RowCacheKeyName = "Row";

    #region props
    public GroupByOutputVariable CurrentColumn {
        get {
            var cachedObject = DataCache.GetCachedObject<GroupByOutputVariable>(GroupByCacheKeyName);
            return cachedObject;
        }
    }

    public DataViewItemDefinition CurrentRow {
        get {
            return DataCache.GetCachedObject<DataViewItemDefinition>(RowCacheKeyName);
        }
    }
    #endregion

    /// <summary>
    /// Starts from the global context parameters and adds the view id, the has-data flag, the data
    /// set management role and export options with all three flags false.
    /// </summary>
    protected override IDictionary GetDataCacheParameters() {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["dataViewDefinitionId"] = EntityId;
        parameters["includeHasDataFlag"] = true;
        parameters["role"] = UserRoleEnum.DATASET_MANAGEMENT;
        parameters["dataSetExportOptions"] = new DataSetExportOptions(false, false, false);
        return parameters;
    }

    /// <summary>
    /// Persists through WorkspaceManager and rebinds the controls to the saved state; it returns
    /// true unconditionally.
    /// </summary>
    public override bool OnSave() {
        WorkspaceManager.UpdateDataViewDefinition(Entity);
        ReDataBind();
        return true;
    }

    protected override DataViewDefinition GetEntity() {
        FunctionInvoker.Function<int, bool, DataViewDefinition> function = WorkspaceDataLoaders.DataView;
        // With no id, a new definition for the WorkspaceId page parameter is cached only once, and
        // later postbacks reuse it, so unsaved edits carry across requests.
        if(!EntityId.HasValue && !DataCache.Contains(function)) {
            var workspaceId = PageParameters.Get<int>("WorkspaceId");
            var dataView = new DataViewDefinition(workspaceId);
            DataCache.AddCachedObject(function, dataView);
        }
        DataViewDefinition definition = DataCache.GetCachedObject(function, true);
        if (EntityIdManager.IsIdForPersistedEntity(definition.DataSetId)) {
            // The project lookup runs only when the cached id is missing or differs. A cached 5
            // against a definition's 7 triggers a refresh, while 7 against 7 skips it.
            if (!DataCache.Parameters.Contains("dataSetId") || (int)DataCache.Parameters["dataSetId"] != definition.DataSetId) {
                // update data view params
                DataCache.Parameters["dataSetId"] = definition.DataSetId;
                int projectId = DataSetManager.GetProjectIdFromDataSet(definition.DataSetId);
                ProjectValue project = SessionManager.AuthorizationContext.GetProject(projectId);
                DataCache.Parameters["projectRoles"] = project;
            }
        }
        return definition;    
    }

    #region controls

    #region Attributes

    protected DataViewDefinition Attributes_GetData() {
        return Entity;
    }

    #endregion

    #region Design

    protected DataViewDefinition Design_GetData() {
        return Entity;
    }
    #endregion

    #region Preview

    protected DataViewDefinition Preview_GetData() {
        return Entity;
    }
    #endregion
    
    #region Events

    /// <summary>
    /// The new data set id is cached even when it is not persisted, but project roles are only
    /// looked up for a persisted one. The entity is then cleared and the workspace metadata
    /// dropped, so both reload for the new data set.
    /// </summary>
    protected void Attributes_DataSetChanged(object sender, EventArgs e) {
        DataViewDefinition entity = Entity;
        DataCache.Parameters["dataSetId"] = entity.DataSetId;
        if (EntityIdManager.IsIdForPersistedEntity(entity.DataSetId)) {
            int projectId = DataSetManager.GetProjectIdFromDataSet(entity.DataSetId);
            DataCache.Parameters["projectRoles"] = SessionManager.AuthorizationContext.GetProject(projectId);
        }
        entity.Clear();
        DataCache.Remove(DataSetDataLoaders.MetaDataForWorkspace);
    }

    protected void Design_ItemCommand(object sender, ListViewCommandEventArgs e) {
        var listView = (ListView)sender;
        switch(e.CommandName) {
            case "EditColumn":
                // The first data key of the clicked item picks the column. Replacing the cached
                // object discards any column edited before.
                var pKey = ControlUtils.GetDataKey<int>(listView, e.Item, 0);
                var c = Entity.GetGroupByVariable(pKey);
                DataCache.ReplaceCachedObject(GroupByCacheKeyName, c);
                // The panel and the attribute control are refreshed before the script is
                // registered, so the dialog opens showing this column's values.
                ColumnDialogPanel.Update();
                GroupByAttributes.ReDataBind();
               
                // now open the dialog with jquery call to client
                ScriptManager.RegisterStartupScript(this, typeof(Page), "EditColumn.OpenDialog", "_columnDialog.openDialog();", true);
                break;
            case "EditRow":
                // The same flow as for columns, but using the row cache key and the row dialog.
                pKey = ControlUtils.GetDataKey<int>(listView, e.Item, 0);
                var r = Entity.GetItem(pKey);
                DataCache.ReplaceCachedObject(RowCacheKeyName, r);
                RowDialogPanel.Update();
                DataViewItemUpdate.ReDataBind();

                // now open the dialog with jquery call to client
                ScriptManager.RegisterStartupScript(this, typeof(Page), "EditRow.OpenDialog", "_rowDialog.openDialog();", true);
                break;
        }
        
    }
    #endregion

    /// <summary>
    /// Binds the column dialog to whatever column Design_ItemCommand last cached.
    /// </summary>
    protected GroupByOutputVariable GroupByAttributes_GetData() {
        return CurrentColumn;
    }

    protected DataViewItemDefinition DataViewItemUpdate_GetData() {
        return CurrentRow;
    }

    /// <summary>
    /// Saves the dialog's edits into the cached column, then rebinds Design so the list shows the
    /// change.
    /// </summary>
    protected void UpdateColumn_Click(object sender, EventArgs e) {
        GroupByAttributes.Save();
        Design.ReDataBind();
    }

    protected void UpdateGroupBy_Click(object sender, EventArgs e) {
        // nop
    }

    protected void UpdateRow_Click(object sender, EventArgs e) {
        DataViewItemUpdate.Save();
        Design.ReDataBind();
    }

    #endregion
}
