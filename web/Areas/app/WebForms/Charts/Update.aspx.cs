using System;
using CymeVik.Business.Workspaces;
using System.Linq;
using CymeVik.Common.Core;
using System.Collections;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>
/// Edits a chart held in the data cache. Item changes only alter that cached copy until OnSave
/// sends it to WorkspaceManager.
/// </summary>
public class Charts_Update : UpdateEntityBasePage<ChartDefinition>
{
    const string ChartItemDefinitionCacheKey = "ChartItemDefinitionCacheKey";
    const string ChartDefinitionCopyCacheKey = "ChartDefinitionCopyCacheKey";

    static readonly CymeVik.Common.Core.FunctionInvoker.Function<int, ChartDefinition> DataLoader = WorkspaceDataLoaders.Chart;

    protected System.Web.UI.WebControls.Button UpdateChartItemDefinitionButton;
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton DesignButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ItemListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton PreviewButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected Charts_Controls_Attributes Attributes;
    protected Charts_Controls_Design Design;
    protected ChartItems_Controls_List ItemList;
    protected Charts_Controls_Preview Preview;
    protected System.Web.UI.UpdatePanel ChartItemUpdateUpdatePanel;
    protected ChartItems_Controls_Update ChartItemUpdate;

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();

        parameters["chartDefinitionId"] = EntityId;
        // Unlike the indexer above, Add throws if the global parameters already hold
        // includeWhereUsed.
        parameters.Add("includeWhereUsed", false);

        return parameters;
    }

    protected override ChartDefinition GetEntity()
    {   
        // A new chart with no id is created once per cache for the page's WorkspaceId. Later
        // requests reuse the cached object, so edits survive postbacks.
        if (!EntityId.HasValue && !DataCache.Contains(DataLoader))
        {
            var chartDefinition = new ChartDefinition(PageParameters.Get<int>("WorkspaceId"));
            DataCache.AddCachedObject(DataLoader, chartDefinition);
        }

        
        var entity = DataCache.GetCachedObject<int, ChartDefinition>(DataLoader, true);
        
        // Every Entity access refreshes this parameter, so it always follows the chart's current
        // DataViewDefinitionId.
        DataCache.Parameters["dataViewDefinitionId"] = entity.DataViewDefinitionId;
        return entity;
    }

    #region Controls
    #region Attributes

    protected ChartDefinition Attributes_GetData()
    {
        return Entity;
    }

    #endregion

    #region Preview

    protected ChartDefinition Preview_GetData()
    {
        return Entity;
    }

    #endregion

    #region Design

    protected ChartDefinition Design_GetData()
    {
        return Entity;
    }

    #endregion

    #region ItemList

    protected System.Collections.Generic.List<ChartItemDefinition> ItemList_GetData()
    {
        // ToList gives the list view its own list. The item objects are still the ones in the
        // chart.
        return Entity.ChartItemDefinitionList.ToList();
    }

    protected void ItemList_NewItem(object sender, EventArgs e)
    {
        // The new item is not in the chart until ShowChartItemUpdateDailog adds it.
        var chartItem = new ChartItemDefinition();
        ShowChartItemUpdateDailog(chartItem, false);
    }

    protected ChartItemDefinition ChartItemUpdate_GetData()
    {
        return DataCache.GetCachedObject<ChartItemDefinition>(ChartItemDefinitionCacheKey);
    }

    protected void UpdateChartItemDefinitionButton_Click(object sender, EventArgs e)
    {
        // This writes into the cached item, which is already in the chart's list. Nothing is
        // stored until OnSave.
        ChartItemUpdate.Save();
    }

    protected void ItemList_Delete(int entityId, object sender, EventArgs e)
    {
        var chart = Entity;
        var chartItem = chart.GetItem(entityId);
        // Only the cached chart changes here; the removal is stored only on OnSave.
        chart.ChartItemDefinitionList.Remove(chartItem);
        ItemList.ReDataBind();
    }

    protected void ItemList_Edit(int entityId, object sender, EventArgs e)
    {
        var chartItem = Entity.GetItem(entityId);
        ShowChartItemUpdateDailog(chartItem, true);
    }

    private void ShowChartItemUpdateDailog(ChartItemDefinition chartItem, bool isUpdate)
    {
        //Although technically, we don't modify the chart until you select Save Changes,
        //we still need to add the chart item to the chart collection in order to perform
        //validation on it.  In Scenario B, 
        //   You modify a chart item and hit save changes to get it added to our copy of the chart.
        //   You then immediately go back and edit it again.
        //   We now think the chart already has the chart item, and treat it as a new one.
        //In order to to remedy this, we save a backup of the chart to a cache.  When the edit
        //dialog is closed, the updated object is used or the original object is put back in its place

        //Have to do this so we can replace it if needed
        var chart = Entity;
        // The clone must be taken before the Add below, or the backup would already hold the
        // dialog's item.
        var chartClone = chart.Clone();

        DataCache.ReplaceCachedObject(ChartDefinitionCopyCacheKey, chartClone);

        if (!isUpdate)
            chart.ChartItemDefinitionList.Add(chartItem);

        // ChartItemUpdate_GetData reads the dialog's item from this key. Replacing it keeps an
        // earlier dialog's item from being reused.
        DataCache.ReplaceCachedObject(ChartItemDefinitionCacheKey, chartItem);

        // This is set before ReDataBind so that DataViewItemData sees update mode when the drop is
        // bound.
        ChartItemUpdate.IsUpdate = isUpdate;
        ChartItemUpdate.ReDataBind();
        ChartItemUpdateUpdatePanel.Update();

        ShowDialog("_dialog");
    }

    #endregion
    #endregion
    #region UpdateEntityBasePage Methods

    public override bool OnSave()
    {
        WorkspaceManager.UpdateChartDefinition(Entity);
        // Rebinds so every panel shows the saved chart.
        ReDataBind();
        return true;
    }

    #endregion

}
