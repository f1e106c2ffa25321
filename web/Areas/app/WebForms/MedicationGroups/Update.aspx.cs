/*
 * Edit page for a medication group. It resolves the group through DataCache, lists the group's
 * medication rows, lets the user remove them, and saves through MedicationGroupManager. For a new
 * group (no EntityId), a fresh MedicationGroup is created and cached under the loader key. All
 * later reads on the page then share that one object until it is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.DataLoaders;

public partial class MedicationGroups_Update : UpdateEntityBasePage<MedicationGroup>
{
    public override bool OnSave()
    {
        // GetEntity supplies the cached group, including any rows added or marked deleted on this
        // page.
        MedicationGroupManager.UpdateData(GetEntity());
        return true;
    }

    #region Protected Override

    protected override IDictionary GetDataCacheParameters()
    {
        // The result is the global parameters plus medicationGroupId taken from EntityId, which is
        // null for a new group.
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        parameters.Add("medicationGroupId", EntityId);
        return parameters;
    }

    protected override MedicationGroup GetEntity()
    {
        var function = MedicationGroupDataLoaders.MedicationGroup;

        // Only a new group with nothing cached yet gets a fresh instance. Later calls return the
        // cached one, so medications added before saving are not lost.
        if (!EntityId.HasValue &&
            !DataCache.Contains(function))
        {
            MedicationGroup medicationGroup = new MedicationGroup(UserId,
                                                         ProjectId.Value);
            DataCache.AddCachedObject(function, medicationGroup);
        }
        return DataCache.GetCachedObject<int, int, MedicationGroup>(function, true);
    }

    #endregion

    #region Medications

    protected void Medication_DeleteItem(int entityId,  object sender, EventArgs e)
    {
        MedicationGroup medicationGroup = DataCache.GetCachedObject<int, int, MedicationGroup>(MedicationGroupDataLoaders.MedicationGroup);
        DeleteOuputIntervalRow(medicationGroup.DataSet.MedicationGroupMedication, entityId);
        // DataBind calls Medication_GetData again, so the list shows the row as gone.
        MedicationList.DataBind();
    }

    protected List<MedicationGroupDataSet.MedicationGroupMedicationRow> Medication_GetData()
    {
        MedicationGroup medicationGroup = GetEntity();
        MedicationGroupDataSet.MedicationGroupMedicationDataTable outputs = medicationGroup.DataSet.MedicationGroupMedication;
        // CurrentRows leaves out rows marked Deleted, so removed medications disappear from the
        // list before the change is saved.
        return outputs.Select("", "", DataViewRowState.CurrentRows).Cast<MedicationGroupDataSet.MedicationGroupMedicationRow>().ToList();
    }

    private static void DeleteOuputIntervalRow(MedicationGroupDataSet.MedicationGroupMedicationDataTable rows, int medicationId)
    {
        foreach (DataRow dataRow in rows.Select("", "", DataViewRowState.CurrentRows))
        {
            MedicationGroupDataSet.MedicationGroupMedicationRow row = (MedicationGroupDataSet.MedicationGroupMedicationRow)dataRow;
            if (row.MedicationId == medicationId)
            {
                // Delete marks a loaded row as Deleted so the save can remove it, while a row
                // added on this page is dropped outright. Break stops after the first row with
                // that medication id.
                row.Delete();
                break;
            }
        }
    }

    #endregion

}
