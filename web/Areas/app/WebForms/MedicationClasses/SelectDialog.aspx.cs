/*
 * Lets the user tick medication classes for the cached medication in a popup. Loading marks each
 * cached class row as selected or not for that medication and returns the rows as a list. Saving
 * passes every checkbox state from the selector to the medication, then re-marks the cached rows
 * so they match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;


public class MedicationClasses_SelectDialog : PopupUpdateEntityBasePage<List<MedicationDataSet.MedicationClassRow>>
{
    #region Protected variables

    protected MedicationClasses_Controls_Selector MedicationClassSelector;

    #endregion

    #region Read-only properties

    private Medication Medication
    {
        get
        {
            // The property queries the data cache on each access, so the save loop below calls the
            // cache once per class.
            return DataCache.GetCachedObject<int, int, Medication>(MedicationDataLoaders.Medication, true);
        }
    }

    #endregion

    #region Overridable methods

    public override bool OnSave()
    {
        IDictionary<int, bool> selection = MedicationClassSelector.Selection;

        foreach (int medicationClassId in selection.Keys)
        {
            // Unticked classes are passed too, with false, so the medication gets the full
            // selection state and not only additions.
            Medication.SetMedicationClass(medicationClassId, selection[medicationClassId]);
        }

        // Refresh the list
        SetSelectedClasses();

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override List<MedicationDataSet.MedicationClassRow> GetEntity()
    {
        SetSelectedClasses();
        return DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList).ToList();
    }

    private void SetSelectedClasses()
    {
        Medication.SetIsSelectedInMedicationClassTable(
            DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList));
    }
    #endregion

}
