/*
 * Shows which medication classes the current medication belongs to and lets the user remove one.
 * The class rows come from the cached class list and are joined against the medication's class
 * link rows, so only linked classes appear. Deleting clears the link on the entity and rebinds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.ControlWrappers;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;

public partial class Medications_Controls_MedicationClassList : EntityUserControl<Medication>
{
    protected List<MedicationDataSet.MedicationClassRow> ClassList
    {
        get
        {
            // Builds a new List from the cached class table each time it is read.
            return DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList).ToList<MedicationDataSet.MedicationClassRow>();
        }
    }

    protected void MedicationClassList_DeleteItem(int entityid, object sender, EventArgs e)
    {
        // Clears the class membership on the entity only; the change is not persisted here.
        Entity.SetMedicationClass(entityid, false);
        MedicationClassList.ReDataBind();
    }

    protected List<MedicationDataSet.MedicationClassRow> MedicationClassList_GetData()
    {
        var cachedClassList = ClassList;
        // An empty filter and sort with CurrentRows returns every link row except those marked
        // deleted, so a class removed in this session drops out of the list at once.
        var medicationClassMedicationTable = (MedicationDataSet.MedicationClassMedicationRow[])((DataTable)Entity.DataSet.MedicationClassMedication).Select(@"", @"", DataViewRowState.CurrentRows);
        // Inner join on MedicationClassId, keeping the class row; a class with two link rows would
        // appear twice.
        var medicationClassList = cachedClassList.Join(medicationClassMedicationTable,mc=>mc.MedicationClassId,mcm=>mcm.MedicationClassId,(mc,mcm)=>mc);
        return medicationClassList.ToList();
    }

    protected void ContinueButton_Click(object sender, EventArgs e)
    {
        // Marks the control dirty before rebinding.
        ForceDirty();
        ReDataBind();
    }
}
