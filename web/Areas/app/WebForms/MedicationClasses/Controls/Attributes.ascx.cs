/*
 * Edits a medication class's name and description. Validate adds a "UniqueEntityExists" failure
 * when MedicationClassManager reports the entered name already exists for the customer; otherwise
 * it defers to the base check. Save copies both text boxes onto the entity.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class MedicationClasses_Controls_Attributes : UpdateEntityUserControl<MedicationClass>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MedicationClassName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;

    public override void Save()
    {
        MedicationClass medicationClass = Entity;

        medicationClass.MedicationClassName = MedicationClassName.Text;
        medicationClass.Description = Description.Text;
    }

    public override bool Validate()
    {
        // The entity's own id is passed along with the customer id and the entered name.
        if (MedicationClassManager.DoesMedicationClassNameExist(CustomerId, Entity.MedicationClassId, MedicationClassName.Text))
        {
            Page.Validators.Add(new FailedValidation("UniqueEntityExists", MedicationClassName.Text));
            return false;
        }
        return base.Validate();         
    }

}
