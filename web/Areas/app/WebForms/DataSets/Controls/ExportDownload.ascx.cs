using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using Page = System.Web.UI.Page;

/// <summary>
/// This control is used to provide a number of export buttons, and also provides an export
/// button for a zip file option.
/// </summary>
public partial class DataSets_Controls_ExportDownload : BaseUserControl
{
    private const string FilterDataCacheKey = "FilterDataCacheKey";

    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ZipFileCheckBox;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ZipPasswordText;
    protected DropDownList FilterDrop;
    protected CheckBox UseSeparateDataFile;
    
    /// <summary>
    /// Gets the underlying data set for this object.
    /// </summary>
    protected DataSet DataSet
    {
        get { return this.DataCache.GetCachedObject(DataSetDataLoaders.DataSet); }
    }

    /// <summary>
    /// Gets the column count of the underlying data set.
    /// </summary>
    protected int ColumnCount
    {
        // Reading this loads the export metadata through the data cache if it is not already
        // there.
        get { return this.DataCache.GetCachedObject(DataSetDataLoaders.MetaData).Columns.Count; }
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
                // Filters for the data set's output interval group. This list is not sorted, so
                // after "None" the manager's order is kept.
                FilterDataSet.FilterDataTable filterDataTable =
                    FilterManager.SelectListForOutputInterval(
                        this.ProjectId.Value,
                        this.DataSet.OutputIntervalGroupId);

                List<FilterDataSet.FilterRow> filters = filterDataTable.ToList();

                // add the "none" filter
                FilterDataSet.FilterRow noneFilterRow = filterDataTable.NewFilterRow();
                // Must match the -1 check in GetUrlCreator, which turns it into no filter.
                noneFilterRow.FilterId = -1;
                noneFilterRow.FilterName =
                    ResourceContext.ResourceProvider.GetText(ResourceType.Label, "None");

                filters.Insert(0, noneFilterRow);

                this.DataCache.AddCachedObject(FilterDataCacheKey, filters);
            }
            return this.DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>(FilterDataCacheKey);
        }
    }

    /// <summary>
    /// Retrieves the translated text of the 'SeparateCodeAndData' resource.
    /// </summary>
    protected string SeparateCodeAndDataText
    {
        get { return ResourceContext.ResourceProvider.GetText(ResourceType.Label, "SeparateCodeAndData"); }
    }

    /// <summary>
    /// Cause the client script to download the file in the specified URL.
    /// </summary>
    /// <param name="page">The page containing the script.</param>
    /// <param name="url">The URL to the file to download.</param>
    public static void DownloadFile(Page page, string url)
    {
        string script = string.Format("stx.Utils.downloadFile('{0}');", url);

        // The URL is also the script key, so the same URL registered twice in one request is
        // emitted only once.
        ScriptManager.RegisterStartupScript(page, page.GetType(), url, script, true);
    }

    /// <summary>
    /// Handles CSV button click event.
    /// </summary>
    protected void CsvExportButton_Click(object sender, EventArgs e)
    {
        DownloadFile(Page, GetUrlCreator(OutputFileTypeEnum.Csv).Create());
    }

    /// <summary>
    /// Handles Excel button click event.
    /// </summary>
    protected void ExcelExportButton_Click(object sender, EventArgs e)
    {
        DownloadFile(Page, GetUrlCreator(OutputFileTypeEnum.Excel).Create());
    }

    /// <summary>
    /// Gets a URL creator for the specified export type.
    /// </summary>
    /// <param name="fileType">The output file type.</param>
    /// <returns>The URL creator.</returns>
    protected UrlCreator GetUrlCreator(OutputFileTypeEnum fileType)
    {
        // Selected value -1 is the "None" row and becomes a null filter ID.
        int? filterId = TypeConvert.ChangeType<int>(this.FilterDrop.SelectedValue);
        if (filterId == -1)
        {
            filterId = null;
        }

        // Filter and zip flag are carried by the URL, the zip password by the user's session; the
        // browser fetches the file from the URL after this postback returns.
        var creator = PageLinks.Documents.Download.DataSetExportUrlCreator(
            fileType,
            filterId,
            this.ZipFileCheckBox.Checked,
            this.ZipPasswordText.Text,
            true);
        
        return creator;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    /// <summary>
    /// Handles SAS export button click event.
    /// </summary>
    protected void SasDownloadButton_Click(object sender, EventArgs e)
    {
        var fileTypeToDownload = OutputFileTypeEnum.Sas;

        // With a separate data file the SAS export is requested as a zip instead of a single file.
        if (UseSeparateDataFile.Checked)
        {
            // Doing a SAS ZIP is easy.  Instruct the HTTP handler to fetch the files and zip them.
            fileTypeToDownload = OutputFileTypeEnum.SasZip;
        }

        DownloadFile(Page, GetUrlCreator(fileTypeToDownload).Create());
    }

    /// <summary>
    /// Handles SPSS button click event.
    /// </summary>
    protected void SpssExportButton_Click(object sender, EventArgs e)
    {
        DownloadFile(Page, GetUrlCreator(OutputFileTypeEnum.Spss).Create());
    }

    /// <summary>
    /// Handles Word button click event.
    /// </summary>
    protected void WordExportButton_Click(object sender, EventArgs e)
    {
        DownloadFile(Page, GetUrlCreator(OutputFileTypeEnum.Word).Create());
    }
}
