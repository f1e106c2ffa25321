/*
 * Lists output intervals by handing its list view control to the base list control, and builds
 * client script that opens a page in a dialog.
 */
using CymeVik.Business.Intervals;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using System;

public class OutputIntervals_Controls_List : ListUserControl<OutputInterval>
{
    protected CymeVik.Web.UI.Controls.Buttons.NewButton NewButton;
    protected CymeVik.Web.UI.App_Code.OutputIntervalListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;
    protected CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;

    public override ListViewDecorator GetListView()
    { return this.ListView; }

    protected string GetOpenDialogCode(string url)
    {
        // For url "x.aspx" the script opens that page in the dialog, hides the dialog's title-bar
        // close link, and returns false so the clicked element does not also navigate.
        return string.Format("_dialog.openDialog('{0}'); $('a.ui-dialog-titlebar-close', _dialog.dialog.parent()).hide(); return false;", url);
    }

    protected void RefreshButton_Click(object sender, EventArgs e)
    { }
}
