/*
 * Backs a popup where medication classes are checked or unchecked for the medication held in the
 * page's data cache. On load, the cached class table is flagged with the medication's current
 * classes and returned as a row list. On save, each selector entry is applied to the medication
 * and the flags are recomputed from it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Medications;
using CymeVik.Common.Security;
using CymeVik.Common.Core.Business;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.RulesEngine.Rules.Rule;
using CymeVik.RulesEngine.UIRules.GenericValidatorRules;
using CymeVik.Util;
using CymeVik.Web.UI.Core.UserControls;

public partial class MedicationClasses_SelectDialog : PopupUpdateEntityBasePage<List<MedicationDataSet.MedicationClassRow>>
{
    /// <summary>
    /// Looked up in the data cache on each access; the page keeps no reference of its own.
    /// </summary>
    CymeVik.Business.Medications.Medication Medication { get { return DataCache.GetCachedObject<int, int, CymeVik.Business.Medications.Medication>(MedicationDataLoaders.Medication, true); } }
    public override bool OnSave()
    {
        IDictionary<int, bool> selection = MedicationClassSelector.Selection;
        foreach (int key in selection.Keys)
        {
            Medication.SetMedicationClass(key, selection[key]);
        }

        // Re-flags the cached class table so it matches the changes just applied to the
        // medication.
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
        return DataCache.GetCachedObject<int,MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList).ToList();
    }

    private void SetSelectedClasses()
    {
        Medication.SetIsSelectedInMedicationClassTable(DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList));
    }
}
