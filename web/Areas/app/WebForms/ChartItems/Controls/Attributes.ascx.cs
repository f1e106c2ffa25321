/*
 * Edits one chart item. Save copies the chosen data view item, series type and color from the form
 * controls onto the bound entity. The properties read the cached chart and data view to supply the
 * choices and the label the form shows. DataViewItemData offers only data view items that the
 * chart's items do not already use. It returns nothing when IsUpdate is set, so an edited item's
 * data view item comes from DataViewItemDisplayName instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.UserControls;

public class ChartItems_Controls_Attributes : UpdateEntityUserControl<ChartItemDefinition>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected DropDownList DataViewItemDefinitionDrop;
    protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop SeriesType;
    protected Telerik.Web.UI.RadColorPicker ColorPicker;

    public bool IsUpdate { get; set; }

    public DataViewDefinition DataViewDefinition
    {
        get { 
            // The parameter is written before every read, so the data view loader call that
            // follows sees false for it.
            SessionManager.DataCache.Parameters["includeHasDataFlag"] = false;
            return DataCache.GetCachedObject<int, bool, DataViewDefinition>(WorkspaceDataLoaders.DataView, true);
        }
    }

    public ChartDefinition ChartDefinition
    {
        get { return DataCache.GetCachedObject<int, ChartDefinition>(WorkspaceDataLoaders.Chart, true); }
    }

    public IEnumerable<DataViewItemDefinition> DataViewItemData
    {
        get
        {
            // Editing offers no choices. Save reads the drop only when it is visible.
            if (IsUpdate)
            {
                return new List<DataViewItemDefinition>();
            }

            // Both queries are lazy, so the chart's item list is read again each time the result
            // is enumerated. Example: data view items 1, 2 and 3 with the chart using 2 yield 1
            // and 3.
            IEnumerable<int> usedDataViewItemIds = ChartDefinition.ChartItemDefinitionList.Select(ci => ci.DataViewItemDefinitionId);
            return DataViewDefinition.DataViewItemDefinitionList.Where(dvi => !usedDataViewItemIds.Contains(dvi.DataViewItemDefinitionId));
        }
    }

    protected string DataViewItemDisplayName
    {
        get { 
            var entity = Entity;

            // Returns an empty string when there is no entity or the data view has no item with
            // the entity's id.
            if (entity != null)
            {
                var dataViewItemId = entity.DataViewItemDefinitionId;
                var dataViewItem = DataViewDefinition.GetItem(dataViewItemId);
                if (dataViewItem != null)
                {
                    return dataViewItem.DisplayName;
                }
            }

            return "";
        } 
    }

    #region UpdateEntityUserControl Methods

    public override void Save()
    {
        ChartItemDefinition entity = Entity;

        // When the drop is hidden, the entity keeps its current data view item id.
        if (DataViewItemDefinitionDrop.Visible)
        {
            entity.DataViewItemDefinitionId = TypeConvert.ChangeType<int>(DataViewItemDefinitionDrop.SelectedValue);
        }

        entity.ChartSeriesType = TypeConvert.ChangeType<ChartSeriesType>(SeriesType.SelectedValue);

        entity.Color = ColorPicker.SelectedColor;
    }

    #endregion
}
