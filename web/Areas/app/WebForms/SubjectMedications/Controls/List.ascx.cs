/*
 * List control for a subject's medications that hands its ListView to the base class and lets the
 * markup mark each row as currently active or not.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.App_Code;

/// <summary>
/// List Control for SubjectMedication List page.
/// </summary>
public class SubjectMedications_Control_List : ListUserControl<SubjectMedicationDataSet.SubjectMedicationRow>
{
    protected SubjectMedicationListView ListView;

    #region PARAMETERS

    public int SubjectId { get; set; }

    #endregion METHODS

    #region OVERRIDES
    
    public override ListViewDecorator GetListView()
    {
        return ListView;
    }
    #endregion METHODS

    #region METHODS

    /// <summary>
    /// Active when the begin date is not in the future and the end date is either null or not yet
    /// passed. Example: begun yesterday with no end date gives true.
    /// </summary>
    protected bool IsActiveMedication(SubjectMedicationDataSet.SubjectMedicationRow medicationRow)
    {
       if (medicationRow.BeginDate > DateTime.Now) return false;

       if (!medicationRow.IsEndDateNull() && medicationRow.EndDate < DateTime.Now) return false;

        return true;
    }

    #endregion METHODS
}
