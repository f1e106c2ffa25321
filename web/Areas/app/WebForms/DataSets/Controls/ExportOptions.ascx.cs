using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Collections;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.UserControls;

/// <summary>
/// Provides the functionality for maintaining a set of data set export options.
/// </summary>
public partial class DataSets_Controls_ExportOptions : UpdateEntityUserControl<DataSetExportOptions>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox UseCodeCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ShowCategoricalVariableValueCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox CollapseIntervalsCheckBox;

    /// <summary>
    /// Saves export options into the export options entity.
    /// </summary>
    public override void Save()
    {
        // Only a change to the collapse intervals option invalidates the cached export metadata.
        DataSetExportOptions options = this.Entity;
        options.ShowCategoricalVariableValue = this.ShowCategoricalVariableValueCheckBox.Checked;
        options.UseCodeForColumnName = this.UseCodeCheckBox.Checked;

        // The metadata depends on this flag, so it is removed and rebuilt on the next read; the
        // column name and categorical value options do not require that.
        if (options.CollapseIntervals != this.CollapseIntervalsCheckBox.Checked)
        {
            // the meta data cache needs to be rebuilt if the collapse intervals option changes.
            options.CollapseIntervals = this.CollapseIntervalsCheckBox.Checked;
            this.DataCache.Remove(DataSetDataLoaders.MetaData);
        }
        else if (this.DataCache.Contains(DataSetDataLoaders.MetaData))
        {
            // nothing else matters as far as the export metadata.
            this.DataCache.GetCachedObject(DataSetDataLoaders.MetaData);
        }
    }
}
