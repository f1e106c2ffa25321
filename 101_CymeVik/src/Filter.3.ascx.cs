/*
 * User control that edits a task filter and marks task due dates on a calendar. DataBind fills the
 * assignee drop from cached users, runs the base binding, then highlights every cached due date.
 * Save copies the date-range choice, status and assignee from the drops into the filter entity,
 * turning the range choice into concrete from and to dates. Submit saves, removes the cached
 * due-date list so AddSpecialDays reads it anew, and then raises FilterChanged for listeners.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Collections;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Tasks_Controls_Filter : UpdateEntityUserControl<TaskFilter>
{
    /// <summary>
    /// Added to a midnight date to reach 23:59:59 of the same day, so each range includes the whole
    /// of its last day.
    /// </summary>
    private static readonly TimeSpan OneDayMinusOneSecond = new TimeSpan(23, 59, 59);

    /// <summary>
    /// Raised at the end of Submit_Click, after the filter is saved and the calendar highlights are
    /// rebuilt.
    /// </summary>
    public event EventHandler<EventArgs> FilterChanged;

    public override void DataBind()
    {
        SetUserDropItems();
        base.DataBind();
        AddSpecialDays();
    }

    public override void Save()
    {
        TaskFilter filter = Entity;
        
        filter.DateRangeType = TypeConvert.ChangeType<TaskFilterDateRangeType>(DateRangeTypeDrop.SelectedValue);
        switch(filter.DateRangeType)
        {
            case TaskFilterDateRangeType.Today:
                filter.FromDate = DateTime.Today;
                filter.ToDate = DateTime.Today + OneDayMinusOneSecond;
                break;
            // Spans six days around today: for day 10 of a month, it runs from day 7 00:00 to day
            // 12 23:59:59.
            case TaskFilterDateRangeType.ThisWeek:
                filter.FromDate = DateTime.Today.AddDays(-3);
                filter.ToDate = DateTime.Today.AddDays(2) + OneDayMinusOneSecond;
                break;
            // For day 16 of a 30-day month, it runs from day 1 00:00 to day 30 23:59:59.
            case TaskFilterDateRangeType.TwoWeeks:
                filter.FromDate = DateTime.Today.AddDays(-15);
                filter.ToDate = DateTime.Today.AddDays(14) + OneDayMinusOneSecond;
                break;
            case TaskFilterDateRangeType.CustomDateRange:
                // An empty From picker falls back to today, and that date is written back to the
                // picker so the screen shows the date that was used.
                DateTime? fromDate = FromDate.SelectedDate.RemoveTimePortion();
                if (!fromDate.HasValue)
                {
                    fromDate = DateTime.Today;
                    FromDate.SelectedDate = fromDate.Value;
                }
                filter.FromDate = fromDate.Value;
                filter.ToDate =  ToDate.SelectedDate.RemoveTimePortion() + OneDayMinusOneSecond;
                break;
        }

        filter.DateRangeType = TypeConvert.ChangeType<TaskFilterDateRangeType>(DateRangeTypeDrop.SelectedValue);
        filter.Status = TypeConvert.ChangeType<CymeVik.Common.Core.Enums.TaskStatus>(StatusDrop.SelectedValue);
        filter.AssignedToUserId = TypeConvert.ChangeType<int?>(AssignedToDrop.SelectedValue);
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        Save();

        // If you change the filter, then you might have changed your calendar Month -
        // thus, we need the refresh the calendar.
        DataCache.Remove(TasksDataLoaders.DueDateList);
        AddSpecialDays();

        if (FilterChanged != null)
            FilterChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Clears the calendar's special days before adding one selected, pale-green day per cached due
    /// date, so repeated calls never stack duplicate entries.
    /// </summary>
    private void AddSpecialDays()
    {
        // Highlight all dates with tasks due on them.
        Calendar.SpecialDays.Clear();
        IList<DateTime> tasks = DataCache.GetCachedObject(TasksDataLoaders.DueDateList);
        
        foreach (DateTime t in tasks)
        {
            RadCalendarDay day = new RadCalendarDay(Calendar);
            day.Date = t;
            day.ItemStyle.BackColor = ColorTranslator.FromHtml("#cdeecd");
            day.IsSelectable = true;
            day.IsSelected = true;
            Calendar.SpecialDays.Add(day);
        }
    }

    /// <summary>
    /// Clears the drop first so repeated binds do not duplicate items. It then adds an "Anyone"
    /// item with an empty value from the label resources, followed by one item per cached user with
    /// the user ID as its value.
    /// </summary>
    private void SetUserDropItems()
    {
        AssignedToDrop.Items.Clear();

        IList<DisplayUser> users = DataCache.GetCachedObject(TasksDataLoaders.UserList);
        AssignedToDrop.Items.Add(new ListItem(ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "Anyone"), ""));
        foreach (DisplayUser user in users)
        {
            AssignedToDrop.Items.Add(new ListItem(user.DisplayName, user.UserId.ToString()));
        }
    }
}
