using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Routing;
using CymeVik.Web.UI.Core;

public partial class Medications_Controls_MedicationClassList : EntityUserControl<CymeVik.Business.Medications.Medication>
{
    /// <summary>
    /// Gets the class list.
    /// </summary>
    protected List<MedicationDataSet.MedicationClassRow> ClassList
    {
        get
        {
            return DataCache.GetCachedObject<int, MedicationDataSet.MedicationClassDataTable>(MedicationDataLoaders.MedicationClassList).ToList();
        }
    }

    #region Events
    /// <summary>
    /// Handles the DeleteItem event of the MedicationClassList control.
    /// </summary>
    /// <param name="entityid">The entityid.</param>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void MedicationClassList_DeleteItem(int entityid, object sender, EventArgs e)
    {
        // This only unsets the class on the entity in memory; the rebind then reflects the change
        // without a round trip.
        Entity.SetMedicationClass(entityid, false);
        MedicationClassList.ReDataBind();
    }
    #endregion

    #region MedicationClassList events
    /// <summary>
    /// Handles the GetData event of the MedicationClassList control.
    /// </summary>
    /// <returns>The medication classes assigned to the medication.</returns>
    protected List<MedicationDataSet.MedicationClassRow> MedicationClassList_GetData()
    {
        var classList = ClassList;
        // Only current rows are taken, so class links removed by the delete handler no longer show
        // up before the data set is saved.
        MedicationDataSet.MedicationClassMedicationRow[] relevantClasses = (MedicationDataSet.MedicationClassMedicationRow[])Entity.DataSet.MedicationClassMedication.Select("", "", DataViewRowState.CurrentRows);

        // Inner join: a class appears only if the medication has a link row for it, and a class
        // linked twice would be listed twice.
        var groupedClasses =
            from mc in classList
            join mcm in relevantClasses
            on mc.MedicationClassId equals mcm.MedicationClassId
            select mc;

        return groupedClasses.ToList();
    }
    #endregion

    protected void ContinueButton_Click(object sender, EventArgs e)
    {
        // Forces the entity to count as changed so the rebind and any later save treat it as
        // modified even if no field was edited.
        ForceDirty();

        ReDataBind();
    }
}
