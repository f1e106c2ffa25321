/*
 * Medications overview page with lists of medications and of medication classes, both served from
 * the page data cache. Cache lookups receive the global parameters plus includeHasDataFlag set to
 * true. Delete handlers remove the record through its manager, drop the matching row from the
 * cached table, and then rebind the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Business.MedicationsNS;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.DataLoaders;
using System.Collections;

public class Medications_Default : BasePage
{
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationsButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton MedicationClassesButton;
    protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
    protected Medications_Controls_List MedicationList;
    protected MedicationClasses_Controls_List MedicationClassList;

    protected override IDictionary GetDataCacheParameters()
    {
        var parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("includeHasDataFlag", true);
        return parameters;
    }

    protected void Medication_DeleteItem(int entityId, object sender, EventArgs e)
    {
        MedicationManager.Delete(entityId);
        MedicationDataSet.MedicationDataTable table = this.DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList);
        // Removing the row and accepting changes on the cached table keeps the cache in step with
        // the deletion before the list is rebound.
        DataSetUtils.DeleteRowAndAcceptChanges(table, "MedicationId", entityId);

        MedicationList.ReDataBind();
    }

    protected void MedicationClass_DeleteItem(int entityId, object sender, EventArgs e)
    {
        MedicationClassManager.Delete(entityId);
        MedicationDataSet.MedicationClassDataTable table = this.DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList);
        // Same pattern for classes, matching the cached row on MedicationClassId.
        DataSetUtils.DeleteRowAndAcceptChanges(table, "MedicationClassId", entityId);

        MedicationClassList.ReDataBind();
    }

    protected List<MedicationDataSet.MedicationClassRow> MedicationClassList_GetData()
    {
        return DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList).ToList();
    }

    protected List<MedicationDataSet.MedicationRow> MedicationList_GetData()
    {
        // Reads the same cache entry that Medication_DeleteItem edits, so rows deleted there are
        // not returned here.
        return DataCache.GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(MedicationDataLoaders.MedicationList).ToList();
    }

    protected void MedicationList_ClearData()
    {
        // Drops the cached medication table, so the next read of this cache entry does not return
        // the table held until now.
        DataCache.Remove(MedicationDataLoaders.MedicationList);
    }
}
