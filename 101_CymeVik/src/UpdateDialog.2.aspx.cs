/*
 * Popup page for editing a single interval of the cached output interval group. Edits go straight
 * into the cached group. On the first edit the whole group is copied to "EntityCopy", so
 * cancelling can restore it. OnSave does nothing because the change is already in the group.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using System.Collections;
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.FunctionInvoker;

public class OutputIntervals_UpdateDialog : PopupUpdateEntityBasePage<OutputInterval>
{
	private const string CacheKey = "Interval";

	protected OutputIntervals_Controls_Attributes IntervalAttributes;

	protected OutputIntervalGroup OutputIntervalGroup
	{
		get { return DataCache.GetCachedObject<int, int, OutputIntervalGroup>(OutputIntervalDataLoaders.OutputIntervalGroup, true); }

	}

	void Page_Load(object sender, EventArgs e)
	{
		// A fresh open of the dialog drops any snapshot and interval left from an earlier dialog,
		// so GetEntity starts over.
		if (!IsPostBack)
		{
			DataCache.Remove("EntityCopy");
			DataCache.Remove(CacheKey);
		}
	}

	public override bool OnCancel()
	{
		OutputIntervalGroup originalGroup = DataCache.GetCachedObject<OutputIntervalGroup>("EntityCopy");
		// Puts the pre-edit copy back as the cached group, which discards the new or changed
		// interval.
		DataCache.ReplaceCachedObject(OutputIntervalDataLoaders.OutputIntervalGroup, originalGroup);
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
			// The snapshot is taken before any interval is created or fetched, so it holds the
			// group as it was before this dialog.
			DataCache.ReplaceCachedObject("EntityCopy", OutputIntervalGroup.Copy());
			var intervalId = PageParameters.Get<int>("EntityId");

			OutputInterval interval;
			// An EntityId of -1 means a new interval is created in the group; any other value
			// looks up an existing interval.
			if (intervalId == -1)
			{
				interval = OutputIntervalGroup.CreateNewOutputInterval();
			}
			else
			{
				interval = OutputIntervalGroup.GetOutputInterval(intervalId);
			}

			DataCache.ReplaceCachedObject(CacheKey, interval);
		}

		return DataCache.GetCachedObject<OutputInterval>(CacheKey);
	}
}
