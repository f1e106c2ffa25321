/*
 * Provides download buttons that export the current data set as Excel, CSV, SAS, SPSS or Word.
 * Each button handler builds a download URL through GetUrlCreator and passes it with the page to
 * JavaScriptUtils.DownloadFile. That URL carries the chosen format, the filter picked in
 * FilterDrop and the zip options. The filter choices come from the Filters property, which builds
 * the list once, prepends a "None" entry and keeps the list in DataCache.
 */
using System;
using System.Xml.Schema;
using System.Linq;
using System.Web;
using System.Collections.Generic;
using System.Web.Security;
using System.Web.UI;
using System.Web.Profile;
using System.Web.Caching;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Surveys;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business;
using CymeVik.Business.DataSets;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Controls;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Exporters;
using CymeVik.Data;


public partial class DataSets_Controls_ExportDownload : CymeVik.Web.UI.Core.UserControls.BaseUserControl {
    
    /// <summary>
    /// Key under which the Filters property stores its list in DataCache, so the list is built only
    /// while the key is absent.
    /// </summary>
    private const string FilterDataCacheKey = "FilterDataCacheKey";
    
    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox ZipFileCheckBox;
    
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ZipPasswordText;
    
    protected global::System.Web.UI.WebControls.DropDownList FilterDrop;
    
    protected global::System.Web.UI.WebControls.CheckBox UseSeparateDataFile;
    
    protected CymeVik.Business.DataSets.DataSet DataSet {
        get {
            // The data set is read through DataCache using the DataSetDataLoaders.DataSet loader,
            // and Filters reads its OutputIntervalGroupId.
            return this.DataCache.GetCachedObject<int, bool, bool, bool, CymeVik.Business.DataSets.DataSet>(DataSetDataLoaders.DataSet);
        }
    }
    
    protected int ColumnCount {
        get {
            // Counts the columns of the export metadata, which is read through DataCache using the
            // DataSetDataLoaders.MetaData loader.
            return this.DataCache.GetCachedObject<int, int, CymeVik.Business.DataSets.Export.DataSetExportOptions, CymeVik.Common.Core.Enums.UserRoleEnum, CymeVik.Business.DataSets.Export.DataSetExportMetaData>(DataSetDataLoaders.MetaData).Columns.Count;
        }
    }
    
    public List<CymeVik.Data.Xsd.FilterDataSet.FilterRow> Filters {
        get {
            // The first read builds and caches the list, and later reads return the cached list.
            if ((this.DataCache.Contains(FilterDataCacheKey) == false)) {
                // Only filters for this project and this data set's output interval group are
                // loaded. ProjectId.Value throws if ProjectId has no value.
                CymeVik.Data.Xsd.FilterDataSet.FilterDataTable filterData = FilterManager.SelectListForOutputInterval(this.ProjectId.Value, this.DataSet.OutputIntervalGroupId);
                List<CymeVik.Data.Xsd.FilterDataSet.FilterRow> filterList = filterData.ToList();
                // Add the none option
                CymeVik.Data.Xsd.FilterDataSet.FilterRow emptyFilter = filterData.NewFilterRow();
                // -1 marks the "None" choice, and GetUrlCreator turns it into a null view.
                emptyFilter.FilterId = -1;
                emptyFilter.FilterName = ApplicationContext.ResourceProvider.GetText(ResourceType.Enum, "None");
                // Inserting at index 0 puts "None" ahead of the loaded filters.
                filterList.Insert(0, emptyFilter);
                this.DataCache.AddCachedObject(FilterDataCacheKey, filterList);
            }
            return this.DataCache.GetCachedObject<List<CymeVik.Data.Xsd.FilterDataSet.FilterRow>>(FilterDataCacheKey);
        }
    }
    
    protected string SeparateCodeAndDataText {
        get {
            // Localized text looked up under the Enum resource type with the key
            // "SeparateCodeAndData".
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Enum, "SeparateCodeAndData");
        }
    }
    
    protected void ExcelExportButton_Click(object sender, System.EventArgs e) {
        JavaScriptUtils.DownloadFile(this.Page, this.GetUrlCreator(OutputFileTypeEnum.Excel).Create());
    }
    
    protected void CsvExportButton_Click(object sender, System.EventArgs e) {
        JavaScriptUtils.DownloadFile(this.Page, this.GetUrlCreator(OutputFileTypeEnum.Csv).Create());
    }
    
    protected void Page_Load(object sender, System.EventArgs e) {

    }
    
    protected void SasDownloadButton_Click(object sender, System.EventArgs e) {
        // Plain SAS is the default. When UseSeparateDataFile is ticked, the SasZip type is used
        // instead.
        OutputFileTypeEnum fileType = OutputFileTypeEnum.Sas;
        if (this.UseSeparateDataFile.Checked) {
            fileType = OutputFileTypeEnum.SasZip;
        }
        JavaScriptUtils.DownloadFile(this.Page, this.GetUrlCreator(fileType).Create());
    }
    
    protected void SpssExportButton_Click(object sender, System.EventArgs e) {
        JavaScriptUtils.DownloadFile(this.Page, this.GetUrlCreator(OutputFileTypeEnum.Spss).Create());
    }
    
    protected void WordExportButton_Click(object sender, System.EventArgs e) {
        JavaScriptUtils.DownloadFile(this.Page, this.GetUrlCreator(OutputFileTypeEnum.Word).Create());
    }
    
    /// <summary>
    /// Builds the download URL for the chosen format from the selected filter and the zip check box;
    /// the zip password text goes to the session, not the URL, whether or not zipping is ticked.
    /// </summary>
    private UrlCreator GetUrlCreator(OutputFileTypeEnum fileType) {
        // FilterDrop's selected value is converted to an int view id.
        int? view = TypeConvert.ChangeType<int>(this.FilterDrop.SelectedValue);
        // For example, picking "None" gives -1, which becomes null, so the export runs without a
        // filter.
        if (((view == -1) 
                    && view.HasValue)) {
            // If no view is selected, pass that to the export page
            view = null;
        }
        // Passes the format, the view (null meaning no filter), the zip check box state and the
        // password text to the download URL builder.
        return CymeVik.Web.UI.Navigation.Pages.PageLinks.Documents.Download.DataSetExportUrlCreator(fileType, view, this.ZipFileCheckBox.Checked, this.ZipPasswordText.Text, true);
    }
}
