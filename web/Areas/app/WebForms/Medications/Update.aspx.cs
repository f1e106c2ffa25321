/*
 * Loads or creates the medication being edited and keeps it in the page's data cache under the
 * medication loader. GetEntity builds a new Medication for the current user and customer when the
 * page is for a new entity, and otherwise returns the cached or loaded one. OnSave copies the
 * attribute fields into that entity, persists it and then refreshes the medication class list.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;
using System.Collections;

/// <summary>
/// Summary description for Update.
/// </summary>
public class Medications_Update : UpdateEntityBasePage<Medication>
{
    #region Controls
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationClassesButton;
    protected Medications_Controls_Attributes Attributes;
    protected Medications_Controls_MedicationClassList MedicationClassList;
    #endregion

    #region Methods

    /// <summary>
    /// Attributes.Save must run first so that UpdateData persists the user's edits; the class list
    /// is rebound only after the save. The method always returns true.
    /// </summary>
    public override bool OnSave()
    {
        Attributes.Save();
        MedicationManager.UpdateData(this.Entity);
        MedicationClassList.ReDataBind();
        
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // IDictionary.Add throws if the global parameters already hold a "medicationId" key.
        parameters.Add("medicationId", this.EntityId);
        return parameters;
    }

    protected override Medication GetEntity()
    {
        var dataLoader = MedicationDataLoaders.Medication;

        // Seeding the cache under the loader key means the GetCachedObject call below returns this
        // new medication instead of loading one.
        if (IsNewEntity(dataLoader))
        {
            var newMedication = new Medication(CymeVikPrincipal.Current.UserId, CymeVikPrincipal.Current.Session.CustomerId);
            this.DataCache.AddCachedObject(dataLoader, newMedication);
        }

        return this.DataCache.GetCachedObject(dataLoader, true);
    }
    #endregion
}
