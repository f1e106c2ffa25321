/*
 * Backs the page that edits or creates one medication class. The page's entity id goes into the
 * data cache parameters so the cached entity is loaded for that id. When there is no id, a new
 * class owned by the current user and customer is created, cached once and reused on later
 * requests. Saving copies the attribute control's values into the entity before it is persisted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Medications;
using CymeVik.Util;
using CymeVik.Common.Security;
using CymeVik.Common.Core.Business;
using CymeVik.RulesEngine.Rules.Rule;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.RulesEngine.UIRules.GenericValidatorRules;

public partial class MedicationClasses_Update : CymeVik.Web.UI.Core.UpdateEntityBasePage<MedicationClass>
{
    public override bool OnSave()
    {
        ((UpdateEntityUserControl<MedicationClass>)Attributes).Save(); MedicationClassManager.UpdateData((MedicationClass)base.Entity);
        return true;
    }
    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dataCacheParameters = CymeVik.Web.UI.Core.ContextManager.Current.GetGlobalParameters();
        dataCacheParameters.Add("medicationClassId", this.EntityId);
        return dataCacheParameters;
    }
    protected override MedicationClass GetEntity()
    {
        MedicationClass entity;
        // The cache check stops a new entity created on an earlier request from being replaced and
        // losing its edits.
        if (!this.EntityId.HasValue && !this.DataCache.Contains(MedicationClasses_Update.DataCacheKey))
        {
            entity = new MedicationClass(this.SessionManager.AuthorizationContext.UserId, this.SessionManager.AuthorizationContext.CustomerId);

            this.DataCache.AddCachedObject(MedicationClasses_Update.DataCacheKey, entity);
        }
        return this.DataCache.GetCachedObject<int,int,MedicationClass>(MedicationClasses_Update.DataCacheKey, true);
    }

    static MedicationClasses_Update()
    {
       MedicationClasses_Update.DataCacheKey = MedicationDataLoaders.MedicationClass;
    }
}
