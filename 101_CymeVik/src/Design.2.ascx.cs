/*
 * Hosts the component selector and the design table for one data view definition and keeps them in
 * step. Both controls read Entity through their GetData callbacks, and a change in the selector
 * redraws the table. Commands raised from the table edit Entity, rebind the affected controls, and
 * are then passed on through ItemCommand. Validate blocks saving when the definition has an
 * encounter variable without an interval grouping.
 */
using System;
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSets.Export.MiscellaneousExports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

using System.Web.UI.WebControls;

public partial class DataViews_Controls_Design : UpdateEntityUserControl<DataViewDefinition>
{
    public event EventHandler<ListViewCommandEventArgs> ItemCommand;

    protected DataSetExportMetaData MetaData
    {
        get { return DataCache.GetCachedObject(DataSetDataLoaders.MetaDataForWorkspace); }
    }

    protected DataViewDefinition ComponentSelector_GetData()
    {
        return Entity;
    }

    protected void ComponentSelector_Changed(object sender, EventArgs e)
    {
        DesignTable.ReDataBind();
    }

    /// <summary>
    /// The clicked row's data key is a group-by id for commands whose name contains "Column" and an
    /// item id otherwise, and the matching object is looked up before the switch. Command names not
    /// listed below change nothing here but are still forwarded.
    /// </summary>
    protected void DesignTable_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        var listView = (ListView)sender;
        var dataKey = ControlUtils.GetDataKey<int>(listView, e.Item, 0);

        DataViewItemDefinition item = null;
        GroupByOutputVariable groupByVariable = null;

        if (e.CommandName.Contains("Column"))
        {
            groupByVariable = Entity.GetGroupByVariable(dataKey);
        }
        else
        {
            item = Entity.GetItem(dataKey);
        }

        switch (e.CommandName)
        {
            case "DeleteColumn":
                // Deleting a group-by frees its variable for reuse, so the selector's column
                // choices are rebound as well as the table.
                Entity.GroupByOutputVariableList.Remove(Entity.GetGroupByVariable(dataKey));
                ComponentSelector.ReDataBindColumns();
                DesignTable.ReDataBind();
                break;

            case "DeleteRow":
                Entity.DataViewItemDefinitionList.Remove(item);
                ComponentSelector.ReDataBindColumns();
                DesignTable.ReDataBind();
                break;

            case "MoveColumnLeft":
                // Moving by 1.1 rather than 1 puts the value past its neighbour instead of tying
                // with it. For example, 3 becomes 1.9, which sits between 1 and 2, before Reorder
                // is called.
                groupByVariable.DisplayOrderNew = groupByVariable.DisplayOrder - 1.1;
                Entity.GroupBys.Reorder();
                DesignTable.ReDataBind();
                break;

            case "MoveColumnRight":
                groupByVariable.DisplayOrderNew = groupByVariable.DisplayOrder + 1.1;
                Entity.GroupBys.Reorder();
                DesignTable.ReDataBind();
                break;

        }

        if (ItemCommand != null)
        {
            ItemCommand(sender, e);
        }
    }

    protected DataViewDefinition DesignTable_GetData()
    {
        return Entity;
    }

    /// <summary>
    /// Left empty because the handlers above edit Entity directly.
    /// </summary>
    public override void Save()
    {
    }

    public override bool Validate()
    {
        string variableName;
        var result = Entity.HasEncounterVariableWithoutIntervalInGroupBy(MetaData, out variableName);
        if (result)
        {
            // Registers a failed validator naming the offending variable and returns at once, so
            // base validation is skipped.
            Page.Validators.Add(new FailedValidation("EncounterVariableWithoutIntervalGrouping", variableName));
            return false;
        }
        
        return base.Validate();
    }
}
