/*
 * Code-behind for the data set export page, which prepares export parameters and keeps the user's
 * export options between requests. The cache parameters add the data set id, the current project's
 * export permissions and the data set management role to the global ones. Options are built once
 * from user preferences, cached under a key the preview control also reads, and placed in the
 * cache parameters. On each postback, pre-render writes the cached options back to the
 * preferences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CymeVik.Business.DataSets.Export;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;


public partial class DataSets_Export : EntityBasePage<string>
{
    /// <summary>
    /// The same string as the preview control's constant, so both read the same cached options
    /// object.
    /// </summary>
    public const string DataSetOptionsCacheKey = "DataSetOptionsCacheKey";

    public DataSets_Export()
    {
        // Set to false so that opening this page leaves the page history as it is.
        ResetPageHistory = false;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        var globalParameters = ContextManager.Current.GetGlobalParameters();

        // The entity id is the data set id used by the data set loaders on this page.
        globalParameters.Add( "dataSetId", EntityId );

		ProjectValue currentProject = ContextManager.Current.CurrentProject;

		// The three flags copy the current project's rules on which subject identifiers may be
		// exported.
		globalParameters.Add( "isReferenceIdExportable", currentProject.IsReferenceIdExportAllowed );
		globalParameters.Add( "isNameExportable", currentProject.IsSubjectNameExportAllowed );
		globalParameters.Add( "isProjectSpecificIdExportable", currentProject.IsProjectSpecificIdExportAllowed );
		globalParameters.Add( "role", SystemRole.DatasetManagement );

        return globalParameters;
    }

	protected override string GetEntity()
	{
		return DataCache.GetCachedObject<int, string>( DataSetDataLoaders.DataSetName );
	}

	protected override void OnPreRender( EventArgs e )
    {
		base.OnPreRender( e );

		// Runs after postback event handling, so changes made to the cached options object earlier
		// in the request are written back.
		if( IsPostBack )
		{
			SaveOptions();
		}
	}

	protected DataSetExportOptions Options_GetData()
	{
		// Defaults used when no preference is stored: categorical text off, intervals not
		// collapsed, export names on.
		if( !DataCache.Contains( DataSetOptionsCacheKey ) )
		{
			var showTextForCategoricalVariables = UserPreference.GetValue<bool>( "DataSetExport.ShowTextForCategoricalVariables", false );
			var areIntervalsCollapsed = UserPreference.GetValue<bool>( "DataSetExport.AreIntervalsCollapsed", false );
			var useExportName = UserPreference.GetValue<bool>( "DataSetExport.UseExportName", true );

			var dataSetExportOptions = new DataSetExportOptions( areIntervalsCollapsed, showTextForCategoricalVariables, useExportName );

			DataCache.AddCachedObject( DataSetOptionsCacheKey, dataSetExportOptions );
			// Also placed in the parameters so that loaders taking a "dataSetExportOptions"
			// argument get this object.
			DataCache.Parameters[ "dataSetExportOptions" ] = dataSetExportOptions;
		}

		return DataCache.GetCachedObject<DataSetExportOptions>( DataSetOptionsCacheKey );
	}

	private void Page_Load( object sender, EventArgs e )
	{
		if( !IsPostBack )
		{
			// On first load the options are created before any binding needs them.
			Options_GetData();
		}
    }

    private void SaveOptions()
    {
		var options = Options_GetData();

		UserPreference.SetValue( "DataSetExport.ShowTextForCategoricalVariables", options.ShowTextForCategoricalVariables );
		UserPreference.SetValue( "DataSetExport.AreIntervalsCollapsed", options.AreIntervalsCollapsed );
		UserPreference.SetValue( "DataSetExport.UseExportName", options.UseExportName );
	}
}
