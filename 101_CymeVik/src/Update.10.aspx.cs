/*
 * Page for creating or editing an output interval group together with its intervals. The group is
 * kept in DataCache under the OutputIntervalGroup loader, keyed by the global parameters plus
 * outputIntervalGroupId. The interval list, the delete handler and the interval dialog all act on
 * that one cached instance. The dialog page stores a copy of the group under "EntityCopy" before
 * editing; CancelIntervalUpdateButton_Click puts that copy back. OnSave passes the cached group to
 * OutputIntervalManager.UpdateData.
 */
using System;
using System.Collections;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class OutputIntervalGroups_Update : UpdateEntityBasePage<OutputIntervalGroup>
{
	private static readonly Function<int, int, OutputIntervalGroup> DataLoader = OutputIntervalDataLoaders.OutputIntervalGroup;

	private const string IntervalIdCacheName = "IntervalId";

	protected NavigationPanel NavigationPanel;
	protected ActivationButton AttributesButton;
	protected ActivationButton IntervalsButton;
	protected ActivatableControlPanel ActivatableControlPanel;
	protected OutputIntervalGroups_Controls_Attributes Attributes;
	protected OutputIntervals_Controls_List IntervalList;

	protected override IDictionary GetDataCacheParameters()
	{
		IDictionary parameters = ContextManager.Current.GetGlobalParameters();
		// Adds the group id to the cache key, so each group gets its own cached copy.
		parameters.Add("outputIntervalGroupId", EntityId);
		return parameters;
	}

	protected System.Collections.Generic.List<OutputIntervalDataSet.OutputIntervalRow> IntervalList_GetData()
	{
		OutputIntervalGroup outputIntervalGroup = GetEntity();
		var table = outputIntervalGroup.OutputIntervalDataSet.OutputInterval;
		// CurrentRows leaves out rows marked deleted, so intervals removed with
		// DeleteOutputInterval disappear from the list before the group is saved.
		var intervalRows = (OutputIntervalDataSet.OutputIntervalRow[])table.Select("", "", System.Data.DataViewRowState.CurrentRows);

		return intervalRows.ToList();
	}

	protected void IntervalList_DeleteItem(int entityId, object sender, EventArgs e)
	{
		var outputIntervalGroup = DataCache.GetCachedObject<int, int, OutputIntervalGroup>(OutputIntervalDataLoaders.OutputIntervalGroup);
		// Deletes from the cached group only. Nothing reaches storage until OnSave runs.
		outputIntervalGroup.DeleteOutputInterval(entityId);
		IntervalList.ReDataBind();
	}

	public override bool OnSave()
	{
		OutputIntervalGroup group = GetEntity();
		OutputIntervalManager.UpdateData(group);

		return true;
	}

	protected override OutputIntervalGroup GetEntity()
	{
		// With no EntityId and nothing cached, a new group is built for the current user and
		// project and cached. Later calls then return that same instance instead of creating
		// another.
		if (!EntityId.HasValue && !DataCache.Contains(DataLoader))
		{
			// a new entity is being created
			var newEntity = new OutputIntervalGroup(SessionManager.AuthorizationContext.UserId, ProjectId.Value);

			DataCache.AddCachedObject(DataLoader, newEntity);
		}
		return DataCache.GetCachedObject<int, int, OutputIntervalGroup>(DataLoader, true);
	}

	protected void Page_Load(object sender, EventArgs e)
	{
		if (IsPostBack)
		{
			// Rebinding on every postback makes the list show changes made to the cached group by
			// the interval dialog.
			IntervalList.ReDataBind();
		}
	}

	protected OutputIntervalGroup Attributes_GetData()
	{
		return Entity;
	}

	protected IInterval IntervalAttributes_GetData()
	{
		int? intervalId = DataCache.GetCachedObject<int?>(IntervalIdCacheName);
		// Returns null when no interval id has been cached under "IntervalId".
		if (intervalId == null)
		{
			return null;
		}
		return Entity.GetOutputInterval(intervalId.Value);
	}

	protected void CancelIntervalUpdateButton_Click(object sender, EventArgs e)
	{
		// Restores the snapshot taken before the interval edit began, so every change made in the
		// dialog is discarded. The snapshot key is then removed from the cache.
		OutputIntervalGroup originalGroup = DataCache.GetCachedObject<OutputIntervalGroup>("EntityCopy");
		DataCache.Remove("EntityCopy");
		DataCache.ReplaceCachedObject(DataLoader, originalGroup);
		IntervalList.ReDataBind();
	}
}
