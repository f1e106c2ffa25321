/*
 * User control that renders an HTML preview of a data set export. It reads the export options
 * object cached under the page's key and puts it into the cache parameters. It then loads the
 * export metadata and the cross-tab data for the chosen filter. The row count comes from a text
 * box, or from a stored preference when the box is empty, and is saved back on postback. The
 * filter list is cached and starts with a "None" entry whose id is -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSets.Export;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Exporters;
using CymeVik.Web.UI.DataLoaders;

public partial class DataSets_Controls_ExportPreview : BaseUserControl
{
	public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";
	private const string FilterDataCacheKey = "FilterDataCacheKey";
	/// <summary>
	/// Stands in the filter drop list for "no filter" and is turned into null before the data is
	/// requested.
	/// </summary>
	private const int FilterIdForNone = -1;

	protected DataSet DataSet => DataCache.GetCachedObject<int, bool, bool, bool, DataSet>(
		DataSetDataLoaders.DataSet );

	public List<FilterDataSet.FilterRow> Filters
	{
		get
		{
			if( !DataCache.Contains( FilterDataCacheKey ) )
			{
				// Only filters matching this data set's output interval group are listed.
				var ds = FilterManager.SelectListForOutputInterval( ProjectId.Value, DataSet.OutputIntervalGroupId );

				var rows = ds.ToList();
				// The new row is made but not added to the table. It exists only in the cached
				// list, at index 0.
				var noneRow = ds.NewFilterRow();
				noneRow.FilterId = FilterIdForNone;
				noneRow.FilterName = ApplicationContext.ResourceProvider.GetText( ResourceType.Global, "None" );

				rows.Insert( 0, noneRow );
				DataCache.AddCachedObject( FilterDataCacheKey, rows );
			}

			return DataCache.GetCachedObject<List<FilterDataSet.FilterRow>>( FilterDataCacheKey );
		}
	}

	/// <summary>
	/// Example: an empty box with no stored preference gives 100, while "25" in the box gives 25.
	/// </summary>
	public int MaxRowsToPreview => string.IsNullOrEmpty( MaxRowsToPreviewText.Text )
		? UserPreference.GetValue<int>( "DataSetExport.MaxRowsToPreview", 100 )
		: TypeConvert.ChangeType<int>( MaxRowsToPreviewText.Text );

	private void Page_Load( object sender, EventArgs e )
	{
		if( IsPostBack )
		{
            // Saves the typed row count, so a later visit uses it as the default.
            UserPreference.SetValue<int>( "DataSetExport.MaxRowsToPreview", MaxRowsToPreview );
		}
	}

	public override void DataBind()
	{
		base.DataBind();
		BuildPreview();
	}

	private void BuildPreview()
	{
		var options = DataCache.GetCachedObject<DataSetExportOptions>( DataSetOptionsCacheKey );

        // Must be set before the MetaData loader runs, so the metadata reflects the current
        // options.
        DataCache.Parameters[ "dataSetExportOptions" ] = options;

		int? filterId = TypeConvert.ChangeType<int>( FilterDrop.SelectedValue );

		// The "None" entry maps to a null filter id, meaning the rows are not filtered.
		if( filterId == FilterIdForNone )
		{
			filterId = null;
		}

        var metaData = DataCache.GetCachedObject<int, int, DataSetExportOptions, SystemRole, DataSetExportMetaData>(
            DataSetDataLoaders.MetaData );

		CreateWebPreview( metaData, filterId, MaxRowsToPreview );
	}

	private void CreateWebPreview( DataSetExportMetaData metaData, int? filterId, int maxRowsToPreview )
	{
        // The user's roles in the current project are passed on, together with the data set
        // management role, when the cross-tab data is fetched.
        var projectRoles = SessionManager.AuthorizationContext.GetProjectRoles( ProjectId.Value );

        var dataSetCrossTabData = DataSetManager.GetExportCrossTabData( UserId, metaData, projectRoles, filterId, SystemRole.DatasetManagement );

		// The table is limited to maxRowsToPreview rows and added to the panel as raw HTML.
		string exportTable = HtmlExporter.GetExportTable( dataSetCrossTabData, maxRowsToPreview );

		WebPreviewPanel.Controls.Add( new LiteralControl( exportTable ) );
	}

	protected void SubmitButton_Click( object sender, EventArgs e )
	{
		BuildPreview();
	}
}
