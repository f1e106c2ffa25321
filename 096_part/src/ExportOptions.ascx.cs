using System;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class DataSets_Controls_ExportOptions : UpdateEntityUserControl<DataSetExportOptions>
{
    #region Data Binding
    public override void Save()
    {
        DataSetExportOptions exportOptions = Entity;

        // the user select option is opposite of show option    
        exportOptions.ShowTextForCategoricalVariables = !ShowCategoricalVariableValueCheckBox.Checked;
        exportOptions.UseExportName = UseCodeCheckBox.Checked;

        // Changing interval collapsing changes the shape of the export, so the cached metadata is
        // dropped and rebuilt when next read; otherwise only its options are refreshed in place.
        if (exportOptions.AreIntervalsCollapsed != CollapseIntervalsCheckBox.Checked)
        {
            //This basically makes it so anywhere that consumes these metadata will just obtain it and
            //    regenerate it if needed.
            exportOptions.AreIntervalsCollapsed = CollapseIntervalsCheckBox.Checked;
            DataCache.Remove(DataSetDataLoaders.MetaData);
        }
        else if (DataCache.Contains(DataSetDataLoaders.MetaData))
        {
            //It wasn't removed from the cache, so just update this if it were to be there
            DataSetExportMetaData metaData = DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaData);
            metaData.ResetExportOptions(exportOptions);
        }
    }
    #endregion
}
