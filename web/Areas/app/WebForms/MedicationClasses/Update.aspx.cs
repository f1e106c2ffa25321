/*
 * Edit page for a medication class. GetEntity returns the cached class and, when there is no id,
 * first caches an empty one for the current user and customer. OnSave copies the attribute
 * control's input into the entity before the manager stores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public partial class MedicationClasses_Update : UpdateEntityBasePage<MedicationClass>
{
	private static readonly Function<int, int, MedicationClass> DataCacheKey = MedicationDataLoaders.MedicationClass;

	public override bool OnSave() {
		// This must run before UpdateData so that the form values are already in the entity being
		// saved.
		Attributes.Save();
		MedicationClassManager.UpdateData(Entity);
		return true;
	}
	
	protected override IDictionary GetDataCacheParameters() {
		var parameters = ContextManager.Current.GetGlobalParameters();
		parameters.Add("medicationClassId", EntityId);
		return parameters;
	}

	protected override MedicationClass GetEntity() {
		if (!EntityId.HasValue && !DataCache.Contains( DataCacheKey )) {
			var entity  = new MedicationClass( CymeVikPrincipal.Current.UserId, CymeVikPrincipal.Current.Session.CustomerId );
			DataCache.AddCachedObject( DataCacheKey, entity);
		}

		return DataCache.GetCachedObject( DataCacheKey, mustExist: true);
	}
}
