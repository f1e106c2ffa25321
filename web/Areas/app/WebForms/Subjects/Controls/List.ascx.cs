/*
 * Shows subject search results and hands its list view to the ListUserControl base through
 * GetListView. The host page supplies the search parameters through the GetFilter event and
 * receives clear requests through the ClearResults event. The two helpers turn each row's
 * DaysOverDue into localized text and a CSS class.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

public partial class Subjects_Controls_List : CymeVik.Web.UI.Core.ListUserControl<SubjectSearchResult>
{   
    protected CymeVik.Web.UI.App_Code.SubjectSearchResultListView ListView;

    #region Delegates

    public event EventHandler<EventArgs> ClearResults;

    /// <summary>
    /// FilterSummary_GetData throws if this event has no handler.
    /// </summary>
    public event GetDataDelegate<SubjectSearchParameters> GetFilter;

    #endregion
  
    #region Overrides

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The original sender is passed on, and without subscribers the request is dropped.
    /// </summary>
    protected void FilterSummar_ClearResults(object sender, EventArgs e)
    {
        if (ClearResults != null)
        {
            ClearResults(sender, e);
        }
    }
    
    protected SubjectSearchParameters FilterSummary_GetData()
    {
        if (GetFilter == null)
        {
            throw new Exception("You must provide an event handler for GetFilter");
        }

        return GetFilter();
    }

    /// <summary>
    /// A positive DaysOverDue means days late and a negative one means days until due, with
    /// singular labels for 1 and -1. Example: 3 gives "DaysOverduePart" with 3, -4 gives
    /// "DaysUntilDuePart" with 4, 0 falls through to "DaysUntilDuePart" with 0, and null gives an
    /// empty string.
    /// </summary>
    protected string GetDaysOverdue(SubjectSearchResult item)
    {
        if (!item.DaysOverDue.HasValue)
        {
            return string.Empty;
        }

        if (item.DaysOverDue == 1 && item.DaysOverDue.HasValue)
        {
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "DaysOverduePartOneDay");
        }

        if (item.DaysOverDue == -1 && item.DaysOverDue.HasValue)
        {
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "DaysUntilDuePartOneDay");
        }
        if (item.DaysOverDue > 0 && item.DaysOverDue.HasValue)
        {
            return ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "DaysOverduePart",
                                                               item.DaysOverDue);
        }
        // The sign is flipped so the text shows a positive day count.
        return ApplicationContext.ResourceProvider.GetText(ResourceType.Label, "DaysUntilDuePart",
                                                           -1 * (item.DaysOverDue ?? null));
    }

    /// <summary>
    /// Only rows with a positive DaysOverDue get "urgent3", while zero, negative and null values
    /// get no class.
    /// </summary>
    protected string GetOverdueDaysClass(SubjectSearchResult item)
    {
        if (!item.DaysOverDue.HasValue)
        {
            return string.Empty;
        }

        if (item.DaysOverDue > 0 && item.DaysOverDue.HasValue)
        {
            return "urgent3";
        }

        return string.Empty;
    }

    #endregion
}
