/*
 * Lists output interval groups and lets the user narrow the list by a search text. GetListView
 * hands the base class its list view. The submit handler passes the typed text to PerformSearch
 * with a predicate that matches it against each group's IntervalGroupName.
 */
using System;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.Intervals;
using CymeVik.Business.Managers;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Input.DataBound;

/// <summary>
/// ListViewControl for the OutputIntervalGroup entities.
/// </summary>
public class OutputIntervalGroups_Controls_List : ListUserControl<OutputIntervalGroup>
{
    #region Controls
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
    protected CymeVik.Web.UI.App_Code.OutputIntervalGroupListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
    #endregion

    #region Methods
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    /// <summary>
    /// Performs the Search when the submit button gets pressed.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // Only IntervalGroupName is tested, so other group fields never affect the search result.
        PerformSearch(SearchText.Text, oig => TextSearcher.IsMatch(oig.IntervalGroupName));
    }
    #endregion
}
