/*
 * Edits the general attributes of a variable group: Save copies the name, description and checkbox
 * states from the form onto the bound entity, and a button handler sets the double data entry flag
 * on every variable of the group.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Core.Value;

public partial class VariableGroups_Controls_Attributes : UpdateEntityUserControl<VariableGroup>
{
	protected bool ShowAllowSubjectsToEnterDataCheckBox
	{
		get
		{
			// Form and LabView groups never show the checkbox and Demographics groups always do;
			// any other category shows it only when a project is present and that project lets
			// subjects log in.
			switch (Entity.Category)
			{
				case VariableGroupCategory.Form:
				case VariableGroupCategory.LabView:
					return false;
				case VariableGroupCategory.Demographics:
					return true;
				default:
					return Project != null && Project.AllowSubjectsToLogin;
			}
		}
	}

	public override void Save()
	{
		VariableGroup vg = Entity;

		vg.VariableGroupName = NameText.Text;
		vg.Description = DescriptionText.Text;
		vg.IsActive = ActiveCheckBox.Checked;
		vg.AllowSubjectsToEnterData = AllowSubjectsToEnterDataCheckBox.Checked;
		vg.AllowOtherProjectsToCopy = AllowOtherProjectsToCopyCheckBox.Checked;
		vg.AllowDoubleDataEntry = AllowDoubleDataEntryCheckBox.Checked;
		vg.IsElectronicSignatureRequired = RequireElectronicSignatureCheckBox.Checked;
	}

	protected void FlagAllVariablesForDoubleDataEntryButton_Click(object sender, System.EventArgs e)
	{
		foreach (IVariableExt iVariable in Entity.Variables)
		{
			Variable variable = (Variable)iVariable;
			variable.AllowDoubleDataEntry = true;
		}
	}
}
