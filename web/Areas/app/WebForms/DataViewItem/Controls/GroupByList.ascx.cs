/*
 * Lists a data view item's group-by output variables and lets the user add one. DataBind points
 * the list view at the entity's groupings of type NotSet. The new-group-by click handler calls
 * Save, appends a NotSet grouping, resets the data source and rebinds.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;

public class DataViewItem_Controls_GroupByList : UpdateEntityUserControl<DataViewItemDefinition>
{
    protected NewButton NewGroupByButton;
    protected GroupByOutputVariableListView ListView;
    protected DeleteButton DeleteColumnButton;

    public override void DataBind()
    {
        base.DataBind();
        // Only NotSet groupings are listed, and new groupings are created as NotSet, so each added
        // one appears in this list.
        ListView.DataSource = Entity.GroupBys.GetCollection(GroupByType.NotSet);
    }

    protected void GroupByListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
    }

    public override void Save()
    {
    }

    protected void NewGroupBy_Click(object sender, EventArgs e)
    {
        Save();
        Entity.GroupBys.Add(new GroupByOutputVariable(GroupByType.NotSet));
        // The data source is set again after the add so the rebind below shows the new
        // grouping.
        ListView.DataSource = Entity.GroupBys.GetCollection(GroupByType.NotSet);
        this.ReDataBind();
    }
}
