/*
 * Medication group attribute form; Save copies the name, description, export name and unit of
 * measure from the inputs onto the group entity and persists nothing itself.
 */
using System.Web;
using CymeVik.Business;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Business.MedicationsNS;

public partial class MedicationGroups_Controls_Attributes : UpdateEntityUserControl<MedicationGroup>
{

    #region UpdateUserControl<EntityTypeBusinessObject> Members

    public override void Save()
    {
        MedicationGroup medicationGroup = Entity;
        medicationGroup.MedicationGroupName = MedicationGroupName.Text;
        medicationGroup.Description = Description.Text;
        medicationGroup.DataExportName = DataExportName.Text;
        // Unlike the medication form, the unit of measure here is read as free text from a Text
        // property.
        medicationGroup.UnitOfMeasure = UnitOfMeasure.Text;
    }

    #endregion
}
