/*
 * Shows the medication classes linked to the current medication by joining the cached class list
 * with the medication's class links. Deleting an entry calls SetMedicationClass with false on the
 * entity and rebinds, and Continue marks the control dirty before rebinding.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public partial class Medications_Controls_MedicationClassList : EntityUserControl<Medication>
{
	protected List<MedicationDataSet.MedicationClassRow> ClassList => DataCache.GetCachedObject( MedicationDataLoaders.MedicationClassList ).ToList();

	protected void MedicationClassList_DeleteItem(int entityid, object sender, EventArgs e) {
		Entity.SetMedicationClass( entityid, false );
		MedicationClassList.ReDataBind();
	}

	protected List<MedicationDataSet.MedicationClassRow> MedicationClassList_GetData() {
		var classes = ClassList;
		// CurrentRows skips links marked deleted; the join keeps the class list order and repeats
		// a class once for each matching link.
		var meds = (MedicationDataSet.MedicationClassMedicationRow[])Entity.DataSet.MedicationClassMedication.Select( "", "", DataViewRowState.CurrentRows );
		return classes.Join( meds, mc => mc.MedicationClassId, mcm => mcm.MedicationClassId, ( mc, mcm ) => mc ).ToList();
	}

	protected void ContinueButton_Click( object sender, EventArgs e ) {
		ForceDirty();
		ReDataBind();
	}
}
