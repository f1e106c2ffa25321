/*
 * Edits a chart definition. The entity is loaded or created through the WorkspaceDataLoaders.Chart
 * entry in DataCache; a new chart takes the "WorkspaceId" page parameter. The attributes, design,
 * preview and item list controls all read that same cached Entity. Items are edited in a dialog:
 * opening it caches a clone of the chart and the item being edited, and a new item is added to the
 * chart right away. OnSave passes the entity to WorkspaceManager and rebinds the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;


public partial class Charts_Update : UpdateEntityBasePage<ChartDefinition>
{
	#region Private Member Variables
	/// <summary>
	/// Keys for the item shown in the dialog and for the chart copy taken when the dialog opens.
	/// </summary>
	private const string ChartItemDefinitionCacheKey = "ChartItemDefinitionCacheKey";
	private const string ChartDefinitionCopyCacheKey = "ChartDefinitionCopyCacheKey";
	/// <summary>
	/// Serves both as the DataCache key and as the loader for the chart.
	/// </summary>
	private static readonly FunctionInvoker.Function<int, ChartDefinition> DataLoader = WorkspaceDataLoaders.Chart;
	#endregion

	#region Data Cache Management
	protected override IDictionary GetDataCacheParameters()
	{
		IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();
		// Null for a new chart.
		globalParameters[ "chartDefinitionId"] = EntityId;
		globalParameters.Add( "includeWhereUsed", false );

		return globalParameters;
	}
	#endregion

	#region Page controls
	protected System.Web.UI.WebControls.Button UpdateChartItemDefinitionButton;
	protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton DesignButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton ItemListButton;
	protected CymeVik.Web.UI.Controls.Buttons.ActivationButton PreviewButton;
	protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
	protected Charts_Controls_Attributes Attributes;
	protected Charts_Controls_Design Design;
	protected ChartItems_Controls_List ItemList;
	protected Charts_Controls_Preview Preview;
	protected System.Web.UI.UpdatePanel ChartItemUpdateUpdatePanel;
	protected ChartItems_Controls_Update ChartItemUpdate;
	#endregion

	#region Page lifecycle
	#endregion

	#region Activatable control events
	/// <summary>
	/// Gets the ChartDefinition entity which will be submitted to the database
	/// </summary>
	/// <returns></returns>
	protected override ChartDefinition GetEntity()
	{
		// Created only when there is no id and nothing is cached yet, so a new chart persists
		// across postbacks.
		if ( !EntityId.HasValue && !DataCache.Contains( DataLoader ) )
		{
			int workspaceId = PageParameters.Get<int>( "WorkspaceId" );
			var newDefinintion = new ChartDefinition( workspaceId );
			DataCache.AddCachedObject( DataLoader, newDefinintion );
		}
		var returnVar = DataCache.GetCachedObject( DataLoader, true );

		// Set on every read, so this parameter always follows the chart's current data view.
		DataCache.Parameters[ "dataViewDefinitionId" ] = returnVar.DataViewDefinitionId;
		
		return returnVar;
	}

	/// <summary>
	/// Gets the ChartDefinition entity to display
	/// </summary>
	/// <returns></returns>
	protected ChartDefinition Attributes_GetData()
	{
		return Entity;
	}
	#endregion

	#region Top-Level control events

	public override bool OnSave()
	{
		var definition = Entity;

		WorkspaceManager.UpdateChartDefinition( definition );

		// Rebinds after saving so every child control shows the saved definition.
		ReDataBind();

		return true;
	}

	#endregion

	#region Preview Control Events
	/// <summary>
	/// Gets the ChartDefinition to display
	/// </summary>
	/// <returns></returns>
	protected ChartDefinition Preview_GetData()
	{
		return Entity;
	}
	#endregion

	#region Design Control Events
	/// <summary>
	/// Gets the ChartDefinition to display
	/// </summary>
	/// <returns></returns>
	protected ChartDefinition Design_GetData()
	{
		return Entity;
	}
	#endregion

	#region ItemList Events

	protected List<ChartItemDefinition> ItemList_GetData()
	{
		// ToList returns a separate list, so changing it does not alter the chart's own item list.
		return Entity.ChartItemDefinitionList.ToList();
	}

	protected void ItemList_NewItem( object sender, EventArgs e )
	{
		// Not yet part of the chart; the chart is opened for editing in ShowChartItemUpdateDailog,
		// which adds the item.
		var chartItem = new ChartItemDefinition();

		ShowChartItemUpdateDailog( chartItem, false );
	}

	#endregion

	#region ChartItemUpdate Events

	protected ChartItemDefinition ChartItemUpdate_GetData()
	{
		return DataCache.GetCachedObject<ChartItemDefinition>( ChartItemDefinitionCacheKey );
	}

	#endregion

	
	protected void UpdateChartItemDefinitionButton_Click( object sender, EventArgs e )
	{
		ChartItemUpdate.Save();
	}

	protected void ItemList_Delete( int entityId, object sender, EventArgs e )
	{
		ChartDefinition chart = Entity;

		// Removes the item object from the chart's list, then rebinds only the item list.
		ChartItemDefinition item = chart.GetItem( entityId );
		chart.ChartItemDefinitionList.Remove( item );

		ItemList.ReDataBind();
	}

	protected void ItemList_Edit( int entityId, object sender, EventArgs e )
	{
		// isUpdate is true, so the existing item is not added a second time.
		ShowChartItemUpdateDailog( Entity.GetItem( entityId ), true );
	}

	private void ShowChartItemUpdateDailog( ChartItemDefinition chartItem, bool isUpdate )
	{
		ChartDefinition chart = Entity;

		// The clone is taken before a new item is added, so it holds the chart as it was before
		// the dialog opened. Replacing the cached copy discards any earlier one.
		var copy = chart.Clone();
		DataCache.ReplaceCachedObject( ChartDefinitionCopyCacheKey, copy );

		if ( !isUpdate )
			chart.ChartItemDefinitionList.Add( chartItem );
		DataCache.ReplaceCachedObject( ChartItemDefinitionCacheKey, chartItem );
		ChartItemUpdate.IsUpdate = isUpdate;
		// The dialog control reads the item through ChartItemUpdate_GetData, from the cache key
		// set just above.
		ChartItemUpdate.ReDataBind();
		ChartItemUpdateUpdatePanel.Update();

		ShowDialog( "_dialog" );
	}
}
