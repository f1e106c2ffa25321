/*
 * Edits one chart definition and its item list, holding the chart in the page's data cache so that
 * item deletes and dialog additions change the same object until OnSave hands it to
 * WorkspaceManager. When no entity id is given, GetEntity creates an empty chart for the
 * WorkspaceId page parameter. Opening the item dialog stores a clone of the chart and the item
 * being edited under fixed cache keys, which the dialog control reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core;
using CymeVik.Common.Utility.Logging;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

/// <summary>
/// Displays a Chart's details.
/// </summary>
public partial class Charts_Update : UpdateEntityBasePage<ChartDefinition>
{
    # region Private members

    /// <summary>
    /// Each dialog opening overwrites the objects under these keys, so only the most recently
    /// opened item and its chart copy are kept.
    /// </summary>
    private const string ChartItemDefinitionCacheKey = "ChartItemDefinitionCacheKey";
    private const string ChartDefinitionCopyCacheKey = "ChartDefinitionCopyCacheKey";

    private static readonly FunctionInvoker.Function<int, ChartDefinition> DataLoader = WorkspaceDataLoaders.Chart;

    # endregion

    public override bool OnSave()
    {
        ChartDefinition chart = this.Entity;

        // Saves the chart as it is held in memory, including items already added or removed in the
        // list.
        WorkspaceManager.UpdateChartDefinition(chart);

        this.ReDataBind();

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parms = ContextManager.Current.GetGlobalParameters();

        parms["chartDefinitionId"] = this.EntityId;
        
        // Unlike the indexer above, Add throws if the global parameters already hold this key.
        parms.Add("includeWhereUsed", false);
        
        return parms;
    }

    protected override ChartDefinition GetEntity()
    {
        // A new chart is created only when there is no id and none is cached yet, so later calls
        // reuse that instance instead of dropping its edits.
        if (this.EntityId == null && !DataCache.Contains(DataLoader))
        {
            int workspaceId = this.PageParameters.Get<int>("WorkspaceId");

            ChartDefinition chart = new ChartDefinition(workspaceId);

            DataCache.AddCachedObject(DataLoader, chart);
        }

        ChartDefinition cachedChart = DataCache.GetCachedObject(DataLoader, true);

        // Set on every call, so the parameter follows the data view of whichever chart is cached.
        this.DataCache.Parameters["dataViewDefinitionId"] = cachedChart.DataViewDefinitionId;

        return cachedChart;
    }

    protected ChartDefinition Attributes_GetData()
    {
        return this.Entity;
    }

    protected ChartDefinition Preview_GetData()
    {
        return this.Entity;
    }

    protected ChartDefinition Design_GetData()
    {
        return this.Entity;
    }

    protected List<ChartItemDefinition> ItemList_GetData()
    {
        // ToList gives the grid its own list, so item changes must go through
        // ChartItemDefinitionList, as the delete handler does.
        return this.Entity.ChartItemDefinitionList.ToList();
    }

    protected void ItemList_NewItem(object sender, EventArgs e)
    {
        ChartItemDefinition ci = new ChartItemDefinition();

        ShowChartItemUpdateDailog(ci, false);
    }      

    protected ChartItemDefinition ChartItemUpdate_GetData()
    {
        return DataCache.GetCachedObject<ChartItemDefinition>(ChartItemDefinitionCacheKey);
    }

    protected void UpdateChartItemDefinitionButton_Click(object sender, EventArgs e)
    {
        this.ChartItemUpdate.Save();
    }

    protected void ItemList_Delete(int entityId, object sender, EventArgs e)
    {
        ChartDefinition chart = this.Entity;

        ChartItemDefinition itemToBeDeleted = chart.GetItem(entityId);

        chart.ChartItemDefinitionList.Remove(itemToBeDeleted);

        this.ItemList.ReDataBind();
    }

    protected void ItemList_Edit(int entityId, object sender, EventArgs e)
    {
        ShowChartItemUpdateDailog(this.Entity.GetItem(entityId), true);
    }

    private void ShowChartItemUpdateDailog(ChartItemDefinition chartItem, bool isUpdate)
    {
        ChartDefinition entity = Entity;

        // The clone is taken before a new item is added, so it holds the chart as it was before
        // the dialog opened.
        ChartDefinition copy = entity.Clone();

        DataCache.ReplaceCachedObject(ChartDefinitionCopyCacheKey, copy);

        // A new item joins the chart's list before the dialog is shown, so it is part of the entity
        // while it is being edited.
        if (!isUpdate)
        {
            entity.ChartItemDefinitionList.Add(chartItem);
        }

        DataCache.ReplaceCachedObject(ChartItemDefinitionCacheKey, chartItem);

        ChartItemUpdate.IsUpdate = isUpdate;

        ChartItemUpdate.ReDataBind();

        ChartItemUpdateUpdatePanel.Update();

        ShowDialog("_dialog");
    }
}
