/*
 * Searchable list of medication groups, matching the search text against name, description and
 * export name.
 */
using System;
using System.ComponentModel;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

public partial class MedicationGroups_Controls_List : ListUserControl<MedicationGroupDataSet.MedicationGroupRow>
{
	public override ListViewDecorator GetListView() {
		return ListView;
	}

	protected void SubmitButton_Click(object sender, EventArgs e) {
		// A null description is searched as an empty string, so groups without one can still match
		// on their other fields.
		PerformSearch(SearchText.Text, mg => TextSearcher.IsMatch(mg.MedicationGroupName, mg.IsDescriptionNull() ? "" : mg.Description, mg.DataExportName));
	}
}
