/*
 * Searchable medication list whose button resource keys can be set per use, with defaults for the
 * add, delete and cannot-be-deleted texts. Refresh clears the cache and rebinds. Search matches
 * generic name, trade name and export name.
 */
using System;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.ListViews;

public partial class Medications_Controls_List : ListUserControl<MedicationDataSet.MedicationRow>
{
	private string _addButtonResourceKey = "AddMedication";
	private string _deleteButtonResourceKey = "Delete";
	private string _cannotBeDeletedResourceKey = "CannotBeDeleted";

	public string AddButtonResourceKey
	{
		get { return _addButtonResourceKey; }
		set { _addButtonResourceKey = value; }
	}

	public string CannotBeDeletedResourceKey {
		get { return _cannotBeDeletedResourceKey; }
		set {
			_cannotBeDeletedResourceKey = value;
		}
	}

	public string DeleteButtonResourceKey {
		get { return _deleteButtonResourceKey; }
		set {
			_deleteButtonResourceKey = value;
		}
	}
	public bool AllowImport { get {
        // ViewState keeps the flag across postbacks; if it was never set, import is off.
        object storedValue = this.ViewState["AllowImport"];
        return (storedValue == null ? false : (bool)storedValue);
    } set { this.ViewState["AllowImport"] = value; } }

	public override ListViewDecorator GetListView() {
		return ListView;
	}

	protected void RefreshButton_Click( object sender, EventArgs e ) {
		// Clearing the cache before rebinding keeps the rebind from reusing the cached list.
		ClearCache();
		ReDataBind();
	}

	protected void SubmitButton_Click(object sender, EventArgs e) {
		PerformSearch(SearchText.Text, m => TextSearcher.IsMatch(m.GenericName, m.TradeName, m.DataExportName));
	}
}
