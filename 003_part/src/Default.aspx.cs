/*
 * Lists the data sets, filters, medication groups and output interval groups of the current
 * project for the page's list controls, each read from the page's DataCache by its own loader key.
 * Copy handlers remove that list from the cache before calling the manager, so the rebind that
 * follows asks the loader again and the new copy appears. Delete handlers call the manager first,
 * then remove the matching row from the cached list itself and rebind. Changing the project clears
 * the whole cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.DataSets;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Managers;
using CymeVik.Business.Medications;
using CymeVik.Common.Core;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Managers;

public partial class DataSets_Default : BasePage, IProjectSelector
{
    #region Properties

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ProjectDrop; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the data for the data set list
    /// </summary>
    public List<DataSet> DataSets_GetData()
    {
        // Served through DataCache, so repeat calls reuse the same list object until a copy
        // handler removes it or the project changes the cache.
        return DataCache.GetCachedObject<int, List<DataSet>>(DataSetDataLoaders.DataSetList);
    }

    /// <summary>
    /// Gets the data for the filter list
    /// </summary>
    public List<FilterDataSet.FilterRow> Filters_GetData()
    {
        var data = DataCache.GetCachedObject<int, FilterDataSet.FilterDataTable>(FilterDataLoaders.FilterListAllInProject);
        // ToList builds a new List over the cached table's rows, so a deletion has to be applied
        // to the cached table, as Filter_DeleteItem does, and not to this returned list.
        return data.ToList();
    }

    /// <summary>
    /// Gets the data for the medication group list
    /// </summary>
    public List<MedicationGroupDataSet.MedicationGroupRow> MedicationGroups_GetData()
    {
        var data = DataCache.GetCachedObject<int, MedicationGroupDataSet.MedicationGroupDataTable>(MedicationGroupDataLoaders.MedicationGroupList);
        return data.ToList();
    }

    /// <summary>
    /// Method user to clean cache data from current used project.
    /// </summary>
    public void OnProjectChanged()
    {
        // Every cached list was loaded for the previous project, so all are dropped; only the
        // control that is active in ActivatableControlPanel is rebound here.
        DataCache.Clear();
        ActivatableControlPanel.GetActiveControl().ReDataBind();
    }

    /// <summary>
    /// Gets the data for the output interval group list
    /// </summary>
    public List<OutputIntervalDataSet.OutputIntervalGroupRow> OutputIntervalGroups_GetData()
    {
        var data = DataCache.GetCachedObject<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>(OutputIntervalDataLoaders.OutputIntervalGroupList);
        return data.ToList();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        // Only the global context parameters are used here; unlike the export and update pages, no
        // dataSetId is added.
        IDictionary globalParameters = ContextManager.Current.GetGlobalParameters();
        return globalParameters;
    }

    protected void DataSet_CopyItem(int entityId, object sender, EventArgs e)
    {
        // The cached list is removed before the copy, so the rebind loads it again and includes
        // the new data set. Null goes as Copy's second argument, where the other copy handlers
        // pass a user id.
        DataCache.Remove(DataSetDataLoaders.DataSetList);
        DataSetManager.Copy(entityId, null);
        DataSetList.ReDataBind();
    }

    protected void DataSet_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // The manager deletes first; if it throws, the cached list is left as it was. RemoveAll
        // then drops every cached entry with this DataSetId from the same list object the cache
        // holds.
        DataSetManager.Delete(entityId);
        var dataSets = DataCache.GetCachedObject<int, List<DataSet>>(DataSetDataLoaders.DataSetList);
        dataSets.RemoveAll(t => t.DataSetId == entityId);
        DataSetList.ReDataBind();
    }

    protected void Filter_CopyItem(int entityId, object sender, EventArgs e)
    {
        // Same order as the data set copy: drop the cached list, copy as the current user, then
        // rebind so the list is loaded again.
        DataCache.Remove(FilterDataLoaders.FilterListAllInProject);
        FilterManager.Copy(entityId, SessionManager.AuthorizationContext.UserId);
        FilterList.ReDataBind();
    }

    protected void Filter_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // After the manager delete, the row whose FilterId matches is removed from the cached
        // table that Filters_GetData reads.
        FilterManager.DeleteFilter(entityId);
        var filters = DataCache.GetCachedObject<int, FilterDataSet.FilterDataTable>(FilterDataLoaders.FilterListAllInProject);
        DataSetUtils.DeleteRowAndAcceptChanges(filters, "FilterId", entityId);
        FilterList.ReDataBind();
    }

    protected void MedicationGroup_CopyItem(int entityId, object sender, EventArgs e)
    {
        DataCache.Remove(MedicationGroupDataLoaders.MedicationGroupList);
        // Copy receives the user id, the customer id and then the entity id, unlike the other Copy
        // calls, which take the entity id first.
        AuthorizationContext2 context = SessionManager.AuthorizationContext;
        MedicationGroupManager.Copy(context.UserId, context.CustomerId, entityId);
        MedicationGroupList.ReDataBind();
    }

    protected void MedicationGroup_DeleteItem(int entityId, object sender, EventArgs e)
    {
        MedicationGroupManager.Delete(entityId);
        var medicationGroups = DataCache.GetCachedObject<int, MedicationGroupDataSet.MedicationGroupDataTable>(MedicationGroupDataLoaders.MedicationGroupList);
        DataSetUtils.DeleteRowAndAcceptChanges(medicationGroups, "MedicationGroupId", entityId);
        MedicationGroupList.ReDataBind();
    }

    protected void OutputIntervalGroup_CopyItem(int entityId, object sender, EventArgs e)
    {
        DataCache.Remove(OutputIntervalDataLoaders.OutputIntervalGroupList);
        OutputIntervalManager.CopyOutputIntervalGroup(entityId, SessionManager.AuthorizationContext.UserId);
        OutputIntervalGroupList.ReDataBind();
    }

    protected void OutputIntervalGroup_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // Same pattern as the other deletes: the manager deletes, then the row with this
        // OutputIntervalGroupId is removed from the cached table before rebinding.
        OutputIntervalManager.Delete(entityId);
        var outputIntervalGroups = DataCache.GetCachedObject<int, OutputIntervalDataSet.OutputIntervalGroupDataTable>(OutputIntervalDataLoaders.OutputIntervalGroupList);
        DataSetUtils.DeleteRowAndAcceptChanges(outputIntervalGroups, "OutputIntervalGroupId", entityId);
        OutputIntervalGroupList.ReDataBind();
    }

    #endregion
}
