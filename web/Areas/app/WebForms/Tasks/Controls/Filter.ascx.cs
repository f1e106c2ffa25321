/*
 * Builds a task filter from a date range, a status and an assignee. It also marks due dates on a
 * calendar. Submit saves the control values into the filter entity, clears the cached due-date
 * list so the calendar reloads under the new filter, and raises FilterChanged for the hosting
 * control. The assignee drop is filled from the cached user list, with an empty-valued "Anyone"
 * entry first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Business.Tasks;
using CymeVik.Web.UI.DataLoaders;
using System.Drawing;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;
using System.Globalization;
using CymeVik.Business.Security;

public partial class Tasks_Controls_Filter : UpdateEntityUserControl<TaskFilter>
{
	/// <summary>
	/// Added to a midnight date to give an inclusive end of day at 23:59:59.
	/// </summary>
	private static readonly TimeSpan OneDayMinusOneSecond = new TimeSpan(23, 59, 59);

	public event EventHandler<EventArgs> FilterChanged;

	protected int? SelectedAssignedToUserId
	{
		get
		{
			int? savedId = Entity.AssignedToUserId;
			// No saved assignee means "Anyone".
			if (!savedId.HasValue)
			{
				return null;
			}

			var userList = DataCache.GetCachedObject<TaskType, int, int, int?, List<DisplayUser>>(TasksDataLoaders.UserList);
			// A saved assignee who is not in the current user list is treated as no assignee, so
			// the drop is not asked to select a missing value.
			return userList.All(u => u.UserId != savedId.Value) ? null : savedId;
		}
	}

	public override void DataBind()
	{
		// Items are filled before base.DataBind so that bound selections can find their entries.
		SetUserDropItems();
		base.DataBind();
		AddSpecialDays();
	}

	public override void Save()
	{
		TaskFilter filter = Entity;
		filter.DateRangeType = TypeConvert.ChangeType<TaskFilterDateRangeType>(DateRangeTypeDrop.SelectedValue);

		switch (filter.DateRangeType)
		{
			case TaskFilterDateRangeType.Today:
				filter.FromDate = DateTime.Today;
				// Covers all of today, from 00:00:00 to 23:59:59.
				filter.ToDate = DateTime.Today + OneDayMinusOneSecond;
				break;

			case TaskFilterDateRangeType.pm3days:
				// For example, three days before today at 00:00:00 through three days after today
				// at 23:59:59, seven calendar days in all.
				filter.FromDate = DateTime.Today.AddDays(-3);
				filter.ToDate = DateTime.Today.AddDays(3) + OneDayMinusOneSecond;
				break;

			case TaskFilterDateRangeType.pm15days:
				filter.FromDate = DateTime.Today.AddDays(-15);
				filter.ToDate = DateTime.Today.AddDays(15) + OneDayMinusOneSecond;
				break;

			case TaskFilterDateRangeType.Custom:
				// An empty start date becomes today and is written back to the picker, so the
				// shown value matches the filter.
				var fromDate = DateUtils.RemoveTimePortion(FromDate.SelectedDate);
				if (fromDate == null)
				{
					fromDate = DateTime.Today;
					FromDate.SelectedDate = fromDate;
				}
				filter.FromDate = fromDate.Value;
				filter.ToDate = DateUtils.RemoveTimePortion(ToDate.SelectedDate) + OneDayMinusOneSecond;
				break;
		}
		filter.DateRangeType = TypeConvert.ChangeType<TaskFilterDateRangeType>(DateRangeTypeDrop.SelectedValue);

		filter.Status = TypeConvert.ChangeType<CymeVik.Common.Core.Enums.TaskStatus>(StatusDrop.SelectedValue);
		// The empty value of the "Anyone" item converts to a null assignee.
		filter.AssignedToUserId = TypeConvert.ChangeType<int?>(AssignedToDrop.SelectedValue);
	}

	protected void Submit_Click(object sender, EventArgs e)
	{
		Save();
		DataCache.Remove(TasksDataLoaders.DueDateList);
		AddSpecialDays();
		if (FilterChanged != null)
		{
			FilterChanged(this, EventArgs.Empty);
		}
	}

	private void AddSpecialDays()
	{
		// Cleared first so that days from a previous filter do not stay marked.
		Calendar.SpecialDays.Clear();
		var dueDateList = DataCache.GetCachedObject<TaskType, int, int, int?, int?, int?, TaskFilter, List<DateTime>>(TasksDataLoaders.DueDateList);
		foreach (DateTime d in dueDateList)
		{
			var day = new Telerik.Web.UI.RadCalendarDay(Calendar);
			day.Date = d;
			day.ItemStyle.BackColor = ColorTranslator.FromHtml("#cdeecd");
			day.IsSelectable = true;
			day.IsSelected = true;
			Calendar.SpecialDays.Add(day);
		}
	}

	private void SetUserDropItems()
	{
		AssignedToDrop.Items.Clear();
		var userList = DataCache.GetCachedObject<TaskType, int, int, int?, List<DisplayUser>>(TasksDataLoaders.UserList);
		// The "Anyone" item has an empty value, which Save turns into a null assignee.
		AssignedToDrop.Items.Add(new ListItem(ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Anyone"), ""));
		foreach (var u in userList)
		{
			AssignedToDrop.Items.Add(new ListItem(u.DisplayName, u.UserId.ToString(CultureInfo.InvariantCulture)));
		}
	}
}
