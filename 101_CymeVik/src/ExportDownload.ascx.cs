/*
 * Offers a data set export: the user picks a filter and zip options, then presses one of the
 * format buttons. Each button handler builds a download URL through GetUrlCreator and passes it to
 * JavaScriptUtils.DownloadFile. The filter list is built for the data set's output interval group,
 * starts with a "None" row whose id is -1, and is cached. The data set and its export metadata are
 * read through DataSetDataLoaders entries in DataCache.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Utils;

public partial class DataSets_Controls_ExportDownload : BaseUserControl
{
	private const string FilterDataCacheKey = "FilterDataCacheKey";

	#region Page Controls
	protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox ZipFileCheckBox;
	protected CymeVik.Web.UI.Controls.Input.Generic.TextBox ZipPasswordText;
	protected System.Web.UI.WebControls.DropDownList FilterDrop;
	protected System.Web.UI.WebControls.CheckBox UseSeparateDataFile;
	#endregion

	#region Properties

	protected DataSet DataSet
	{
		// The data set is read through the DataSetDataLoaders.DataSet loader in DataCache.
		get { return DataCache.GetCachedObject<int, bool, bool, bool, DataSet>( DataSetDataLoaders.DataSet); }
	}
	
	protected int ColumnCount
	{
		// Counts the columns in the cached export metadata.
		get { return DataCache.GetCachedObject<int, int, DataSetExportOptions, SystemRole, DataSetExportMetaData>( DataSetDataLoaders.MetaData).Columns.Count; }
	}

	public List<FilterDataSet.FilterRow> Filters
	{
		get
		{
			// The list is built once under its key. It depends on DataSet.OutputIntervalGroupId.
			if ( !DataCache.Contains( FilterDataCacheKey ) )
			{
				FilterDataSet.FilterDataTable filters = FilterManager.SelectListForOutputInterval( ProjectId.Value, DataSet.OutputIntervalGroupId );
				List<FilterDataSet.FilterRow> list = filters.ToList();

				// Create "None" filter row and insert it at the front of the list
				FilterDataSet.FilterRow noFilterRow = filters.NewFilterRow();
				// This -1 is the same value GetUrlCreator turns back into null.
				noFilterRow.FilterId = -1;
				noFilterRow.FilterName = ApplicationContext.ResourceProvider.GetText( ResourceType.Message, "None" );
				list.Insert( 0, noFilterRow );

				DataCache.AddCachedObject( FilterDataCacheKey, list );
			}

			return DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>( FilterDataCacheKey);
		}
	}

	protected string SeparateCodeAndDataText
	{
		get
		{
			return ApplicationContext.ResourceProvider.GetText( ResourceType.Message, "SeparateCodeAndData" );
		}
	}
	#endregion

	#region Page Event Handlers

	protected void ExcelExportButton_Click( object sender, EventArgs e )
	{
		JavaScriptUtils.DownloadFile( Page, GetUrlCreator( OutputFileTypeEnum.Excel ).Create() );

	}

	protected void CsvExportButton_Click( object sender, EventArgs e )
	{
		JavaScriptUtils.DownloadFile( Page, GetUrlCreator( OutputFileTypeEnum.Csv).Create() );
	}

	#endregion

	protected void Page_Load( object sender, EventArgs e )
	{
		
	}

	protected void SasDownloadButton_Click( object sender, EventArgs e )
	{
		OutputFileTypeEnum fileType = OutputFileTypeEnum.Sas;
		// When a separate data file is requested, the SAS export switches to the SasZip file type.
		if ( UseSeparateDataFile.Checked )
		{
			fileType = OutputFileTypeEnum.SasZip;
		}
		JavaScriptUtils.DownloadFile( Page, GetUrlCreator( fileType ).Create() );
	}

	protected void SpssExportButton_Click( object sender, EventArgs e )
	{
		JavaScriptUtils.DownloadFile( Page, GetUrlCreator( OutputFileTypeEnum.Spss ).Create() );
	}

	protected void WordExportButton_Click( object sender, EventArgs e )
	{
		JavaScriptUtils.DownloadFile( Page, GetUrlCreator( OutputFileTypeEnum.Word ).Create() );
	}

	protected UrlCreator GetUrlCreator( OutputFileTypeEnum fileType )
	{
		// Reads the filter id from the drop-down. For example, "-1" (None) becomes null and "4"
		// stays 4.
		int? filterId = TypeConvert.ChangeType<int>( FilterDrop.SelectedValue );

		// None was selected in the drop down (for some reason)
		if ( filterId == -1 )
		{
			filterId = null;
		}

		// The URL carries the file type, the filter id, the zip flag and the zip password text.
		return PageLinks.Documents.Download.DataSetExportUrlCreator( fileType, filterId, ZipFileCheckBox.Checked, ZipPasswordText.Text, true );
	}
}
