/*
 * Edits a MedicationClass's name and description. Validate first asks MedicationClassManager
 * whether the typed name already exists for the customer, passing the entity's id, and fails with
 * "UniqueEntityExists" if so. Save copies both text boxes onto the entity.
 */
using CymeVik.Business.MedicationsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.UI
{

    public partial class MedicationClasses_Controls_Attributes
		: UpdateEntityUserControl<MedicationClass>
    {

		public override void Save()
		{
			var medicationClass = Entity;

			medicationClass.MedicationClassName = MedicationClassName.Text;
			medicationClass.Description = Description.Text;
		}

        public override bool Validate()
        {
			var doesMedicationClassExist = 
					MedicationClassManager.DoesMedicationClassNameExist(CustomerId, Entity.MedicationClassId, MedicationClassName.Text);
			if (doesMedicationClassExist)
			{
				Page.Validators.Add(new Web.UI.Controls.Validators.FailedValidation("UniqueEntityExists", MedicationClassName.Text));
				return false;
			}
			    
            return base.Validate(); 
        }

    }

}
