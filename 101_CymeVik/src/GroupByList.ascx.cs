/*
 * Lists a data view item's ordinary group-bys and lets the user append a blank one. Save writes
 * nothing, and the item command handler does nothing.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Users;


public partial class DataViewItem_Controls_GroupByList : UpdateEntityUserControl<DataViewItemDefinition>
{
	public override void DataBind()
	{
		base.DataBind();

		// Only Ordinary group-bys are listed; categorical-count entries stay hidden.
		ListView.DataSource = Entity.GroupBys.GetCollection( GroupByType.Ordinary );
	}

	protected void GroupByListView_ItemCommand( object sender, ListViewCommandEventArgs e )
	{
	}

	public override void Save()
	{
	}

	protected void NewGroupBy_Click( object sender, EventArgs e )
	{
		Save();

		Entity.GroupBys.Add( new GroupByOutputVariable( GroupByType.Ordinary ) );

		// The data source is set again after the add, so the new entry shows when ReDataBind runs.
		ListView.DataSource = Entity.GroupBys.GetCollection( GroupByType.Ordinary );

		ReDataBind();
	}
}
