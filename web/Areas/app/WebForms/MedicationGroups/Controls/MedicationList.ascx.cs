/*
 * Lists the medications of a medication group and writes edited multipliers straight back to the
 * matching rows.
 */
using System;
using System.Linq;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;

public partial class MedicationGroups_Controls_MedicationList : CymeVik.Web.UI.Core.ListUserControl<MedicationGroupDataSet.MedicationGroupMedicationRow>
{
	public override ListViewDecorator GetListView() {
		return ListView;
	}

	protected void Multiplier_TextChanged(object sender, EventArgs e) {
		var textBox = (CymeVik.Web.UI.Controls.Input.Generic.TextBox)sender;
		// Each multiplier text box carries its row's medication id in ItemData, which picks the
		// row to update; the entered text is then converted to a double.
		var medicationId = TypeConvert.ChangeType<int>(textBox.ItemData);
		List.Where( mg => mg.MedicationId == medicationId ).SingleOrDefault().Multiplier = TypeConvert.ChangeType<double>( textBox.Text );
	}

	protected void RefreshButton_Click( object sender, EventArgs e ) {
		// do nothing... it's just to give us a postback to get the database
	}
}
