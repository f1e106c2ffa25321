/*
 * Popup that lists the customer's medications not yet in the cached medication group and adds the
 * one picked. The list of candidates is built once and cached under a fixed name, excluding
 * medications already in the group through link rows not marked deleted. Picking a medication adds
 * it to the group, validates the page, continues the popup and drops it from the candidate list.
 * MedicationSingleSelectorEventArgs carries the picked id.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Business.MedicationsNS;
using System.Collections.Generic;
using CymeVik.Business;

public partial class MedicationGroups_SelectMedicationDialog : PopupDialogBasePage
{
    protected MedicationGroup MedicationGroup
    {
        get
        {
            return DataCache.GetCachedObject<int, int, MedicationGroup>(MedicationGroupDataLoaders.MedicationGroup, true);
        }
    }

    protected List<MedicationDataSet.MedicationRow> Medications
    {
        get
        {
            // Built only when the cache has no entry under this name; later reads return the
            // cached list, so group changes made elsewhere do not rebuild it.
            if (!DataCache.Contains(@"Medications"))
            {
                // Rows marked deleted are skipped, so a medication removed from the group earlier
                // can be offered again.
                List<int> existingMedicationIds = MedicationGroup.DataSet.MedicationGroupMedication.Where(m => m.RowState != DataRowState.Deleted).Select(m => m.MedicationId).ToList();
                // Loads the customer's medications with the false flag, then filters by the ids
                // collected above.
                var medications= MedicationManager.SelectListData(CustomerId, false).ToList<MedicationDataSet.MedicationRow>();
                medications = medications.Where(r => !existingMedicationIds.Contains(r.MedicationId)).ToList();
                DataCache.AddCachedObject(@"Medications", medications);
            }
            return DataCache.GetCachedObject<List<MedicationDataSet.MedicationRow>>(@"Medications");
        }
    }

    protected List<MedicationDataSet.MedicationRow> Selector_GetData()
    {
        return Medications;
    }

    protected void SelectMedicationButton_Click(object sender, EventArgs e)
    {
    }

    protected void Selector_Selected(object sender, MedicationSingleSelectorEventArgs e)
    {
        // SingleOrDefault finds the picked medication in the candidate list by id.
        var medication = Medications.Where(m => m.MedicationId == e.MedicationId).SingleOrDefault();
        // The group stores the trade and generic name with the id.
        MedicationGroup.AddMedication(e.MedicationId,medication.TradeName,medication.GenericName);
        Page.Validate();
        PopupSubmitContinue();
        // Removes the row from the list that Medications returns, after the popup has been told to
        // continue.
        Medications.Remove(medication);
    }

    protected override Boolean OnSubmit()
    {
        return true;
    }
}

public class MedicationSingleSelectorEventArgs:EventArgs
{
    /// <summary>
    /// The setter is private, so the id is fixed by the constructor.
    /// </summary>
    public int MedicationId { get; private set; }

    public MedicationSingleSelectorEventArgs(int medicationId)
    {
        MedicationId = medicationId;
    }

}
