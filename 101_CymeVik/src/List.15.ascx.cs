/*
 * Subject search results list. It passes the summary's clear event up to the host page and pulls
 * search parameters from the host through GetFilter. It also formats each result's overdue text
 * and CSS class.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.Subjects;

public partial class Subjects_Controls_List : ListUserControl<SubjectSearchResult>
{
    public event EventHandler<EventArgs> ClearResults;
    public event GetDataDelegate<SubjectSearchParameters> GetFilter;

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void FilterSummar_ClearResults(object sender, EventArgs e)
    {
        if (ClearResults != null)
        {
            ClearResults(sender, e);
        }
    }

    /// <summary>
    /// A GetFilter subscriber is required; without one this throws instead of returning null
    /// parameters.
    /// </summary>
    protected SubjectSearchParameters FilterSummary_GetData()
    {
        if (GetFilter == null)
            throw new Exception("You must provide an event handler for GetFilter");

        return GetFilter();
    }

    protected string GetDaysOverdue(SubjectSearchResult item)
    {
        // DaysOverDue is positive when overdue and negative when not yet due; null gives empty
        // text. For example, 1 gives the one-day overdue text, -1 gives the one-day until-due
        // text, and 5 gives overdue with 5. The values 0 and -3 fall to the last branch as
        // until-due with 0 and 3.
        if (!item.DaysOverDue.HasValue)
            return "";
        else if (item.DaysOverDue == 1 && item.DaysOverDue.HasValue)
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Text, "DaysOverduePartOneDay");
        else if (item.DaysOverDue == -1 && item.DaysOverDue.HasValue)
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Text, "DaysUntilDuePartOneDay");
        else if (item.DaysOverDue > 0 && item.DaysOverDue.HasValue)
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Text, "DaysOverduePart", item.DaysOverDue);
        else
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Text, "DaysUntilDuePart", -1 * item.DaysOverDue);
    }

    protected string GetOverdueDaysClass(SubjectSearchResult item)
    {
        // Only a positive DaysOverDue gets the "urgent3" class; null, zero and negative values get
        // none.
        if (!item.DaysOverDue.HasValue)
            return "";
        else if (item.DaysOverDue > 0 && item.DaysOverDue.HasValue)
            return "urgent3";
        else
            return "";
    }
}
