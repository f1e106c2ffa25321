/*
 * Binds the name and description fields to the medication class entity held by the base control.
 * Validate rejects a name that the manager reports as existing for this customer and entity id,
 * otherwise defers to base validation.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Medications;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;

public partial class MedicationClasses_Controls_Attributes : UpdateEntityUserControl<MedicationClass>
{    
    public override void Save()
    {
        MedicationClass medicationClass = base.Entity;     

        medicationClass.MedicationClassName = MedicationClassName.Text.Trim();
        medicationClass.Description = Description.Text.Trim();
    }

    public override bool Validate()
    {       
        // Needs an entity whose MedicationClassId is set, because .Value throws when the id is
        // null.
        bool exists = MedicationClassManager.DoesMedicationClassNameExist(CustomerId, Entity.MedicationClassId.Value, MedicationClassName.Text);
        if (exists)
        {
            // Adds a failed validator so the page reports the duplicate name, and returns without
            // running base validation.
            Page.Validators.Add(new FailedValidation("UniqueEntityExists", MedicationClassName.Text));
            return false;
        }       

        return base.Validate();
    }
}
