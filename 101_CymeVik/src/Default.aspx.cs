/*
 * Code-behind for a page listing data sets, filters, medication groups and output interval groups,
 * each with copy and delete actions that work through a shared DataCache. Each list gets its data
 * from a cached loader, and the cache is keyed by the global parameters returned from
 * GetDataCacheParameters. Copy handlers drop the cached list before copying, so the rebind loads
 * it again with the new copy. Delete handlers delete through the manager and then remove the row
 * from the cached list, so the rebind needs no reload. Changing project clears the whole cache and
 * rebinds only the active panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.DataSets;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Managers;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Security;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public partial class DataSets_Default : BasePage, IProjectSelector
{
	public ToolbarProjectDrop ProjectDropControl => ProjectDrop;

	public List<DataSet> DataSets_GetData()
	{
		// Returns the cached list object itself, so removing from it, as DataSet_DeleteItem does,
		// changes what later binds see.
		return DataCache.GetCachedObject<int, List<DataSet>>( DataSetDataLoaders.DataSetList );
	}

	public List<FilterDataSet.FilterRow> Filters_GetData()
	{
		return DataCache.GetCachedObject<int, FilterDataSet.FilterDataTable>( FilterDataLoaders.FilterListAllInProject ).ToList();
	}

	public List<MedicationGroupDataSet.MedicationGroupRow> MedicationGroups_GetData()
	{
		return DataCache.GetCachedObject<int, MedicationGroupDataSet.MedicationGroupDataTable>(
			MedicationGroupDataLoaders.MedicationGroupList ).ToList();
	}

	public void OnProjectChanged()
	{
		// Every cached list belongs to the previous project, so all entries are dropped rather
		// than only the visible one.
		DataCache.Clear();
		ActivatableControlPanel.GetActiveControl().ReDataBind();
	}

	public List<OutputIntervalDataSet.OutputIntervalGroupRow> OutputIntervalGroups_GetData()
	{
		return DataCache.GetCachedObject<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>(
			OutputIntervalDataLoaders.OutputIntervalGroupList ).ToList();
	}

	protected override System.Collections.IDictionary GetDataCacheParameters()
	{
		// These parameters are passed to every loader, so each cached list is scoped by them.
		var globalParameters = ContextManager.Current.GetGlobalParameters();
		return globalParameters;
	}

	protected void DataSet_CopyItem( int entityId, object sender, EventArgs e )
	{
		// The entry is removed first so that the ReDataBind below loads again and shows the new
		// copy.
		DataCache.Remove( DataSetDataLoaders.DataSetList );
		DataSetManager.Copy( entityId );
		DataSetList.ReDataBind();
	}

	protected void DataSet_DeleteItem( int entityId, object sender, EventArgs e )
	{
		DataSetManager.Delete( entityId );
		// The loader runs only if the list is not cached. The deleted entity is then removed from
		// the cached list by DataSetId, avoiding a reload.
		var dataSetList = DataCache.GetCachedObject<int, List<DataSet>>( DataSetDataLoaders.DataSetList );
		dataSetList.RemoveAll( t => t.DataSetId == entityId );
		DataSetList.ReDataBind();
	}

	protected void Filter_CopyItem( int entityId, object sender, EventArgs e )
	{
		DataCache.Remove( FilterDataLoaders.FilterListAllInProject );
		// The copy is made with the current user's id.
		FilterManager.Copy( entityId, SessionManager.AuthorizationContext.UserId );
		FilterList.ReDataBind();
	}

	protected void Filter_DeleteItem( int entityId, object sender, EventArgs e )
	{
		FilterManager.DeleteFilter( entityId );
		var dt = DataCache.GetCachedObject<int, FilterDataSet.FilterDataTable>( FilterDataLoaders.FilterListAllInProject );
		// Removes the row whose FilterId matches and accepts the change, so the cached table no
		// longer holds the deleted filter.
		dt.DeleteRowAndAcceptChanges( "FilterId", entityId );
		FilterList.ReDataBind();
	}

	protected void MedicationGroup_CopyItem( int entityId, object sender, EventArgs e )
	{
		DataCache.Remove( MedicationGroupDataLoaders.MedicationGroupList );
		var authorizationContext = SessionManager.AuthorizationContext;
		// The copy needs both the user and the customer from the session, unlike the other copy
		// handlers, which pass only the user id.
		MedicationGroupManager.Copy( authorizationContext.UserId, authorizationContext.CustomerId, entityId );
		MedicationGroupList.ReDataBind();
	}

	protected void MedicationGroup_DeleteItem( int entityId, object sender, EventArgs e )
	{
		MedicationGroupManager.Delete( entityId );
		var dt = DataCache.GetCachedObject<int, MedicationGroupDataSet.MedicationGroupDataTable>(
			MedicationGroupDataLoaders.MedicationGroupList );
		// Same in-place removal as the other deletes, keyed on the MedicationGroupId column.
		dt.DeleteRowAndAcceptChanges( "MedicationGroupId", entityId );
		MedicationGroupList.ReDataBind();
	}

	protected void OutputIntervalGroup_CopyItem( int entityId, object sender, EventArgs e )
	{
		DataCache.Remove( OutputIntervalDataLoaders.OutputIntervalGroupList );
		OutputIntervalManager.CopyOutputIntervalGroup( entityId, SessionManager.AuthorizationContext.UserId );
		OutputIntervalGroupList.ReDataBind();
	}

	protected void OutputIntervalGroup_DeleteItem( int entityId, object sender, EventArgs e )
	{
		OutputIntervalManager.Delete( entityId );
		var dt = DataCache.GetCachedObject<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>(
			OutputIntervalDataLoaders.OutputIntervalGroupList );
		dt.DeleteRowAndAcceptChanges( "OutputIntervalGroupId", entityId );
		OutputIntervalGroupList.ReDataBind();
	}
}
