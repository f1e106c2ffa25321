/*
 * List control for data sets, with a button that opens the new data set page and a search that
 * keeps data sets whose name matches the typed text.
 */
using System;
using CymeVik.Business.DataSets;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;

public partial class DataSets_Controls_List : ListUserControl<DataSet>
{
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void NewDataSetButton_Click( object sender, EventArgs e )
    {
        PageLinks.DataSets.New.UrlCreator().Redirect();
    }

    protected void SubmitButton_Click( object sender, EventArgs e )
    {
        PerformSearch( SearchText.Text, ds => TextSearcher.IsMatch( ds.DataSetName ) );
    }
}
