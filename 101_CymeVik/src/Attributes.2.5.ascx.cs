/*
 * Medication attribute form that copies its input fields onto the medication entity and checks two
 * uniqueness rules before the base validation runs. Save only writes values into the entity and
 * persists nothing. Validate rejects a trade name that is already in use.
 * CodeValidator_ValidateCodeUnique checks the export code against the medication read from the
 * session data cache.
 */
using System;
using CymeVik.Business;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;

public partial class Medications_Controls_Attributes : UpdateEntityUserControl<Medication>
{

    #region UpdateUserControl<EntityTypeBusinessObject> Members

    /// <summary>
    /// The Code input maps to DataExportName, and the unit of measure comes from a selection list's
    /// SelectedValue rather than free text.
    /// </summary>
    public override void Save()
    {
        Medication medication = Entity;
        medication.TradeName = TradeName.Text;
        medication.GenericName = GenericName.Text;
        medication.Description = Description.Text;
        medication.DataExportName = Code.Text;
        medication.UnitOfMeasure = UnitOfMeasure.SelectedValue;
    }

    protected Medication GetEntity()
    {
        return SessionManager.DataCache.GetCachedObject<int, int, Medication>(MedicationDataLoaders.Medication);
    }

    /// <summary>
    /// Passes the customer and id of the cached medication, plus the typed code, and returns the
    /// manager's match result unchanged.
    /// </summary>
    protected CodeMatchResult CodeValidator_ValidateCodeUnique(string code)
    {
        Medication medication = GetEntity();
        Int32 customerId = medication.CustomerId;
        Int32 medicationId = medication.MedicationId;
        return EntityManager.DoesDataExportNameExist(customerId,null,null,medicationId,DataSetExportableEntityType.Medication,code);
    }

    public override bool Validate()
    {
        // Checks the trade name within the current customer, passing this medication's id along
        // with the typed name.
        var isDuplicate = MedicationManager.DoesTradeNameExist(CustomerId, Entity.MedicationId, TradeName.Text);
        if (isDuplicate)
        {
            // The failure is added to the page's validators with a resource key and the trade name
            // as its format argument; the base validators are then skipped for this request.
            Page.Validators.Add(new FailedValidation("DuplicateTradeNameNotAllowed", new object[] { TradeName.Text }));
            return false;
        }
        else
        {
            return base.Validate();
        }
    }

    #endregion
}
