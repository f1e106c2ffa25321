using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;

/// <summary>
/// This control is used to generate a web page HTML export, so that a user may preveiw
/// the data in a data set. Please note that only a maximum number of rows are shown in the
/// preview, so that the Web site doesn't hang from generating thousands of data Web preveiws.
/// </summary>
public partial class DataSets_Controls_ExportPreview : BaseUserControl
{
    /// <summary>
    /// A key used to retrieve the data set export options from the view queue cache.
    /// </summary>
    public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";
    
    private const string FilterDataCacheKey = "FilterDataCacheKey";

    // Hardcoded for the "None" option in the  filter drop-down list.
    private const int FilterIdForNone = -1;

    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MaxRowsToPreviewText;
    protected DropDownList FilterDrop;
    protected CymeVik.Web.UI.Controls.Buttons.Button SubmitButton;
    protected Panel WebPreviewPanel;
    
    /// <summary>
    /// Gets the underlying data set for this object.
    /// </summary>
    protected DataSet DataSet
    {
        get { return this.DataCache.GetCachedObject(DataSetDataLoaders.DataSet); }
    }

    /// <summary>
    /// Gets the list of project filters.
    /// </summary>
    public List<FilterDataSet.FilterRow> Filters
    {
        get
        {
            // Note that this list is cached in the view queue.
            if (this.DataCache.Contains(FilterDataCacheKey) == false)
            {
                FilterDataSet.FilterDataTable filterDataTable =
                    FilterManager.SelectListForOutputInterval(
                        this.ProjectId.Value,
                        this.DataSet.OutputIntervalGroupId);

                List<FilterDataSet.FilterRow> filters = filterDataTable.ToList();

                // add the "none" filter
                FilterDataSet.FilterRow noneFilterRow = filterDataTable.NewFilterRow();
                noneFilterRow.FilterId = FilterIdForNone;
                noneFilterRow.FilterName =
                    ResourceContext.ResourceProvider.GetText(ResourceType.Label, "None");

                filters.Insert(0, noneFilterRow);

                this.DataCache.AddCachedObject(FilterDataCacheKey, filters);
            }
            return this.DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>(FilterDataCacheKey);
        }
    }

    /// <summary>
    /// Returns the maximum rows to preview.
    /// </summary>
    public int MaxRowsToPreview
    {
        get 
        {
            // An empty box falls back to the user's stored preference, or 100 when none is stored.
            if (string.IsNullOrEmpty(this.MaxRowsToPreviewText.Text))
            {
                return UserPreference.GetValue("DataSetExport.MaxRowsToPreview", 100);
            }

            return TypeConvert.ChangeType<int>(MaxRowsToPreviewText.Text);
        }
    }

    #region Page events

    /// <summary>
    /// On every postback the current row limit, typed or from the preference, is saved so the next
    /// visit starts with it.
    /// </summary>
    private void Page_Load(object sender, EventArgs e)
    {
        if (this.IsPostBack)
        {
            this.UserPreference.SetValue("DataSetExport.MaxRowsToPreview", this.MaxRowsToPreview);
        }
    }

    /// <summary>
    /// The base binding runs first so the filter drop-down has its items and selection before the
    /// preview reads them.
    /// </summary>
    public override void DataBind()
    {
        base.DataBind();
        this.BuildPreview();
    }

    #endregion Page events

    #region Private methods

    /// <summary>
    /// Builds a web preview for a data set.
    /// </summary>
    private void BuildPreview()
    {
        // The export options are put back into the data cache parameters, because the
        // export meta data loader expects them there.
        DataSetExportOptions options = this.DataCache.GetCachedObject<DataSetExportOptions>(DataSetOptionsCacheKey);
        this.DataCache.Parameters["dataSetExportOptions"] = options;

        // Get the selected filter and convert -1 to null.
        int? filterId = TypeConvert.ChangeType<int>(this.FilterDrop.SelectedValue);
        // -1 is the "None" row and means no filter.
        if (filterId == FilterIdForNone)
        {
            filterId = null;
        }

        using (DataSetExportMetaData metaData = this.DataCache.GetCachedObject(DataSetDataLoaders.MetaData))
        {
            CreateWebPreview(metaData, filterId, this.MaxRowsToPreview);
        }
    }

    /// <summary>
    /// Creates an HTML preview of the data set in DataTable format.
    /// </summary>
    /// <param name="metaData">The export meta data.</param>
    /// <param name="filterId">Optional, the filter ID to apply, which can be missing.</param>
    /// <param name="maxRowsToPreview">The maximum number of rows to include in the preview.</param>
    private void CreateWebPreview(DataSetExportMetaData metaData, int? filterId, int maxRowsToPreview)
    {
        int activeProjectId = this.ProjectId.Value;
        // The user's role assignments for the current customer and project limit what the
        // cross-tab query returns.
        List<CymeVik.Common.Core.Security.UserRoleAssignment> rolesList =
            CymeVikPrincipal.Current.SecurityContext
            .GetRoleAssignments(new int?(this.CustomerId), new int?(activeProjectId), null).ToList();
        // HtmlExporter includes at most maxRowsToPreview rows, keeping large data sets from
        // producing a huge page.
        string exportTable =
            HtmlExporter.GetExportTable(
                DataSetManager.GetExportCrossTabData(
                    this.UserId,
                    metaData,
                    activeProjectId,
                    rolesList,
                    filterId, UserRole.DatasetManagement), maxRowsToPreview);
            
        // The exporter's HTML is added as is, without encoding here.
        this.WebPreviewPanel.Controls.Add(new LiteralControl(exportTable));
    }
    #endregion Private methods

    /// <summary>
    /// Handles the button's event.
    /// </summary>
    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // Rebuilds the preview using the current filter and row limit.
        this.BuildPreview();
    }
}
