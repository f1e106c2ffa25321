/*
 * Renders an HTML table that previews a data set export inside WebPreviewPanel. BuildPreview takes
 * the export options cached under DataSetOptionsCacheKey, places them in DataCache.Parameters,
 * converts the filter drop's -1 to null and fetches the export metadata. It then hands the
 * metadata, filter and row limit to CreateWebPreview, which loads the cross-tab data for the
 * current user, project and filter and has HtmlExporter turn it into HTML. The row limit comes
 * from the text box or from a stored user preference, which is updated on each postback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Exporters;

public partial class DataSets_Controls_ExportPreview : BaseUserControl
{
    #region Public Members

    public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";
    private const string FilterDataCacheKey = "FilterDataCacheKey";
    private const int FilterIdForNone = -1;

    #endregion

    #region Properties

    /// <summary>
    /// Read from DataCache through the DataSet loader on every access; the Filters getter uses its
    /// output interval group.
    /// </summary>
    protected DataSet DataSet
    {
        get
        {
            return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(DataSetDataLoaders.DataSet);
        }
    }

    public List<FilterDataSet.FilterRow> Filters
    {
        get
        {
            // Filters for the data set's output interval group are queried once. A None row of id
            // -1 is put first, and the list is cached.
            if (!DataCache.Contains(FilterDataCacheKey))
            {
                FilterDataSet.FilterDataTable filterData = FilterManager.SelectListForOutputInterval(
                    ProjectId.Value, DataSet.OutputIntervalGroupId);

                var filterList = filterData.ToList();
                FilterDataSet.FilterRow addNoneRow = filterData.NewFilterRow();
                addNoneRow.FilterId = FilterIdForNone;
                addNoneRow.FilterName = ApplicationContext.ResourceProvider.GetText(ResourceType.LABEL, "None");
                filterList.Insert(0, addNoneRow);

                DataCache.AddCachedObject(FilterDataCacheKey, filterList);
            }

            return DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>(FilterDataCacheKey);
        }
    }

    public int MaxRowsToPreview
    {
        get
        {
            // An empty box falls back to the saved preference, or to 100 when none is stored.
            // Otherwise the text is converted to int, so "250" gives 250.
            if (String.IsNullOrEmpty(MaxRowsToPreviewText.Text))
            {
                return UserPreference.GetValue<int>("DataSetExport.MaxRowsToPreview", 100);
            }
            else
            {
                return MaxRowsToPreviewText.Text.ChangeType<int>();
            }
        }
    }

    #endregion

    #region Event Handling

    private void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            // Storing the value on postback makes the next empty box default to the last limit
            // used.
            UserPreference.SetValue<int>("DataSetExport.MaxRowsToPreview", MaxRowsToPreview);
        }
    }

    public override void DataBind()
    {
        base.DataBind();
        BuildPreview();
    }

    #endregion

    #region Helper Methods
    private void BuildPreview()
    {
        DataSetExportOptions exportOptions = DataCache.GetCachedObject<DataSetExportOptions>(DataSetOptionsCacheKey);

        // The options are placed as a parameter before the metadata is requested, so they are
        // already set when it is fetched.
        DataCache.Parameters["dataSetExportOptions"] = exportOptions;
        int? filterId = FilterDrop.SelectedValue.ChangeType<int>();
        if (filterId == FilterIdForNone)
        {
            filterId = null;
        }

        DataSetExportMetaData metaData = DataCache.GetCachedObject<int, int, DataSetExportOptions, UserRoleEnum, DataSetExportMetaData>(DataSetDataLoaders.MetaData);
        CreateWebPreview(metaData, filterId, MaxRowsToPreview);
    }

    private void CreateWebPreview(DataSetExportMetaData metaData, int? filterId, int maxRowsToPreview)
    {
        ProjectValue project = SessionManager.AuthorizationContext.GetProject(ProjectId.Value);
        // The cross-tab data is requested under the DATASET_MANAGEMENT role for the current user.
        DataSetCrossTabData data = DataSetManager.GetExportCrossTabData(UserId, metaData, project, filterId, UserRoleEnum.DATASET_MANAGEMENT);

        string html = HtmlExporter.GetExportTable(data, maxRowsToPreview);

        // The HTML goes in as a literal control, so it is written to the page as-is.
        WebPreviewPanel.Controls.Add(new LiteralControl(html));
    }

    #endregion

    #region Events

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        BuildPreview();
    }

    #endregion
}
