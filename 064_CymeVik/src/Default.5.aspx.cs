/*
 * Backs a page that lists medications and medication classes from the page data cache. Each delete
 * handler removes the entity through its manager, then drops the matching row from the cached data
 * set and rebinds, so the list updates without a reload. The GetData methods feed the two list
 * controls from that same cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.MedicationsNS;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class Medications_Default : BasePage
{
	/// <summary>
	/// Adds includeHasDataFlag to the shared global parameters used for this page's data cache.
	/// </summary>
	protected override IDictionary GetDataCacheParameters() {
		var parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add("includeHasDataFlag", true);
		return parameters;
	}

	protected void Medication_DeleteItem(int entityId, object sender, EventArgs e) {
		MedicationManager.Delete( entityId );
		// Removing the row and accepting changes keeps the cached list in step with the deleted
		// record, so the rebind below no longer shows it.
		DataSetUtils.DeleteRowAndAcceptChanges( DataCache.GetCachedObject( MedicationDataLoaders.MedicationList ), "MedicationId", entityId );
		MedicationList.ReDataBind();
	}

	protected void MedicationClass_DeleteItem(int entityId, object sender, EventArgs e) {
		MedicationClassManager.Delete( entityId );
		DataSetUtils.DeleteRowAndAcceptChanges( DataCache.GetCachedObject( MedicationDataLoaders.MedicationClassList ), "MedicationClassId", entityId );
		MedicationClassList.ReDataBind();
	}

	protected List<MedicationDataSet.MedicationClassRow> MedicationClassList_GetData() {
		return DataCache.GetCachedObject(MedicationDataLoaders.MedicationClassList).ToList();
	}

	protected List<CymeVik.Data.Xsd.MedicationDataSet.MedicationRow> MedicationList_GetData() {
		return DataCache.GetCachedObject(MedicationDataLoaders.MedicationList).ToList();
	}

	protected void MedicationList_ClearData() {
		DataCache.Remove( MedicationDataLoaders.MedicationList);
	}
}
