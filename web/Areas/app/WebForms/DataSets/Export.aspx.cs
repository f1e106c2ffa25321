/*
 * An export page for one data set, identified by EntityId, with options, preview and download
 * panels. Its cache parameters add the data set id, the current project's three export permission
 * flags and the DatasetManagement role to the global parameters. The export options are built from
 * user preferences only when they are missing from the cache. They are then stored as a cached
 * object and also set in the cache parameters. On every postback, at pre-render, the cached
 * options are written back to the user preferences.
 */
using System;
using System.Collections;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using System.Linq;
using Telerik.Web.UI;

public class DataSets_Export : EntityBasePage<string>
{
    /// <summary>
    /// Key under which the export options object is stored in DataCache.
    /// </summary>
    public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";

    protected ActivationButton OptionsButton;
    protected ActivationButton PreviewButton;
    protected ActivationButton DownloadButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected DataSets_Controls_ExportOptions Options;
    protected DataSets_Controls_ExportPreview Preview;
    protected DataSets_Controls_ExportDownload Download;

    public DataSets_Export()
    {
        ResetPageHistory = false;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary cacheParameters = ContextManager.Current.GetGlobalParameters();
        cacheParameters.Add("dataSetId", EntityId);

        ProjectValue projectValue = ContextManager.Current.CurrentProject;
        cacheParameters.Add("isReferenceIdExportable", projectValue.IsReferenceIdExportAllowed);
        cacheParameters.Add("isNameExportable", projectValue.IsSubjectNameExportAllowed);
        cacheParameters.Add("isProjectSpecificIdExportable", projectValue.IsProjectSpecificIdExportAllowed);
        cacheParameters.Add("role", UserRole.DatasetManagement);

        return cacheParameters;
    }

    protected override string GetEntity()
    {
        // The page's entity is the data set's name, read from the cache.
        return DataCache.GetCachedObject<int, string>(DataSetDataLoaders.DataSetName);
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Only postbacks save options; a first load just reads them from preferences in Page_Load.
        if (IsPostBack)
        {
            SaveOptions();
        }
    }

    protected DataSetExportOptions Options_GetData()
    {
        if (!DataCache.Contains(DataSetOptionsCacheKey))
        {
            // Defaults when no preference is stored: text for categorical values and collapsed
            // intervals default to false, code column names to true.
            var showCategoricalVariableValue = UserPreference.GetValue(
                "DataSetExport.ShowTextForCategoricalVariables", false);
            var collapseIntervals = UserPreference.GetValue("DataSetExport.AreIntervalsCollapsed", false);
            var useCodeForColumnName = UserPreference.GetValue("DataSetExport.UseCodeForColumnName", true);
            var exportOptions = new DataSetExportOptions(collapseIntervals, showCategoricalVariableValue,
                                                         useCodeForColumnName);
            DataCache.AddCachedObject(DataSetOptionsCacheKey, exportOptions);
            // This parameter is set only in the branch that creates the options, at the same time
            // the object is first cached.
            DataCache.Parameters["dataSetExportOptions"] = exportOptions;
        }
        return DataCache.GetCachedObject<DataSetExportOptions>(DataSetOptionsCacheKey);
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // On the first request this makes the options exist in the cache, and in the cache
            // parameters, before the panels bind.
            Options_GetData();
        }
    }

    private void SaveOptions()
    {
        // If the options are missing from the cache, Options_GetData rebuilds them from the
        // preferences, and the same values are written back.
        var dataSetExportOptions = Options_GetData();
        UserPreference.SetValue("DataSetExport.ShowTextForCategoricalVariables",
                                dataSetExportOptions.ShowCategoricalVariableValue);
        UserPreference.SetValue("DataSetExport.AreIntervalsCollapsed",
                                dataSetExportOptions.CollapseIntervals);
        UserPreference.SetValue("DataSetExport.UseCodeForColumnName", dataSetExportOptions.UseCodeForColumnName);
    }
}
