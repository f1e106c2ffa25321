/*
 * Medication picker that filters the control's medication list by search text and raises Selected
 * when a row is chosen. DataBind and the submit button both route to PerformSearch. PerformSearch
 * stores the parsed search terms for the markup and binds the matching rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

public class Medications_Controls_SingleSelector : ListUserControl<MedicationDataSet.MedicationRow>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox SearchText;
    protected CymeVik.Web.UI.App_Code.MedicationListView ListView;

    public event EventHandler<MedicationSingleSelectorEventArgs> Selected;
    protected string[] SearchTerms { get; private set; }

    public override void DataBind()
    {
        PerformSearch();
    }

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    protected void MedicationListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Only the SelectItem command is handled, and only when Selected has a subscriber. The
        // first data key of the clicked item is read as an int and passed in the event args.
        if (e.CommandName == "SelectItem")
            if (Selected != null)
            {
                int itemIndex = ListView.GetDataKey<int>(e.Item, 0);
                Selected(sender, new MedicationSingleSelectorEventArgs(itemIndex));
            }
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        PerformSearch();
    }

    private void PerformSearch()
    {
        TextSearcher searcher = new TextSearcher(SearchText.Text, true);
        // Exposed to the markup so the rendered rows can use the same terms the filter used.
        SearchTerms = searcher.SearchTerms;

        // Where is deferred, so the match test against GenericName and TradeName runs while the
        // list view binds on the next line.
        ListView.DataSource = List.Where(m => searcher.IsMatch(m.GenericName, m.TradeName));
        ListView.DataBind();
    }
}
