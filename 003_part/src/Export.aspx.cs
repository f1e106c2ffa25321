/*
 * Edits the export options of one data set. The cache parameters carry the data set id, the
 * current project's export permissions and a fixed role, and the page entity is the data set's
 * name. The options object is built once from the user's preferences, stored in DataCache and also
 * put in DataCache.Parameters under "dataSetExportOptions". On the first request Page_Load seeds
 * it. On each postback, PreRender writes the cached object's three flags back to the preferences,
 * after the postback events have run.
 */
using System.Collections;
using App_Code.Controls;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class DataSets_Export : EntityBasePage<string>
{
    #region KeyOptions

    /// <summary>
    /// Key in DataCache for the single DataSetExportOptions object that Options_GetData creates and
    /// SaveOptions reads.
    /// </summary>
    public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";

    #endregion

    #region Constructors

    public DataSets_Export()
    {
        ResetPageHistory = false;
    }

    #endregion

    #region Event Handlers

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();
        // IDictionary.Add throws if a key is already present, so the global parameters must not
        // contain any of these keys yet.
        globalParameters.Add("dataSetId", EntityId);
        var project = ContextManager.Current.CurrentProject;
        globalParameters.Add("isReferenceIdExportable", project.IsReferenceIdExportAllowed);
        globalParameters.Add("isNameExportable", project.IsSubjectNameExportAllowed);
        globalParameters.Add("isProjectSpecificIdExportable", project.IsProjectSpecificIdExportAllowed);
        // The role is always DATASET_MANAGEMENT on this page.
        globalParameters.Add("role", CymeVik.Common.Core.Enums.UserRoleEnum.DATASET_MANAGEMENT);
        return globalParameters;
    }

    protected override string GetEntity()
    {
        return DataCache.GetCachedObject<int, string>(DataSetDataLoaders.DataSetName);
    }

    protected override void OnPreRender(System.EventArgs e)
    {
        base.OnPreRender(e);
        // If is save operation then save current options
        if (IsPostBack)
        {
            // Only postbacks save, so just opening the page never rewrites the preferences.
            SaveOptions();
        }
    }

    #endregion

    #region Control Event Handlers

    protected DataSetExportOptions Options_GetData()
    {
        if (!DataCache.Contains(DataSetOptionsCacheKey))
        {
            // When the user has no stored preference, the defaults are false for categorical text
            // and collapsed intervals, and true for the export name.
            var showTextForCategoricalVariable = TypeConvert.ChangeType<bool>(UserPreference.GetValue<bool>("DataSetExport.ShowTextForCategoricalVariables", false));
            var areIntervalsCollapsed = TypeConvert.ChangeType<bool>(UserPreference.GetValue<bool>("DataSetExport.AreIntervalsCollapsed", false));
            var useExportName = TypeConvert.ChangeType<bool>(UserPreference.GetValue<bool>("DataSetExport.UseExportName", true));
            var newObject = new DataSetExportOptions(areIntervalsCollapsed, showTextForCategoricalVariable, useExportName);
            DataCache.AddCachedObject(DataSetOptionsCacheKey, newObject);
            // The same instance is also put in the cache parameters, so anything that reads
            // "dataSetExportOptions" sees the object the page edits.
            DataCache.Parameters["dataSetExportOptions"] = newObject;
        }
        return DataCache.GetCachedObject<DataSetExportOptions>(DataSetOptionsCacheKey);
    }

    #region Page Events

    private void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            Options_GetData();
        }
    }

    #endregion

    #endregion

    private void SaveOptions()
    {
        // If the options are no longer cached, this rebuilds them from the preferences, and the
        // save just writes the same values back.
        var dataSetExportOption = Options_GetData();
        UserPreference.SetValue("DataSetExport.ShowTextForCategoricalVariables", dataSetExportOption.ShowTextForCategoricalVariables);
        UserPreference.SetValue("DataSetExport.AreIntervalsCollapsed", dataSetExportOption.AreIntervalsCollapsed);
        UserPreference.SetValue("DataSetExport.UseExportName", dataSetExportOption.UseExportName);
    }
}
