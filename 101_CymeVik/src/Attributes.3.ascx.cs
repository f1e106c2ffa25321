/*
 * Edits one chart item: it reads the chart and its data view from the session data cache, offers
 * only the data view items the chart does not yet use when adding, and on Save copies the chosen
 * item, series type and colour onto the entity. The data view lookup writes the includeHasDataFlag
 * cache parameter as false right before each fetch.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class ChartItems_Controls_Attributes : UpdateEntityUserControl<ChartItemDefinition>
{
    #region Properties

    public bool IsUpdate { get; set; }

    public DataViewDefinition DataViewDefinition
    {
        get
        {
            // Written on every access, ahead of the lookup, so the parameter is in place no matter
            // which member asks for the data view first.
            base.SessionManager.DataCache.Parameters["includeHasDataFlag"] = false;
            return base.DataCache.GetCachedObject<int, bool, DataViewDefinition>(WorkspaceDataLoaders.DataView, true);
        }
    }

    public ChartDefinition ChartDefinition
    {
        get
        {
            return base.DataCache.GetCachedObject<int, ChartDefinition>(WorkspaceDataLoaders.Chart, true);
        }
    }

    public IEnumerable<DataViewItemDefinition> DataViewItemData
    {
        get
        {
            // In update mode the item keeps its existing data view item, so no choices are
            // offered; an empty list is returned rather than null.
            if (this.IsUpdate)
            {
                return new List<DataViewItemDefinition>();
            }
            // Deferred LINQ query that runs again each time it is enumerated; for example, data
            // view items 1, 2 and 3 with chart items using 2 yield 1 and 3.
            var usedDataViewItemIds = this.ChartDefinition.ChartItemDefinitionList.Select(ci => ci.DataViewItemDefinitionId);
            var dataViewItems = this.DataViewDefinition.DataViewItemDefinitionList;
            var unusedDataViewItems = dataViewItems.Where(dvi => !usedDataViewItemIds.Contains(dvi.DataViewItemDefinitionId));

            return unusedDataViewItems;
        }
    }

    protected string DataViewItemDisplayName
    {
        get
        {
            var entity = this.Entity;
            // Falls back to an empty string when there is no entity or the data view has no item
            // with the entity's id.
            if (entity != null)
            {
                var dataViewItemDefinitionId = entity.DataViewItemDefinitionId;
                var dataViewItemDefinition = this.DataViewDefinition.GetItem(dataViewItemDefinitionId);
                if (dataViewItemDefinition != null)
                {
                    return dataViewItemDefinition.DisplayName;
                }
            }
            return "";
        }
    }

    #endregion

    #region Methods

    public override void Save()
    {
        var item = this.Entity;

        // The drop-down supplies a value only when visible; otherwise the entity keeps its current
        // DataViewItemDefinitionId.
        if (this.DataViewItemDefinitionDrop.Visible)
        {
            item.DataViewItemDefinitionId = TypeConvert.ChangeType<int>(this.DataViewItemDefinitionDrop.SelectedValue);
        }
        item.ChartSeriesType = TypeConvert.ChangeType<ChartSeriesType>(this.SeriesType.SelectedValue);
        item.Color = this.ColorPicker.SelectedColor;
    }

    #endregion
}
