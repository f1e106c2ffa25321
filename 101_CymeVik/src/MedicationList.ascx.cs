/*
 * Medication list of a medication group with an editable multiplier per row. A change in a
 * multiplier text box writes the new value straight into the matching group-medication row of the
 * bound list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core;
using CymeVik.Business;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data;
using CymeVik.Data.Xsd;

public partial class MedicationGroups_Controls_MedicationList : ListUserControl<MedicationGroupDataSet.MedicationGroupMedicationRow>
{
    protected void Multiplier_TextChanged(object sender, EventArgs e)
    {
        var multiplier = (TextBox)sender;
        // The text box carries the medication id in ItemData, which ties the edited box to its
        // row.
        int medicationId=TypeConvert.ChangeType<int>(multiplier.ItemData);
        // SingleOrDefault throws when two rows share the id; the matching row must be in List for
        // the next line to work.
        var groupMedication = List.Where(mg => mg.MedicationId == medicationId ).SingleOrDefault();
        // The text is converted to a double with TypeConvert.
        groupMedication.Multiplier = TypeConvert.ChangeType<double>(multiplier.Text);
    }

    #region ListUserControl<ObjectType> Members

    public override CymeVik.Web.UI.Controls.ListViews.ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion

    protected void RefreshButton_Click(object sender, EventArgs e)
    {
    }
}
