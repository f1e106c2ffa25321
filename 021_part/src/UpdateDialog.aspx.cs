/*
 * A popup page that edits one output interval of a cached output interval group. On first load it
 * clears the cached entity and the saved group copy. GetEntity then snapshots the group and caches
 * either a new interval (EntityId -1) or an existing one. Cancel puts the snapshot back in the
 * group's cache slot, so the group returns to its state before editing began.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.Profile;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Data;
using CymeVik.Business.PCM.Entity;
using CymeVik.Business.Entity;
using CymeVik.Common.Security;
using CymeVik.Web.UI.Common.Util;
using CymeVik.Business;
using CymeVik.Business.Types;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Data;

public partial class OutputIntervals_UpdateDialog : CymeVik.Web.UI.Core.Pages.PopupUpdateEntityBasePage<OutputInterval>
{
    protected OutputIntervalGroup OutputIntervalGroup
    {
        get { return DataCache.GetCachedObject<int, int, OutputIntervalGroup>(OutputIntervalDataLoaders.OutputIntervalGroup, true); }
    }


    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Clearing both keys on a fresh open forces GetEntity to re-snapshot and reload,
            // rather than reusing a previous dialog's entity.
            DataCache.Remove("EntityCopy");
            DataCache.Remove(CacheKey);
        }
    }

    public override bool OnCancel()
    {
        OutputIntervalGroup copy = DataCache.GetCachedObject<OutputIntervalGroup>("EntityCopy");

        // Relies on GetEntity having stored "EntityCopy" earlier in this dialog's lifetime.
        DataCache.ReplaceCachedObject(OutputIntervalDataLoaders.OutputIntervalGroup, copy);
        
        return true;
    }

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
        if (!DataCache.Contains(CacheKey))
        {
            // The snapshot is taken before creating or fetching the interval, so it holds the
            // group's unchanged state.
            DataCache.ReplaceCachedObject("EntityCopy", OutputIntervalGroup.Copy());

            int entityId = PageParameters.Get<int>("EntityId");
            OutputInterval entity;
            if (entityId == -1)
            {
                entity = OutputIntervalGroup.CreateNewOutputInterval();
            }
            else
            {
                entity = OutputIntervalGroup.GetOutputInterval(entityId);
            }

            DataCache.ReplaceCachedObject(CacheKey, entity);
        }

        // On postbacks the branch above is skipped, and the same cached instance keeps edits
        // across requests.
        return DataCache.GetCachedObject<OutputInterval>(CacheKey);

    }
}
