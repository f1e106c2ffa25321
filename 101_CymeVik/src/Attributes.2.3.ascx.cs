/*
 * Edits a data view definition's name, code, description and data set. DataSets lists the
 * workspace's data sets sorted by name, Save copies the form fields onto the entity, and a new
 * pick in the data set drop-down is passed on through DataSetChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.IO;
using CymeVik.Common.Core.Validations;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Pages;

public partial class DataViews_Controls_Attributes : UpdateEntityUserControl<DataViewDefinition>
{
	public event EventHandler<EventArgs> DataSetChanged;

	protected IList<IEntity> DataSets
	{
		get
		{
			// The workspace id goes into the shared cache parameters first, so the cached list is
			// loaded for this entity's workspace.
			SessionManager.DataCache.Parameters[ "workspaceId" ] = Entity.WorkspaceId;
			var workspaceDataSets = DataCache.GetCachedObject<int, List<WorkspaceDataSet>>( WorkspaceDataLoaders.DataSetList );

			var sortedDataSets = workspaceDataSets.OrderBy( d => d.Name )
				.Cast<IEntity>()
				.ToList();

			return sortedDataSets;
		}
	}

	public override void Save()
	{
		DataViewDefinition item = Entity;

		item.DataViewDefinitionName = Name.Text;
		item.Code = Code.Text;
		item.Description = Description.Text;

		// int.Parse throws if the selected value is not an integer.
		item.DataSetId = int.Parse( DataSetDrop.SelectedItem.Value );
	}

	protected void DataSetDrop_SelectedIndexChanged( object sender, EventArgs e )
	{
		if( DataSetChanged != null )
		{
			// Subscribers are told only that the data set changed.
			DataSetChanged( this, EventArgs.Empty );
		}
	}
}
