/*
 * Edits one interval of the cached output interval group in a popup. The first GET clears both
 * cache entries. The first GetEntity call then stores a clone of the group as "EntityCopy" and
 * picks the interval named by the EntityId page parameter, where -1 creates a new interval and
 * appends it to the group. The chosen interval is cached under "Interval" and is the same object
 * held in the group's list, so edits change the cached group directly. OnCancel puts the snapshot
 * back, and OnSave persists nothing itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;


/// <summary>
/// Summary description for OutputIntervals_UpdateDialog.
/// </summary>
public class OutputIntervals_UpdateDialog : PopupUpdateEntityBasePage<OutputInterval>
{
    protected OutputIntervals_Controls_Attributes IntervalAttributes;

    protected OutputIntervalGroup OutputIntervalGroup
    {
        get
        {
            return DataCache.GetCachedObject(OutputIntervalDataLoaders.OutputIntervalGroup, true);
        }
    }

    #region Constants

    private const string CacheKey = @"Interval";
    #endregion

    #region Event Handlers

    private void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            // Clearing both keys forces GetEntity to take a fresh snapshot and pick a new interval
            // each time the dialog is opened.
            this.DataCache.Remove("EntityCopy");
            this.DataCache.Remove(CacheKey);
        }
    }

    public override bool OnCancel()
    {
        // Restoring the clone discards the field edits and also any interval appended when the
        // dialog opened with -1.
        var originalEntity = this.DataCache.GetCachedObject<OutputIntervalGroup>("EntityCopy");
        this.DataCache.ReplaceCachedObject(OutputIntervalDataLoaders.OutputIntervalGroup, originalEntity);
        return true;
    }
    #endregion
    #region Methods

    /// <summary>
    /// Returns true without persisting, so the edited interval lives only in the cached group.
    /// </summary>
    public override bool OnSave()
    {
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override OutputInterval GetEntity()
    {
        if (!this.DataCache.Contains(CacheKey))
        {
            // The clone is taken before a new interval is appended, so the snapshot never contains
            // it.
            this.DataCache.ReplaceCachedObject("EntityCopy", this.OutputIntervalGroup.Clone());
            var intervalId = this.PageParameters.Get<int>("EntityId");
            OutputInterval entity;
            // For example, EntityId -1 creates an empty interval and appends it to the group, and
            // any other id must match exactly one interval or Single throws.
            if (intervalId == -1)
            {
                entity = new OutputInterval();
                OutputIntervalGroup.OutputIntervalList.Add(entity);
            }
            else
            {
                entity = this.OutputIntervalGroup.OutputIntervalList.Single(i => i.OutputIntervalId == intervalId);
            }
            // Caching the same object that sits in the group's list lets later postbacks edit it
            // directly.
            this.DataCache.ReplaceCachedObject(CacheKey, entity);
        }

        // For PostBacks:
        // Get Data from Cache, so that changes are saved and can be cleared if
        // the user needs to, based on Input component interaction.
        // 
        // For GETS
        // Data is new or needs to be populated with the current DataLoader.
        return this.DataCache.GetCachedObject<OutputInterval>(CacheKey);
    }
    #endregion
}
