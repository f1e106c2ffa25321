/*
 * Popup dialog that offers the customer's medications not yet in the medication group being
 * edited, and adds the one the user picks. The candidate list is built once and kept in DataCache.
 * Each selection adds the medication to the cached group, validates the page, continues the popup
 * and drops the chosen row from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Medications;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

using CymeVik.Common.Core;
public partial class MedicationGroups_SelectMedicationDialog : PopupDialogBasePage
{
    #region  Properties

    protected List<MedicationDataSet.MedicationRow> Medications
    {
        get
        {
            const string metadataKey = "Medications";
            // The filtered list is built only on first access and later calls reuse the cached
            // list, so the group's membership is read just once.
            if (!DataCache.Contains(metadataKey))
            {
                List<int> existingMedicationIds = MedicationGroup.DataSet.MedicationGroupMedication.Select(m => m.MedicationId).ToList();
                List<MedicationDataSet.MedicationRow> rows = MedicationManager.SelectListData(CustomerId, false).ToList();
                // Example: if the group already holds ids 3 and 7 and the customer has medications
                // 3, 5 and 7, the cached list keeps only 5.
                rows = rows.Where(r => !existingMedicationIds.Contains(r.MedicationId)).ToList();
                DataCache.AddCachedObject(metadataKey, rows);
            }
            return DataCache.GetCachedObject<List<MedicationDataSet.MedicationRow>>(metadataKey);
        }
    }

    protected MedicationGroup MedicationGroup
    {
        get
        {
            return DataCache.GetCachedObject<int, int, MedicationGroup>(MedicationGroupDataLoaders.MedicationGroup, true);
        }
    }

    #endregion

    protected List<MedicationDataSet.MedicationRow> Selector_GetData()
    {
        return Medications;
    }

    protected void SelectMedicationButton_Click(object sender, EventArgs e)
    {
    }

    protected void Selector_Selected(object sender, MedicationSingleSelectorEventArgs e)
    {
        // The row is looked up in the same cached list the selector was bound to, so its trade and
        // generic names come from there.
        MedicationDataSet.MedicationRow medicationRow = Medications.Where(m => m.MedicationId == e.MedicationId).SingleOrDefault();
        MedicationGroup.AddMedication(e.MedicationId, medicationRow.TradeName, medicationRow.GenericName);
        Page.Validate();
        PopupSubmitContinue();
        // Because the cached list is not rebuilt, removing the chosen row here is what stops it
        // being offered again.
        Medications.Remove(medicationRow);
    }

    protected override bool OnSubmit()
    {
        return true;
    }
}
