/*
 * Lists the output intervals of a group, exposing its list view to the base list control and
 * building the client script that opens an edit dialog.
 */
using System;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Controls.ListViews;

public class OutputIntervals_Controls_List : CymeVik.Web.UI.Core.ListUserControl<OutputIntervalDataSet.OutputIntervalRow>
{
	protected NewButton NewButton;
	protected OutputIntervalListView ListView;
	protected DeleteButton DeleteButton;
	protected CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}

	protected string GetOpenDialogCode(string url)
	{
		// For url "Edit.aspx" this yields "_dialog.openDialog('Edit.aspx'); return false;". The
		// trailing return false stops the element's normal postback or navigation.
		return String.Format("_dialog.openDialog('{0}'); return false;", url);
	}

	protected void RefreshButton_Click(object sender, EventArgs e)
	{
	}
}
