/*
 * Popup page for choosing the classes of the cached medication. GetEntity marks the cached class
 * table with the medication's current classes before returning it as a list, so the selector shows
 * them. OnSave writes each selector checkbox state back to the medication, then marks the table
 * again so it reflects the saved choice.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Data;
using CymeVik.Business.MedicationsNS;
using System.Collections.Generic;
using CymeVik.Data.Xsd;

public partial class MedicationClasses_SelectDialog : PopupUpdateEntityBasePage<List<MedicationDataSet.MedicationClassRow>>
{

    #region ListUserControl<List<MedicationTypeRow>> Members

    override public Boolean OnSave()
    {
        var selection = MedicationClassSelector.Selection;
        // Each entry is a class id and whether it is selected; both true and false are passed on,
        // so unchecking removes a class.
        foreach (var entityId in selection.Keys)
        {
            Medication.SetMedicationClass(entityId,selection[entityId]);
        }
        // Runs after the updates so the IsSelected flags in the cached table match the
        // medication's new class set.
        SetSelectedClasses();
        return true;
    }

    override protected IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    override protected List<MedicationDataSet.MedicationClassRow> GetEntity()
    {
        SetSelectedClasses();
        return DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList).ToList<MedicationDataSet.MedicationClassRow>();
    }

    private void SetSelectedClasses()
    {
        // Both GetEntity and OnSave read the class table from the cache with the same loader key,
        // so marking it here affects the list the page binds to.
        Medication.SetIsSelectedInMedicationClassTable(DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList));
    }

    #endregion

    private Medication Medication
    {
        get
        {
            // Reads the medication from the data cache with the extra true argument.
            return DataCache.GetCachedObject<int, int, Medication>(MedicationDataLoaders.Medication, true);
        }
    }

}
