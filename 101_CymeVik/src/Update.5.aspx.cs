/*
 * An edit page for one data view definition that hosts the attributes, design and preview controls
 * plus two dialogs, one for a column (a group-by variable) and one for a row (an item). GetEntity
 * supplies the definition, seeding a new one in the data cache when there is no id. It also keeps
 * the "dataSetId" and "projectRoles" cache parameters in step with the entity's data set, and
 * those roles are what the preview's cross-tab reads. Design_ItemCommand caches the chosen column
 * or row under a fixed key, rebinds the dialog control and opens the dialog by script; the
 * dialog's update button saves it and rebinds the design.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Workspaces;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

using FunctionInvoker = CymeVik.Common.Core.FunctionInvoker;

public class DataViews_Update : UpdateEntityBasePage<DataViewDefinition>
{
    /// <summary>
    /// These keys link Design_ItemCommand, which stores the chosen objects, to CurrentColumn and
    /// CurrentRow, which the dialog controls read.
    /// </summary>
    private const string GroupByCacheKeyName = "GroupBy";
    private const string RowCacheKeyName = "Row";

    protected SaveAndContinueButton SaveAndContinueButton;
    protected NavigationPanel NavigationPanel;
    protected ActivationButton AttributesButton;
    protected ActivationButton DesignButton;
    protected ActivationButton PreviewButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected DataViews_Controls_Attributes Attributes;
    protected DataViews_Controls_Design Design;
    protected DataViews_Controls_Preview Preview;
    protected UpdatePanel ColumnDialogPanel;
    protected DataViews_Controls_GroupByAttributes GroupByAttributes;
    protected UpdatePanel RowDialogPanel;
    protected DataViewItem_Controls_Update DataViewItemUpdate;
    protected LinkButton DialogCancelButton;
    protected LinkButton UpdateColumnButton;
    protected LinkButton UpdateGroupByButton;
    protected LinkButton UpdateRowButton;

    public GroupByOutputVariable CurrentColumn
    {
        get 
        {
            GroupByOutputVariable cachedValue = DataCache.GetCachedObject<GroupByOutputVariable>(GroupByCacheKeyName);
            return cachedValue; 
        }
        
    }

    public DataViewItemDefinition CurrentRow
    {
        get { return DataCache.GetCachedObject<DataViewItemDefinition>(RowCacheKeyName); }
    }
 
    /// <summary>
    /// EntityId is null for a new definition; the export options and role are passed on to the data
    /// loaders through these parameters.
    /// </summary>
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters["dataViewDefinitionId"] = EntityId;
        parameters["includeHasDataFlag"] = true;
        parameters["role"] = SystemRole.DatasetManagement;
        parameters["dataSetExportOptions"] = new DataSetExportOptions(false, false, false);
        return parameters;
    }
    

    public override bool OnSave()
    {
        // The whole entity, including unsaved dialog edits, is written and then every control is
        // rebound from it.
        WorkspaceManager.UpdateDataViewDefinition(Entity);
        ReDataBind();
        return true;
    }


    protected override DataViewDefinition GetEntity()
    {
        FunctionInvoker.Function<int, bool, DataViewDefinition> entityFunction = WorkspaceDataLoaders.DataView;


        if (!EntityId.HasValue)
        {
            // The Contains check keeps an already-seeded new definition from being replaced by an
            // empty one.
            if (!DataCache.Contains(entityFunction))
            {
                int workspaceId = PageParameters.Get<int>("WorkspaceId");
                DataViewDefinition newEntity = new DataViewDefinition(workspaceId);
                DataCache.AddCachedObject(entityFunction, newEntity);
            }
        }
        DataViewDefinition entity = DataCache.GetCachedObject(entityFunction, true);

        // Roles are looked up again only when the stored "dataSetId" is missing or differs. For
        // example, after a switch from data set 10 to 12, Attributes_DataSetChanged has removed
        // the id, so this stores 12 and loads the roles of 12's project.
        if (EntityIdManager.IsIdForPersistedEntity(entity.DataSetId))
        {
            if (!DataCache.Parameters.Contains("dataSetId")
                || (int)DataCache.Parameters["dataSetId"] != entity.DataSetId)
            {
                DataCache.Parameters["dataSetId"] = entity.DataSetId;
                int projectId = DataSetManager.GetProjectIdFromDataSet(entity.DataSetId);

                ProjectRoles roles = SessionManager.AuthorizationContext.GetProjectRoles(projectId);
                DataCache.Parameters["projectRoles"] = roles;
            }
        }
        
        return entity;
    }

    #region Attributes User Control

    protected DataViewDefinition Attributes_GetData()
    {
        return Entity;
    }

    protected void Attributes_DataSetChanged(object sender, EventArgs e)
    {
        DataViewDefinition entity = Entity;
        // Dropping the stored id here makes GetEntity look up the roles of the new data set's
        // project on its next call.
        DataCache.Parameters.Remove("dataSetId");
        entity.Clear();
        DataCache.Remove(DataSetDataLoaders.MetaDataForWorkspace);
    }

    #endregion

    #region Design User Control

    protected DataViewDefinition Design_GetData()
    {
        return Entity;
    }

    protected void Design_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        ListView listView = (ListView)sender;
        switch (e.CommandName)
        {
            case ("EditColumn"):
                {

                    // Data key 0 holds the group-by identifier here and the item id in the EditRow
                    // case.
                    int groupByIdentifier = ControlUtils.GetDataKey<int>(listView, e.Item, 0);
                    GroupByOutputVariable variable = Entity.GetGroupByVariable(groupByIdentifier);
                    // The cache entry must be replaced before ReDataBind, because
                    // GroupByAttributes_GetData reads CurrentColumn from the cache.
                    DataCache.ReplaceCachedObject(GroupByCacheKeyName, variable);

                    ColumnDialogPanel.Update();
                    GroupByAttributes.ReDataBind();
                    // The panel update and this startup script open the client-side dialog after a
                    // partial postback; each case uses its own script key.
                    ScriptManager.RegisterStartupScript(this, typeof(Page), "EditColumn.OpenDialog", "_columnDialog.openDialog();", true);

                    break;
                }
            case ("EditRow"):
                {

                    int dataViewItemId = ControlUtils.GetDataKey<int>(listView, e.Item, 0);

                    DataViewItemDefinition item = Entity.GetItem(dataViewItemId);
                    DataCache.ReplaceCachedObject(RowCacheKeyName, item);

                    RowDialogPanel.Update();
                    DataViewItemUpdate.ReDataBind();
                    ScriptManager.RegisterStartupScript(this, typeof(Page), "EditRow.OpenDialog", "_rowDialog.openDialog();", true);

                    break;
                }
        }
    }

    #endregion

    #region Preview User Control

    protected DataViewDefinition Preview_GetData()
    {
        return Entity;
    }

    #endregion

    #region GroupByAttributes User Control

    protected GroupByOutputVariable GroupByAttributes_GetData()
    {
        return CurrentColumn;
    }

    /// <summary>
    /// The design list is rebound so it shows the edited column; nothing is persisted until OnSave.
    /// </summary>
    protected void UpdateColumn_Click(object sender, EventArgs e)
    {
        GroupByAttributes.Save();
        Design.ReDataBind();
    }

    protected void UpdateGroupBy_Click(object sender, EventArgs e)
    {
        
    }

    #endregion

    #region Item

    protected DataViewItemDefinition DataViewItemUpdate_GetData()
    {
        return CurrentRow;
    }

    protected void UpdateRow_Click(object sender, EventArgs e)
    {
        DataViewItemUpdate.Save();
        Design.ReDataBind();
    }

    #endregion

    /// <summary>
    /// Rebinding both dialog controls from their cached objects drops unsaved input, and both
    /// panels are refreshed because either dialog may be open.
    /// </summary>
    protected void DialogCancelButton_Click(object sender, EventArgs e)
    {
        GroupByAttributes.ReDataBind();
        DataViewItemUpdate.ReDataBind();

        ColumnDialogPanel.Update();
        RowDialogPanel.Update();
    }
}
