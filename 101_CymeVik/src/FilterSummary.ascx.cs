/*
 * The summary's clear button turns off the subject search and then raises ClearResults for the
 * host page.
 */
using System;
using CymeVik.Business.Subjects;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;

public partial class Subjects_Controls_FilterSummary : EntityUserControl<SubjectSearchParameters>
{
    public event EventHandler<EventArgs> ClearResults;

    protected void ClearSearchResultsButton_Click(object sender, EventArgs e)
    {
        ContextManager.Current.PerformSubjectSearch = false;

        if (ClearResults != null)
        {
            ClearResults(sender, e);
        }
    }
}
