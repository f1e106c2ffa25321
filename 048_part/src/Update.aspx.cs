/*
 * Edits a single medication, new or existing. The entity comes from the data cache, keyed by the
 * medication data loader, with the entity id among the cache parameters. A new entity is placed in
 * the cache first so that the same lookup returns it. On save, form attributes are written back
 * and the entity is passed to the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Business.Medications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using MedicationEntity = CymeVik.Business.Medications.Medication;

public partial class Medications_Update : UpdateEntityBasePage<MedicationEntity>
{
    #region ApplicationVariables

    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile) Context.Profile;

    protected new ASP.global_asax ApplicationInstance => (ASP.global_asax) Context.ApplicationInstance;

    #endregion ApplicationVariables
    #region Events

    public override Boolean OnSave()
    {
        // Save form data
        this.Attributes.Save();

        // Insert or update data.
        MedicationManager.UpdateData(this.Entity);

        // Return true so that the normal save
        // operation is also executed.
        return true;
    }

    #endregion Events

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary dataCacheParameters = ContextManager.Current.GetGlobalParameters();

        dataCacheParameters.Add("medicationId", this.EntityId);

        return dataCacheParameters;
    }

    protected override MedicationEntity GetEntity()
    {
        // Prepare data (will be created on load)
        var prepareMedication = MedicationDataLoaders.Medication;

        // Set entity data when new.
        if (this.IsNewEntity(prepareMedication))
        {
            // The new entity is tied to the signed-in user and customer, both taken from the
            // session's authorization context.
            var medication = new MedicationEntity(this.SessionManager.AuthorizationContext.UserId,
                this.SessionManager.AuthorizationContext.CustomerId);

            // Add data to cache
            this.DataCache.AddCachedObject(prepareMedication, medication);
        }

        // For a new entity this returns the object cached just above.
        return this.DataCache.GetCachedObject<Int32, Int32, MedicationEntity>(prepareMedication, true);
    }
}
