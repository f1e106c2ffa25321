using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataSets_Controls_ExportOptions : UpdateEntityUserControl<DataSetExportOptions>
{
	#region Page Controls
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseCodeCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ShowCategoricalVariableValueCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox CollapseIntervalsCheckBox;
	#endregion

	#region Page overriden methods
	public override void Save()
	{
		// Update the EntityCache so the display will be updated appropriately.
		var options = Entity;
		// The checkbox asks for the value, so the text flag is its inverse.
		options.ShowTextForCategoricalVariables = !ShowCategoricalVariableValueCheckBox.Checked;
		options.UseExportName = UseCodeCheckBox.Checked;
		// Collapsing or expanding intervals changes the shape of the metadata, so the cached copy
		// is dropped and reloaded. Any other option change is applied to the cached metadata in
		// place.
		if ( options.AreIntervalsCollapsed != CollapseIntervalsCheckBox.Checked )
		{
			options.AreIntervalsCollapsed = CollapseIntervalsCheckBox.Checked;
			// Get rid of the cached value if the collapse/expand was changed so that the next time http
			// request for meta data actually makes a new connection to get the data.
			DataCache.Remove( DataSetDataLoaders.MetaData );
		}
		else
		{
			// If the cached value was retrieved already then update it with the new view results.
			if ( DataCache.Contains( DataSetDataLoaders.MetaData ) )
			{
				var cachedMetaData = DataCache.GetCachedObject<int, int, DataSetExportOptions, SystemRole, DataSetExportMetaData>( DataSetDataLoaders.MetaData );
				cachedMetaData.ResetExportOptions( options );
			}
		}
	}
	#endregion
}
