/*
 * Edits an output interval group together with its intervals, keeping the group in the page's data
 * cache under the static DataLoader key. GetEntity seeds a new group for the current project when
 * there is no entity id and nothing is cached yet. The child controls get the cached group or its
 * intervals through the *_GetData methods. Deleting an interval only changes the cached group in
 * memory, and OnSave persists the whole group. Cancelling an interval edit swaps the cached group
 * back to the "EntityCopy" snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using CymeVik.Web.App.OutputIntervalGroups.Controls;
using OutputIntervalManager = CymeVik.Business.Managers.OutputIntervalManager;

/// <summary>
/// Update Page for the OutputIntervalGroup entity.
/// </summary>
public class OutputIntervalGroups_Update : UpdateEntityBasePage<OutputIntervalGroup>
{
    #region Controls
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton IntervalsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton IntervalSelectorButton;
    protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    protected OutputIntervalGroups_Controls_Attributes Attributes;
    protected OutputIntervals_Controls_List OutputIntervalList;
    protected CymeVik.Web.App.OutputIntervalGroups.Controls.IntervalSelector IntervalSelector;
    #endregion

    /// <summary>
    /// Used as the cache key for the group in every DataCache call on this page, so all of them
    /// share the same object.
    /// </summary>
    private static readonly CymeVik.Common.Core.FunctionInvoker.Function<int, int, OutputIntervalGroup> DataLoader = OutputIntervalDataLoaders.OutputIntervalGroup;

    #region Methods
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // IDictionary.Add throws if the global parameters already contain "outputIntervalGroupId".
        parameters.Add("outputIntervalGroupId", this.EntityId);
        return parameters;
    }

    /// <summary>
    /// ToList returns a new List, so the list control binds to a snapshot of the intervals at the
    /// time of the call.
    /// </summary>
    protected List<OutputInterval> OutputIntervalList_GetData()
    {
        return this.GetEntity().OutputIntervalList.ToList();
    }

    protected OutputIntervalGroup IntervalSelector_GetData()
    {
        return this.GetEntity();
    }


    /// <summary>
    /// The interval is removed only from the cached group, and the database changes only when
    /// OnSave runs. Single throws unless exactly one interval has entityId.
    /// </summary>
    protected void OutputIntervalList_DeleteItem(int entityId, object sender, EventArgs e)
    {
        var parent = this.DataCache.GetCachedObject(DataLoader);
        var interval = parent.OutputIntervalList.Single(i => i.OutputIntervalId == entityId);
        parent.OutputIntervalList.Remove(interval);
        this.OutputIntervalList.ReDataBind();
    }

    public override bool OnSave()
    {
        // Saves the cached group as a whole, so removals and additions made earlier in the session
        // are written in this one call.
        OutputIntervalManager.UpdateData(this.GetEntity());
        return true;
    }

    protected override OutputIntervalGroup GetEntity()
    {
        // ProjectId.Value throws when a new group is requested without a project id.
        if(!this.EntityId.HasValue && !DataCache.Contains(DataLoader))  // Prevent from creating additional IGs in cache when AddInterval button is pressed
        {
            var newOutputIntervalGroup = new OutputIntervalGroup
            {
                ProjectId = this.ProjectId.Value,
            };

            this.DataCache.AddCachedObject(DataLoader, newOutputIntervalGroup);
        }

        // For PostBacks:
        // Get Data from Cache, so that changes are saved and can be cleared if
        // the user needs to, based on Input component interaction.
        // 
        // For GETS
        // Data is new or needs to be populated with the current DataLoader.
        return this.DataCache.GetCachedObject(DataLoader, true);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (this.IsPostBack)
        {
            // On postbacks the list is rebound so that it shows the cached group's current
            // intervals, which may have changed since the last render.
            this.OutputIntervalList.ReDataBind();
        }
    }
    protected OutputIntervalGroup Attributes_GetData()
    {
        return this.Entity;
    }


    private const string IntervalIdCacheName = "IntervalId";
    protected OutputInterval IntervalAttributes_GetData()
    {
        // Returns null when no interval id is cached. Otherwise Single throws unless exactly one
        // interval of the group has that id.
        var intervalId = this.DataCache.GetCachedObject<int?>(IntervalIdCacheName);

        if (!intervalId.HasValue)
        {
            return null;
        }

        return this.Entity.OutputIntervalList.Single(i => i.OutputIntervalId == intervalId);
    }

    protected void CancelIntervalUpdateButton_Click(object sender, EventArgs e)
    {
        // The snapshot is taken out of the cache before it is restored, so a second cancel finds
        // no "EntityCopy" entry. The list is then rebound to show the restored intervals.
        var originalEntity = this.DataCache.GetCachedObject<OutputIntervalGroup>("EntityCopy");
        this.DataCache.Remove("EntityCopy");
        this.DataCache.ReplaceCachedObject(DataLoader, originalEntity);
        this.OutputIntervalList.ReDataBind();
    }
    #endregion
}
