/*
 * Edits one medication's attributes. Save copies the form's trade name, generic name, description,
 * export code and unit of measure onto Entity. Validate first rejects a trade name already used by
 * another medication of the customer, then runs the base validation. The code validator checks the
 * export code against the customer's other exportable entities, reading the medication from the
 * session data cache through GetEntity.
 */
using CymeVik.Business;
using CymeVik.Business.Medications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Medications_Controls_Attributes : UpdateEntityUserControl<CymeVik.Business.Medications.Medication>
{
    /// <summary>
    /// Saves this instance.
    /// </summary>
    public override void Save()
    {
        // Only assigns fields on Entity; nothing in this method writes to storage.
        CymeVik.Business.Medications.Medication medication = Entity;
        medication.TradeName = TradeName.Text;
        medication.GenericName = GenericName.Text;
        medication.Description = Description.Text;
        // The Code box feeds DataExportName, the value the code validator checks for uniqueness.
        medication.DataExportName = Code.Text;
        medication.UnitOfMeasure = UnitOfMeasure.SelectedValue;
    }

    /// <summary>
    /// Gets the entity.
    /// </summary>
    /// <returns></returns>
    protected CymeVik.Business.Medications.Medication GetEntity()
    {
        return SessionManager.DataCache.GetCachedObject<int, int, CymeVik.Business.Medications.Medication>(MedicationDataLoaders.Medication);
    }

    /// <summary>
    /// Handles the ValidateCodeUnique event of the CodeValidator control.
    /// </summary>
    /// <param name="code">The code.</param>
    /// <returns></returns>
    protected CodeMatchResult CodeValidator_ValidateCodeUnique(string code)
    {
        var medication = GetEntity();

        int customerId = medication.CustomerId;
        // Passing this medication's own id excludes it, so keeping its current code is not
        // reported as a duplicate.
        int excludeMedicationId = medication.MedicationId;

        return EntityManager.DoesDataExportNameExist(customerId, null, null, excludeMedicationId, DataSetExportableEntityType.Medication, code);

    }

    /// <summary>
    /// Validates this instance.
    /// </summary>
    /// <returns></returns>
    public override bool Validate()
    {
        // Entity.MedicationId excludes the medication being edited, as the code check does.
        bool tradeNameExists = MedicationManager.DoesTradeNameExist(CustomerId, Entity.MedicationId, TradeName.Text);

        if (tradeNameExists)
        {
            // The failure is added to Page.Validators with the entered name, and base.Validate is
            // skipped.
            Page.Validators.Add(new FailedValidation("DuplicateTradeNameNotAllowed", TradeName.Text));
            return false;
        }

        return base.Validate();
    }
}
