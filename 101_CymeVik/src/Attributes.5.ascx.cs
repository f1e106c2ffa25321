/*
 * Edits a data view item's display name, description and aggregation method, and keeps its
 * group-by list in step with that method. Save keeps the old method before writing the new one
 * from the drop-down. AdjustForAggregationMethodTypeOfCount then compares the two methods. For a
 * categorical or checkbox variable, switching to Count adds a categorical-counts group-by for the
 * item's output variable, and switching away from Count removes one. MetaData and VariableName
 * read column definitions from the data cache.
 */
using System.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Aggregations.AggregationMethods;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;


public partial class DataViewItem_Controls_Attributes : UpdateEntityUserControl<DataViewItemDefinition>
{
	protected DataSetExportMetaData MetaData
	{
		get
		{
			return DataCache.GetCachedObject<int, int, DataSetExportOptions, SystemRole, DataSetExportMetaData>( DataSetDataLoaders.MetaDataForWorkspace );
		}
	}

	protected string VariableName
	{
		get
		{
			// Looks up the column definition by the item's output variable to get its display
			// name.
			ExportColumnDefinition definition = MetaData.GetColumnDefinitionByOutputVariableId( Entity.DataSetOutputVariableId );
			return definition.DisplayName;
		}
	}


	public override void Save()
	{
		var item = Entity;

		// Read before it is overwritten, so the adjustment can tell whether Count was entered or
		// left.
		AggregationMethodType previousAggregationMethodType = item.AggregationMethodType;

		item.DisplayName = Name.Text;
		item.Description = Description.Text;

		AggregationMethodType newAggregationMethodType = AggregationMethodType.GetById( TypeConvert.ChangeType<int>( AggregationMethodDrop.SelectedValue ) );

		item.AggregationMethodType = newAggregationMethodType;

		AdjustForAggregationMethodTypeOfCount( newAggregationMethodType, previousAggregationMethodType, item );
	}

	private void AdjustForAggregationMethodTypeOfCount( AggregationMethodType newAggregationMethodType, AggregationMethodType currentAggregationMethodType, DataViewItemDefinition itemDefinition )
	{
		if( newAggregationMethodType == currentAggregationMethodType )
		{
			return;
		}

		// Only changes into or out of Count need work; a change between two non-Count methods
		// returns here.
		if( newAggregationMethodType != AggregationMethodType.Count && currentAggregationMethodType != AggregationMethodType.Count )
		{
			return;
		}

		int outputVariableId = itemDefinition.DataSetOutputVariableId;

		ExportColumnDefinition definition = MetaData.GetColumnDefinitionByOutputVariableId( outputVariableId );

		// Other variable types are left unchanged by a Count switch.
		if( !( definition.VariableType.IsCategorical() || definition.VariableType == VariableType.CHECKBOX ) )
		{
			return;
		}

		if( newAggregationMethodType == AggregationMethodType.Count )
		{
			var item = new GroupByOutputVariable( GroupByType.CategoricalCounts );
			item.DataSetOutputVariableId = outputVariableId;
			item.DisplayName = Name.Text;
			// Appended at the end: with 2 existing entries the new one gets display order 2.
			item.DisplayOrder = itemDefinition.GroupByOutputVariableList.Count;
			itemDefinition.GroupByOutputVariableList.Add( item );
		}
		else
		{
			// Leaving Count removes the first group-by that points at this output variable.
			GroupByOutputVariable item = itemDefinition.GroupByOutputVariableList.Where( g => g.DataSetOutputVariableId == outputVariableId ).FirstOrDefault();
			itemDefinition.GroupByOutputVariableList.Remove( item );
		}
	}
}
