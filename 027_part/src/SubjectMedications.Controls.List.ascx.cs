/*
 * Lists subject medication rows, hands its ListView to the base class, and tells which rows are
 * currently active.
 */
using System;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using SubjectMedicationDataSet = CymeVik.Data.Xsd.SubjectMedicationDataSet;

public partial class SubjectMedications_Control_List : ListUserControl<SubjectMedicationDataSet.SubjectMedicationRow>
{
    public int SubjectId { get; set; }

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    /// <summary>
    /// A row is active once it has begun and either has no end date or ends at or after now.
    /// </summary>
    protected bool IsActiveMedication(SubjectMedicationDataSet.SubjectMedicationRow medicationRow) {
        if (medicationRow.BeginDate > DateTime.Now) { // Hasn't started.
            return false;
        } if (!medicationRow.IsEndDateNull() && medicationRow.EndDate < DateTime.Now) { // Already stopped.
            return false;
        } 
        return true;
    }
}
