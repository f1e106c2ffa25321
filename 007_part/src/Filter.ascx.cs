/*
 * Builds a TaskFilter from a date-range type, status and assignee, and highlights due dates on a
 * calendar. DataBind fills the assignee drop, then runs the base binding, then marks the due
 * dates. On submit the filter is saved and the cached due-date list is evicted so the calendar
 * reloads. Then FilterChanged is raised so subscribers can refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using CymeVik.Business.Security;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.SessionManager;
using Telerik.Web.UI;

using TaskStatus = CymeVik.Common.Core.Enums.TaskStatus;

public partial class Tasks_Controls_Filter : UpdateEntityUserControl<TaskFilter>
{
    /// <summary>
    /// Added to a midnight date, this gives the last second of that day: today 00:00 plus 23:59:59
    /// is today 23:59:59, so each ToDate includes its whole final day.
    /// </summary>
    private static readonly TimeSpan OneDayMinusOneSecond = new TimeSpan(23, 59, 59);

    public event EventHandler<EventArgs> FilterChanged;

    public override void DataBind()
    {
        SetUserDropItems();

        base.DataBind();

        AddSpecialDays();
    }

    public override void Save()
    {
        TaskFilter taskFilter = Entity;

        // Date range
        taskFilter.DateRangeType = TypeConvert.ChangeType<TaskFilterDateRangeType>(DateRangeTypeDrop.SelectedValue);

        switch (taskFilter.DateRangeType)
        {
            case TaskFilterDateRangeType.DueToday:
                taskFilter.FromDate = DateTime.Today;
                taskFilter.ToDate = DateTime.Today + OneDayMinusOneSecond;
                break;
            case TaskFilterDateRangeType.RecentRange:
                // Covers three days before today through the end of the third day after, seven
                // days in all.
                taskFilter.FromDate = DateTime.Today.AddDays(-3);
                taskFilter.ToDate = DateTime.Today.AddDays(3) + OneDayMinusOneSecond;
                break;
            case TaskFilterDateRangeType.AllRange:
                // Covers fifteen days back through the end of the fourteenth day ahead.
                taskFilter.FromDate = DateTime.Today.AddDays(-15);
                taskFilter.ToDate = DateTime.Today.AddDays(14) + OneDayMinusOneSecond;
                break;
            case TaskFilterDateRangeType.Custom:

                // Custom ranges use the picked dates stripped of time; the end date is stretched
                // to the last second of its day.
                DateTime? fromDate = DateUtils.RemoveTimePortion(FromDate.SelectedDate);

                if (!fromDate.HasValue)
                {
                    fromDate = DateTime.Today;
                    // A missing start date defaults to today and is written back to the picker so
                    // the page shows the date actually used.
                    FromDate.SelectedDate = fromDate;
                }

                taskFilter.FromDate = fromDate.Value;
                taskFilter.ToDate = DateUtils.RemoveTimePortion(ToDate.SelectedDate) + OneDayMinusOneSecond;
                break;
            default:
                break;
        }

        taskFilter.DateRangeType = TypeConvert.ChangeType<TaskFilterDateRangeType>(DateRangeTypeDrop.SelectedValue);
        taskFilter.Status = TypeConvert.ChangeType<TaskStatus>(StatusDrop.SelectedValue);

        // Assigned To
        taskFilter.AssignedToUserId = TypeConvert.ChangeType<int?>(AssignedToDrop.SelectedValue);
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        Save();

        // Refresh the list of due dates
        DataCache.Remove(TasksDataLoaders.DueDateList);
        // Rebuilt only after Save, so the reload sees the new filter values.
        AddSpecialDays();

        // Raised only when something has subscribed.
        if (FilterChanged != null)
            FilterChanged(this, EventArgs.Empty);
    }

    private void AddSpecialDays()
    {
        // Highlight dates in calendar that has tasks to be done
        Calendar.SpecialDays.Clear();

        List<DateTime> dueDates = DataCache.GetCachedObject<TaskType, int, int, int?, int?, int?, TaskFilter, List<DateTime>>(TasksDataLoaders.DueDateList);

        foreach (DateTime dueDate in dueDates)
        {
            RadCalendarDay day = new RadCalendarDay(Calendar);
            day.Date = dueDate;
            day.ItemStyle.BackColor = ColorTranslator.FromHtml("#cdeecd");
            day.IsSelectable = true;
            // Each due date is shown highlighted and selected.
            day.IsSelected = true;

            Calendar.SpecialDays.Add(day);
        }
    }

    private void SetUserDropItems()
    {
        // Cleared so repeated binding does not append duplicate users.
        AssignedToDrop.Items.Clear();

        IList<DisplayUser> projectUsers = DataCache.GetCachedObject<TaskType, int, int, int?, List<DisplayUser>>(TasksDataLoaders.UserList);

        // The first item, "Anyone", has an empty value and is followed by one item per project
        // user.
        AssignedToDrop.Items.Add(new ListItem(ApplicationContext.ResourceProvider.GetText(ResourceType.ResourceDrop, "Anyone"), ""));

        foreach (DisplayUser projectUser in projectUsers)
        {
            AssignedToDrop.Items.Add(new ListItem(projectUser.DisplayName, projectUser.UserId.ToString()));
        }
    }
}
