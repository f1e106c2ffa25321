/*
 * Hosts the component selector and the design table for one data view definition, each given the
 * same Entity through its GetData handler. A change from the selector rebinds the table, and
 * delete and move commands change Entity, rebind what depends on them and are then passed on
 * through ItemCommand. Validate rejects an encounter variable without interval grouping before the
 * base checks.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core.Enums;
using System.Linq;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;

using CV = CymeVik.Web.UI.Controls.Validators;

public partial class DataViews_Controls_Design : UpdateEntityUserControl<DataViewDefinition>
{
    protected DataSetExportMetaData MetaData
    {
        get
        {
            return DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRole, DataSetExportMetaData>(DataSetDataLoaders.MetaDataForWorkspace);
        }
    }


    public event System.EventHandler<ListViewCommandEventArgs> ItemCommand;

    protected DataViewDefinition ComponentSelector_GetData()
    {
        return Entity;
    }
    protected void ComponentSelector_Changed(object sender, System.EventArgs e)
    {
        DesignTable.ReDataBind();
    }

    protected void DesignTable_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // The first data key is the id of a group-by variable or an item, depending on the
        // command.
        int id = ControlUtils.GetDataKey<int>((ListView)sender, e.Item, 0);
        DataViewItemDefinition itemDefinition = null;
        GroupByOutputVariable groupByVariable = null;
        // Commands whose names contain Column refer to group-by variables and all others to items,
        // so only one lookup is done.
        if (e.CommandName.Contains("Column"))
        {
            groupByVariable = Entity.GetGroupByVariable(id);
        }
        else
        {
            itemDefinition = Entity.GetItem(id);
        }
        switch (e.CommandName)
        {
            case "DeleteColumn":
                Entity.GroupByOutputVariableList.Remove(Entity.GetGroupByVariable(id));
                // Deleting frees a variable, so the selector's column choices are rebound along
                // with the table.
                ComponentSelector.ReDataBindColumns();
                DesignTable.ReDataBind();
                break;
            case "DeleteRow":
                Entity.DataViewItemDefinitionList.Remove(itemDefinition);
                ComponentSelector.ReDataBindColumns();
                DesignTable.ReDataBind();
                break;
            case "MoveColumnLeft":
                // Shifting by 1.1 moves past the neighbour: order 3 becomes 1.9, between 1 and 2,
                // and Reorder is then called on the group-bys.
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
        // Every command, whether handled above or not, is forwarded to ItemCommand subscribers.
        if (ItemCommand != null)
        {
            ItemCommand(sender, e);
        }
    }

    protected DataViewDefinition DesignTable_GetData()
    {
        return Entity;
    }

    public override void Save()
    {
        DesignTable.Save();
    }

    public override bool Validate()
    {
        string name;
        // The message names the offending variable, and base validation runs only when this check
        // passes.
        if (Entity.HasEncounterVariableWithoutIntervalInGroupBy(MetaData, out name))
        {
            Page.Validators.Add(new CV.FailedValidation("EncounterVariableWithoutIntervalGrouping", name));
            return false;
        }
        return base.Validate();
    }
}
