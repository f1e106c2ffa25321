/*
 * Edit page for a medication group kept in the data cache under the group loader key. GetEntity
 * supplies a new group when creating and the cached one otherwise. Medication deletions change
 * only that cached data set, and OnSave hands the whole entity to the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.DataTableHelpers;
using CymeVik.Web.UI.Security;

public partial class MedicationGroups_Update : UpdateEntityBasePage<MedicationGroup>
{
	public override bool OnSave() {
		MedicationGroupManager.UpdateData(GetEntity());
		return true;
	}

	protected override IDictionary GetDataCacheParameters() {
		var parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add("medicationGroupId", EntityId);
		return parameters;
	}

	protected override MedicationGroup GetEntity() {
		var key = MedicationGroupDataLoaders.MedicationGroup;
		// A new group is created only when no id was given and nothing is cached yet, so postbacks
		// keep working on the same unsaved group.
		if (!EntityId.HasValue && !DataCache.Contains( key ))
			DataCache.AddCachedObject( key, new MedicationGroup( CymeVikPrincipal.Current.UserId, ProjectId.Value ) );

		return DataCache.GetCachedObject( key, createIfMissing: true);
	}

	protected void Medication_DeleteItem(int entityId, object sender, EventArgs e) {
		DataCache.GetCachedObject( MedicationGroupDataLoaders.MedicationGroup ).DeleteMedication( entityId );
		MedicationList.ReDataBind();
	}

	protected List<MedicationGroupDataSet.MedicationGroupMedicationRow> Medication_GetData() {
		// CurrentRows leaves out rows marked deleted, so medications removed by
		// Medication_DeleteItem disappear from the list before the group is saved.
		return GetEntity().DataSet.MedicationGroupMedication.Select("", "", DataViewRowState.CurrentRows).Cast<MedicationGroupDataSet.MedicationGroupMedicationRow>().ToList();
	}
}
