/*
 * Popup dialog for picking medications to add to the medication group held in the data cache. The
 * candidate list is built once and cached under "Medications", leaving out medications already in
 * the group. Each pick adds the medication to the group, then removes it from the candidate list
 * so it is not offered again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class MedicationGroups_SelectMedicationDialog : PopupDialogBasePage
{
	protected MedicationGroup MedicationGroup => DataCache.GetCachedObject(MedicationGroupDataLoaders.MedicationGroup, createIfMissing: true);

	protected List<MedicationDataSet.MedicationRow> Medications {
		get {
			if (!DataCache.Contains("Medications")) {
				List<MedicationDataSet.MedicationRow> medications;
				// Rows marked Deleted are ignored, so a medication removed from the group earlier
				// becomes selectable again.
				var existingMedications = MedicationGroup.DataSet.MedicationGroupMedication.Where( m => m.RowState != DataRowState.Deleted ).Select( m => m.MedicationId ).ToList();
				medications = MedicationManager.SelectListData( CustomerId, false ).ToList();
				medications = medications.Where( r => !existingMedications.Contains( r.MedicationId ) ).ToList();

				DataCache.AddCachedObject( "Medications", medications );
			}
			return DataCache.GetCachedObject<List<MedicationDataSet.MedicationRow>>( "Medications" );
		}
	}

	protected List<MedicationDataSet.MedicationRow> Selector_GetData() {
		return Medications;
	}

	protected void SelectMedicationButton_Click(object sender, EventArgs e)
	{

	}

	protected void Selector_Selected(object sender, MedicationSingleSelectorEventArgs e) {
		// Looks the picked row up by id so its trade and generic names can be copied into the
		// group.
		var medication = Medications.Where( m => m.MedicationId == e.MedicationId ).SingleOrDefault();
		MedicationGroup.AddMedication( e.MedicationId, medication.TradeName, medication.GenericName );
		Page.Validate();
		PopupSubmitContinue();

		Medications.Remove( medication );
	}

	protected override bool OnSubmit() {
		return true;
	}
}
