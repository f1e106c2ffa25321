/*
 * Edit page for a medication group. GetEntity returns the group from the data cache and first
 * creates an empty one when the page has no entity id and nothing is cached. Deleting a medication
 * changes only the cached group; OnSave passes the group to MedicationGroupManager.UpdateData. The
 * medication list reads the group's link rows while skipping rows marked deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ControlWrappers;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.ListViews.Pager;
using CymeVik.Web.UI.Controls.Navigation;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.MedicationsNS;

public partial class MedicationGroups_Update : UpdateEntityBasePage<MedicationGroup>
{

    #region UpdateEmianuenceBasePage Members

    public override Boolean OnSave()
    {
        MedicationGroupManager.UpdateData(GetEntity());
        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        IDictionary parameters = ContextManager.Current.GetGlobalParameters();
        // Adds the group id for the cache loaders; for a new group EntityId is null.
        parameters.Add(@"medicationGroupId", EntityId);
        return parameters;
    }

    protected override MedicationGroup GetEntity()
    {
        //get the cached entity
        var dataCacheKey = MedicationGroupDataLoaders.MedicationGroup;
        // An existing group is left to the loader; a new group is created once and then reused
        // from the cache on each postback.
        if (EntityId == null && !DataCache.Contains(dataCacheKey))
        {
            // ProjectId.Value throws InvalidOperationException when the nullable project id has no
            // value.
            MedicationGroup medicationGroup = new MedicationGroup(SessionManager.AuthorizationContext.UserId,ProjectId.Value);
            DataCache.AddCachedObject(dataCacheKey, medicationGroup);
        }
        return DataCache.GetCachedObject<int, int, MedicationGroup>(dataCacheKey, true);
    }

    #endregion

    protected void Medication_DeleteItem(int entityId, Object sender, EventArgs e)
    {
        // Reads the cached group directly rather than through GetEntity.
        MedicationGroup medicationGroup = DataCache.GetCachedObject<int, int, MedicationGroup>(MedicationGroupDataLoaders.MedicationGroup);
        // The group is changed in memory only; the change is stored when OnSave runs.
        medicationGroup.DeleteMedication(entityId);
        MedicationList.ReDataBind();
    }

    protected List<MedicationGroupDataSet.MedicationGroupMedicationRow> Medication_GetData()
    {
        MedicationGroup medicationGroup = GetEntity();
        var medicationTable = medicationGroup.DataSet.MedicationGroupMedication;
        // CurrentRows leaves out rows marked deleted, so a medication removed with the delete
        // handler disappears from the list before the group is saved.
        return ((DataTable)medicationTable).Select(@"", @"", DataViewRowState.CurrentRows)
            .Cast<MedicationGroupDataSet.MedicationGroupMedicationRow>().ToList<MedicationGroupDataSet.MedicationGroupMedicationRow>();
    }
}
