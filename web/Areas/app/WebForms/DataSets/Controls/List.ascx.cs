/*
 * Backs the data set list: GetListView supplies the base list control with the page's list view,
 * the new button redirects to the page for a new data set, and the submit button filters the list
 * through PerformSearch.
 */
using System;

using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;


using CymeVik.Common.Core.Enums;

using CymeVik.Business.Managers;
using CymeVik.Business.DataSets;
using CymeVik.Web.UI.Navigation.Pages;
using System.Web.UI.WebControls;

public partial class DataSets_Controls_List : ListUserControl<DataSet>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
    protected CymeVik.Web.UI.App_Code.DataSetListView ListView;
    protected CymeVik.Web.UI.Controls.Buttons.CopyButton CopyButton;
    protected CymeVik.Web.UI.Controls.Buttons.DeleteButton DeleteButton;

    /// <summary>
    /// The base list control gets its list view here, so this must return the data set list view
    /// declared above.
    /// </summary>
    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView() { return this.ListView; }

    protected void NewDataSetButton_Click(object sender, EventArgs e)
    {
        PageLinks.DataSets.New.UrlCreator().Redirect();
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // Only the data set name is matched against the search text.
        this.PerformSearch(SearchText.Text, ds => TextSearcher.IsMatch(ds.DataSetName));
    }
}
