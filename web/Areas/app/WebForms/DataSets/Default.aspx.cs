/*
 * A web page that lists the current project's data sets, filters, medication groups and output
 * interval groups, each in its own list control inside an activatable panel. Each *_GetData method
 * reads its list from DataCache through a named loader, using the global parameters returned by
 * GetDataCacheParameters. The copy handlers remove the cached list before copying, so the next
 * bind reloads it from the loader and shows the new copy. The delete handlers delete through the
 * manager and then remove the matching entry from the cached list, so the rebind runs without a
 * reload. Changing the project clears the whole cache and rebinds the active list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.DataSets;
using CymeVik.Business.DataSetNS.Filters;
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.Sessions;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using OutputIntervalManager = CymeVik.Business.Managers.OutputIntervalManager;
using DataSetUtils = CymeVik.Core.DataSetUtils;

public class DataSets_Default : BasePage, IProjectSelector
{
    protected ToolbarProjectDrop ProjectDrop;
    protected NavigationPanel NavigationPanel;
    protected ActivationButton DataSetsButton;
    protected ActivationButton FiltersButton;
    protected ActivationButton MedicationGroupButton;
    protected ActivationButton OutputIntervalGroupsButton;
    protected ActivatableControlPanel ActivatableControlPanel;
    protected DataSets_Controls_List DataSetList;
    protected Filters_Controls_List FilterList;
    protected MedicationGroups_Controls_List MedicationGroupList;
    protected OutputIntervalGroups_Controls_List OutputIntervalGroupList;

    public ToolbarProjectDrop ProjectDropControl
    {
        get { return ProjectDrop; }
    }

    public List<DataSet> DataSets_GetData()
    {
        return DataCache.GetCachedObject<int, List<DataSet>>(DataSetDataLoaders.DataSetList);
    }

    public List<FilterDataSet.FilterRow> Filters_GetData()
    {
        // ToList builds a new list of rows from the cached table on each call.
        return DataCache.GetCachedObject<int, FilterDataSet.FilterDataTable>(FilterDataLoaders.FilterListAllInProject).ToList();
    }

    public List<MedicationGroupDataSet.MedicationGroupRow> MedicationGroups_GetData()
    {
        return DataCache.GetCachedObject<int, MedicationGroupDataSet.MedicationGroupDataTable>(
            MedicationGroupDataLoaders.MedicationGroupList).ToList();
    }

    public void OnProjectChanged()
    {
        // Every cached list was loaded for the old project, so all of them are dropped and each
        // reloads on its next bind.
        DataCache.Clear();
        // Only the active control is rebound now; the other lists reload from the emptied cache
        // when they are next bound.
        ActivatableControlPanel.GetActiveControl().ReDataBind();
    }

    public List<OutputIntervalGroup> OutputIntervalGroups_GetData()
    {
        return DataCache.GetCachedObject<int, List<OutputIntervalGroup>>(
            OutputIntervalDataLoaders.OutputIntervalGroupList).ToList();
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
    }

    protected void DataSet_CopyItem(int entityId, object sender, EventArgs e)
    {
        // Dropping the cached list makes ReDataBind reload it through the loader, which picks up
        // the copy made below.
        DataCache.Remove(DataSetDataLoaders.DataSetList);
        DataSetManager.Copy(entityId, null);
        
        DataSetList.ReDataBind();
    }

    protected void DataSet_DeleteItem(int entityId, object sender, EventArgs e)
    {
        // The backend delete happens first; the cached list is then trimmed in place by id,
        // removing every entry with that DataSetId.
        DataSetManager.Delete(entityId);
        DataCache.GetCachedObject<int, List<DataSet>>(DataSetDataLoaders.DataSetList)
            .RemoveAll(t => t.DataSetId == entityId);

        DataSetList.ReDataBind();
    }

    protected void Filter_CopyItem(int entityId, object sender, EventArgs e)
    {
        DataCache.Remove(FilterDataLoaders.FilterListAllInProject);
        // Unlike the data set copy, the filter copy is given the current user's id.
        FilterManager.Copy(entityId, CymeVikPrincipal.Current.UserId);
        
        FilterList.ReDataBind();
    }

    protected void Filter_DeleteItem(int entityId, object sender, EventArgs e)
    {
        FilterManager.DeleteFilter(entityId);
        // Deletes the cached row whose FilterId equals entityId and accepts the changes, so the
        // cached table no longer holds that filter.
        DataSetUtils.DeleteRowAndAcceptChanges(
            DataCache.GetCachedObject<int, FilterDataSet.FilterDataTable>(FilterDataLoaders.FilterListAllInProject),
            "FilterId", entityId);

        FilterList.ReDataBind();
    }

    protected void MedicationGroup_CopyItem(int entityId, object sender, EventArgs e)
    {
        DataCache.Remove(MedicationGroupDataLoaders.MedicationGroupList);

        // The medication group copy takes both the user id and the customer id from the current
        // session.
        Session session = CymeVikPrincipal.Current.Session;
        MedicationGroupManager.Copy(session.UserId, session.CustomerId, entityId);

        MedicationGroupList.ReDataBind();
    }

    protected void MedicationGroup_DeleteItem(int entityId, object sender, EventArgs e)
    {
        MedicationGroupManager.Delete(entityId);
        // Trims the cached table the same way as the filter delete, matching on MedicationGroupId.
        DataSetUtils.DeleteRowAndAcceptChanges(
            DataCache.GetCachedObject<int, MedicationGroupDataSet.MedicationGroupDataTable>
            (MedicationGroupDataLoaders.MedicationGroupList),
            "MedicationGroupId", entityId);

        MedicationGroupList.ReDataBind();
    }

    protected void OutputIntervalGroup_CopyItem(int entityId, object sender, EventArgs e)
    {
        DataCache.Remove(OutputIntervalDataLoaders.OutputIntervalGroupList);
        OutputIntervalManager.CopyOutputIntervalGroup(entityId);
        
        OutputIntervalGroupList.ReDataBind();
    }

    protected void OutputIntervalGroup_DeleteItem(int entityId, object sender, EventArgs e)
    {
        OutputIntervalManager.Delete(entityId);
        List<OutputIntervalGroup> cachedList =
            DataCache.GetCachedObject<int, List<OutputIntervalGroup>>(OutputIntervalDataLoaders.OutputIntervalGroupList);
        // Single throws unless the cached list holds exactly one group with this id.
        OutputIntervalGroup entity = cachedList.Single(g => g.OutputIntervalGroupId == entityId);
        cachedList.Remove(entity);

        OutputIntervalGroupList.ReDataBind();
    }
}
