using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public partial class OutputIntervalGroups_Update : UpdateEntityBasePage<OutputIntervalGroup>
{   
    static OutputIntervalGroups_Update()
    {
        DataLoader = OutputIntervalDataLoaders.OutputIntervalGroup;
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        System.Collections.IDictionary global = ContextManager.Current.GetGlobalParameters();
        // Adds the group id to the global parameters the data cache is keyed on.
        global.Add("outputIntervalGroupId", EntityId);
        return global;
    }

    /// <summary>
    /// This method gets called from its associated aspx page.
    /// Gets the intervals belonging to this group
    /// </summary>
    protected List<OutputIntervalDataSet.OutputIntervalRow> IntervalList_GetData()
    {
        var entity = GetEntity();

        var rows = entity.OutputIntervalDataSet.OutputInterval;
        // CurrentRows excludes rows marked as deleted, so intervals removed with
        // DeleteOutputInterval drop out of the list while their deletions stay pending in the data
        // set.
        var selected = ((OutputIntervalDataSet.OutputIntervalRow[])rows.Select("", "", System.Data.DataViewRowState.CurrentRows));

        return selected.ToList();
    }
    /// <summary>
    /// This method gets callled from its associated aspx page.
    /// Deletes an item and forces a redatabind on the IntervalList
    /// </summary>
    protected void IntervalList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        var entity       = DataCache.GetCachedObject<int, int, OutputIntervalGroup>(OutputIntervalDataLoaders.OutputIntervalGroup);

        entity.DeleteOutputInterval(entityId);

        IntervalList.ReDataBind();
    }

    public override bool OnSave()
    {
        var entity = GetEntity();

        OutputIntervalManager.UpdateData(entity);

        return true;
    }

    protected override OutputIntervalGroup GetEntity()
    {
        // A new group is built only when there is no id and none is cached yet. Otherwise the
        // cached group is reused, so edits made across postbacks are kept.
        if (!EntityId.HasValue && !DataCache.Contains(DataLoader))
        {
            var Output_Interval  = new OutputIntervalGroup(SessionManager.AuthorizationContext.UserId, ProjectId.Value);

            DataCache.AddCachedObject(DataLoader, Output_Interval);
        }
        return DataCache.GetCachedObject<int, int, OutputIntervalGroup>(DataLoader, true);
    }

    /// <summary>
    /// Gets called when the page loads.
    /// Added to ensure that the outputIntervalList will always be bound.
    /// Otherwise, the Delete functionality won't show up on screen.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
            IntervalList.ReDataBind();
    }

    /// <summary>
    /// This method gets called from its associated aspx page.
    /// </summary>
    protected OutputIntervalGroup Attributes_GetData()
    {
        return Entity;
    }

    /// <summary>
    /// This method gets called from its associated aspx page.
    /// </summary>
    protected IInterval IntervalAttributes_GetData()
    {
        var intervalId = DataCache.GetCachedObject<int?>(IntervalIdCacheName);

        // With no interval selected, the details section has nothing to show.
        if (!intervalId.HasValue)
            return null;


        return Entity.GetOutputInterval(intervalId.Value);
    }

    protected void CancelIntervalUpdateButton_Click(object sender, EventArgs e)
    {
        var entityCopy = DataCache.GetCachedObject<OutputIntervalGroup>("EntityCopy");

        // The snapshot is taken out of the cache and then put in place of the edited group, which
        // drops the changes made since the copy was stored.
        DataCache.Remove("EntityCopy");
        DataCache.ReplaceCachedObject(DataLoader, entityCopy);

        IntervalList.ReDataBind();
    }
}
