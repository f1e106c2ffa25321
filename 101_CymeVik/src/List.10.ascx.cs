/*
 * Lists output interval groups and filters them by a search over each group's name.
 */
using System;
using System.Web.UI;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;

public class OutputIntervalGroups_Controls_List : CymeVik.Web.UI.Core.ListUserControl<OutputIntervalDataSet.OutputIntervalGroupRow>
{
	protected TextBox SearchText;
	protected OutputIntervalGroupListView ListView;
	protected CopyButton CopyButton;
	protected DeleteButton DeleteButton;

	public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
	{
		return ListView;
	}

	protected void SubmitButton_Click(object sender, EventArgs e)
	{
		// The lambda is the per-row match: only groups whose IntervalGroupName matches the typed
		// search text stay in the list.
		PerformSearch(SearchText.Text, oig => TextSearcher.IsMatch(oig.IntervalGroupName));
	}
}
