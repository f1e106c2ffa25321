/*
 * Edit control for a medication's attributes. Save copies the form fields onto the entity. The
 * code validator checks whether the export code already exists for the customer, and Validate
 * rejects a duplicate trade name.
 */
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Security;

public partial class Medications_Controls_Attributes : UpdateEntityUserControl<Medication>
{
	public override void Save() {
		 var entity = Entity;
		entity.TradeName = TradeName.Text;
		entity.GenericName = GenericName.Text;
		entity.Description = Description.Text;
		// The Code box holds the entity's DataExportName.
		entity.DataExportName = Code.Text;
		entity.UnitOfMeasure = UnitOfMeasure.SelectedValue;
	}

	protected Medication GetEntity() {
		return SessionManager.DataCache.GetCachedObject( MedicationDataLoaders.Medication );
	}

	protected CodeMatchResult CodeValidator_ValidateCodeUnique( string code ) {
		var entity = GetEntity();
		var customerId = entity.CustomerId;
		var id = entity.MedicationId;
		return EntityManager.DoesDataExportNameExist( customerId, null, null, id, DataSetExportableEntityType.Medication, code );
	}

	public override bool Validate()
	{
		// On a duplicate trade name, a failed validation is added and base validation is skipped.
		if( MedicationManager.DoesTradeNameExist( CustomerId, Entity.MedicationId, TradeName.Text ) )
		{
				Page.Validators.Add( new FailedValidation( "DuplicateTradeNameNotAllowed", new object[] {TradeName.Text} ) );
				return false;
		}
		return base.Validate();
	}
}
