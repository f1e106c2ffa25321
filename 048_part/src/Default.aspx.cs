/*
 * Serves a page that lists medications and medication classes from the page's data cache and lets
 * the user delete either kind. Each delete handler removes the entity through its manager, then
 * drops the matching row from the cached table and rebinds the list, so the display updates
 * without rebuilding the table. The list data methods read the same cached tables that the
 * handlers edit. The cache parameters are the shared global parameters plus one flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Medications;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Core;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.DataLoaders;

public partial class Medications_Default : BasePage
{
    #region ApplicationVariables

    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile)Context.Profile;

    protected new ASP.global_asax ApplicationInstance => (ASP.global_asax)Context.ApplicationInstance;

    #endregion ApplicationVariables
    #region Functions

    protected override IDictionary GetDataCacheParameters()
    {
        // The global parameters are extended rather than replaced, so the data loaders still get
        // the shared context values alongside includeHasDataFlag.
        IDictionary dataCacheParameters = ContextManager.Current.GetGlobalParameters();

        dataCacheParameters.Add("includeHasDataFlag", true);

        return dataCacheParameters;
    }

    #endregion Functions
    #region Events

    protected void Medication_DeleteItem(int entityId, object sender, EventArgs e)
    {
        MedicationManager.Delete(entityId);

        MedicationDataSet.MedicationDataTable dataTable = this.DataCache
            .GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(
                    MedicationDataLoaders.MedicationList);

        // The row is found by its MedicationId key; removing it from the cached table keeps the
        // list in step with the deleted record, and the rebind that follows shows the change.
        DataSetUtils.DeleteRowAndAcceptChanges(dataTable,
            "MedicationId",
            entityId);

        this.MedicationList.ReDataBind();
    }

    protected void MedicationClass_DeleteItem(int entityId, object sender, EventArgs e)
    {
        MedicationClassManager.Delete(entityId);

        MedicationDataSet.MedicationClassDataTable dataTable = this.DataCache
            .GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(
                MedicationDataLoaders.MedicationClassList);

        // Same pattern as the medication delete, keyed on MedicationClassId in the cached class
        // table.
        DataSetUtils.DeleteRowAndAcceptChanges(dataTable,
            "MedicationClassId",
            entityId);

        this.MedicationClassList.ReDataBind();
    }

    #endregion Events
    #region Data loaders

    protected List<MedicationDataSet.MedicationClassRow> MedicationClassList_GetData()
    {
        MedicationDataSet.MedicationClassDataTable dataTable = this.DataCache
            .GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(
                MedicationDataLoaders.MedicationClassList);

        return dataTable.ToList();
    }

    protected List<MedicationDataSet.MedicationRow> MedicationList_GetData()
    {
        MedicationDataSet.MedicationDataTable dataTable = this.DataCache
            .GetCachedObject<int, bool, MedicationDataSet.MedicationDataTable>(
                MedicationDataLoaders.MedicationList);

        return dataTable.ToList();
    }

    protected void MedicationList_ClearData()
    {
        var dataLoader = MedicationDataLoaders.MedicationList;

        // Removing this entry discards the cached medication table, so the list no longer reads
        // the copy held there.
        this.DataCache.Remove(dataLoader);
    }

    #endregion Data loaders
}
