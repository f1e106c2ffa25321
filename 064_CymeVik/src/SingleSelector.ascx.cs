/*
 * Searchable medication picker: rows are filtered by the search text against generic and trade
 * names, and choosing a row raises Selected with that row's medication id. DataBind and the search
 * button both run the same search.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Text;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

public partial class Medications_Controls_SingleSelector : ListUserControl<MedicationDataSet.MedicationRow>
{
	public event EventHandler<MedicationSingleSelectorEventArgs> Selected;
	protected string[] SearchTerms { get; private set; }
	public override void DataBind() {
		PerformSearch();
	}

	public override ListViewDecorator GetListView() {
		return ListView;
	}

	protected void MedicationListView_ItemCommand(object sender, ListViewCommandEventArgs e) {
		// Only the SelectItem command is handled, and nothing is raised when Selected has no
		// subscribers.
		if (e.CommandName == "SelectItem" && Selected != null) {
			var medicationId = ListView.GetDataKey<int>(e.Item, 0);
			Selected.Invoke(sender, new MedicationSingleSelectorEventArgs(medicationId) );
		}
	}

	protected void SubmitButton_Click( object sender, EventArgs e ) {
		PerformSearch();
	}

	private void PerformSearch() {
		var searcher = new TextSearcher( SearchText.Text, true );
		SearchTerms = searcher.SearchTerms;
		// The filter is deferred and runs when the list view binds on the next line.
		ListView.DataSource = List.Where( m => searcher.IsMatch( m.GenericName, m.TradeName ) );
		ListView.DataBind();
	}
}
