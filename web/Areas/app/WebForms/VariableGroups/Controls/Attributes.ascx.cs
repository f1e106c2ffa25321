/*
 * Edits a variable group's basic attributes. Validate rejects a name or description that HtmlUtils
 * flags as dangerous, then Save copies the form controls onto Entity. Validation stops at the
 * first failure and adds one FailedValidation to the page. The button handler marks every variable
 * in the group for double data entry.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class VariableGroups_Controls_Attributes : UpdateEntityUserControl<VariableGroup>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox NameText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea DescriptionText;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DisplayOrderText;
    protected CheckBox ActiveCheckBox;
    protected CheckBox AllowOtherProjectsToCopyCheckBox;
    protected CheckBox AllowSubjectsToEnterDataCheckBox;
    protected CheckBox AllowDoubleDataEntryCheckBox;
    protected CheckBox RequireElectronicSignatureCheckBox;

    protected bool ShowAllowSubjectsToEnterDataCheckBox
    {
        get
        {
            // Subject groups always show the checkbox; any other
            // category shows it only when a Project is set.
            switch (Entity.Category)
            {
                case VariableGroupCategory.Subject:
                    return true;
            }
            return Project != null;
        }
    }

    public override bool Validate()
    {
        // Base checks run first, and if they fail, no dangerous-string message is added.
        if (base.Validate() == false)
            return false;

        if (HtmlUtils.IsDangerousString(NameText.Text))
        {
            Page.Validators.Add(new FailedValidation("ValueForFieldPotentiallyDangerous", "Name"));
            return false;
        }

        // This check is reached only when the name passed, so each call adds at most one message.
        if (HtmlUtils.IsDangerousString(DescriptionText.Text))
        {
            Page.Validators.Add(new FailedValidation("ValueForFieldPotentiallyDangerous", "Description"));
            return false;
        }

        return true;
    }

    public override void Save()
    {
        var variableGroup = Entity;
        variableGroup.VariableGroupName = NameText.Text;
        // The display order text becomes a double; how empty or non-numeric text is handled
        // depends on TypeConvert.
        variableGroup.DisplayOrderNew = TypeConvert.ChangeType<double>(DisplayOrderText.Text);
        variableGroup.Description = DescriptionText.Text;
        variableGroup.IsActive = ActiveCheckBox.Checked;
        variableGroup.AllowSubjectsToEnterData = AllowSubjectsToEnterDataCheckBox.Checked;
        variableGroup.AllowOtherProjectsToCopy = AllowOtherProjectsToCopyCheckBox.Checked;
        variableGroup.AllowDoubleDataEntry = AllowDoubleDataEntryCheckBox.Checked;
        variableGroup.IsElectronicSignatureRequired = RequireElectronicSignatureCheckBox.Checked;
    }

    protected void FlagAllVariablesForDoubleDataEntryButton_Click(object sender, EventArgs e)
    {
        // This only sets the flag on each variable of Entity. It neither calls Save nor changes
        // the group's own double-data-entry checkbox.
        foreach (Variable variable in Entity.Variables)
        {
            variable.AllowDoubleDataEntry = true;
        }
    }
}
