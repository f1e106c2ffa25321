/*
 * Edits the layout settings of a variable group. Validate first checks the explicit layout from
 * the editor, then requires template text when template id 99 is chosen, and only after both pass
 * does it defer to the base validation. Save copies widths, flags, CSS class, layout and template
 * choice onto the entity. Failures are reported by adding FailedValidation entries to
 * Page.Validators.
 */
using System.Text;
using Telerik.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Core;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core.Utils;
using System.Collections.Generic;
using System.Linq;

public partial class VariableGroups_Controls_Layout : UpdateEntityUserControl<VariableGroup>
{
	protected bool IsReadOnly
	{
		get
		{
			return Entity.IsVersioned && !Entity.CanPublish;
		}
	}

	public override void Save()
	{
		VariableGroup vg = Entity;
		vg.HasPageBreakBefore = AddPageBreakBeforeCheckBox.Checked;
		vg.IsNameDisplayed = DisplayNameCheckBox.Checked;
		vg.DisplayVariableNumbers = DisplayVariableNumbersCheckBox.Checked;
		vg.DisplayRequiredFieldIndicators = DisplayRequiredFieldIndicatorsCheckBox.Checked;
		// The answer and prompt widths must hold integer text, since int.Parse throws otherwise;
		// the two column widths go through DataTypeConvert.ToIntNullable.
		vg.DefaultAnswerWidth = int.Parse(DefaultAnswerWidthText.Text);
		vg.DefaultLeftColumnWidth = DataTypeConvert.ToIntNullable(DefaultLeftColumnWidthText.Text);
		vg.DefaultRightColumnWidth = DataTypeConvert.ToIntNullable(DefaultRightColumnWidthText.Text);
		vg.DefaultPromptWidth = int.Parse(DefaultPromptWidthText.Text);
		vg.CssClass = CssClassText.Text;
		vg.Layout = LayoutEditor.Content;
		vg.LayoutTemplateId = int.Parse(LayoutTemplateDrop.SelectedValue);
		// Only template id 99 keeps the five custom template texts from the form; any other id
		// stores empty strings in all five.
		if (vg.LayoutTemplateId != 99)
		{
			vg.LayoutTemplateHeader = string.Empty;
			vg.LayoutTemplate = string.Empty;
			vg.LayoutTemplateFooter = string.Empty;
			vg.LayoutTemplateOverrideHeader = string.Empty;
			vg.LayoutTemplateOverrideFooter = string.Empty;

		}
		else
		{
			vg.LayoutTemplateHeader = LayoutTemplateHeaderText.Text;
			vg.LayoutTemplate = LayoutTemplateText.Text;
			vg.LayoutTemplateFooter = LayoutTemplateFooterText.Text;
			vg.LayoutTemplateOverrideHeader = LayoutTemplateOverrideHeaderText.Text;
			vg.LayoutTemplateOverrideFooter = LayoutTemplateOverrideFooterText.Text;
		}
	}

	public override bool Validate()
	{
		if (!ValidateExplicitLayout())
		{
			return false;
		}

		int layoutTemplateId = int.Parse(LayoutTemplateDrop.SelectedValue);
		if ((layoutTemplateId == 99) && StringUtils.IsEmpty(LayoutTemplateText.Text))
		{
			Page.Validators.Add(new FailedValidation("LayoutTemplateCannotBeNull"));

			return false;
		}

		return base.Validate();
	}

	private bool ValidateExplicitLayout()
	{
		var explicitLayout = LayoutEditor.Content;
		if (StringUtils.IsEmpty(explicitLayout))
		{
			return true;
		}

		bool success = true;
		VariableGroup vg = Entity;
		// The entity's Layout is set from the editor before its export-name lookups run, so this
		// check changes the entity even when validation then fails.
		vg.Layout = explicitLayout;

		StringBuilder invalidNames = new StringBuilder();
		IEnumerable<string> aliasNames = vg.GetExplicitLayoutDataExportNames();

		// A null name list counts as valid and also skips the duplicate check.
		if (aliasNames == null)
		{
			return true;
		}

		foreach (var aliasName in aliasNames)
		{
			Variable var = vg.GetVariableByDataExportName(aliasName);
			if (var == null)
			{
				// Unmatched names are joined with separators: unmatched A and B give "A, B, ", and
				// removing the last two characters leaves "A, B" for the message.
				invalidNames.Append(aliasName + ", ");
			}

		}

		StringBuilder dupNames = new StringBuilder();
		foreach (string aliasDup in vg.ExplicitLayoutDataExportNameDuplicates)
		{
			dupNames.Append(aliasDup + ", ");
		}

		// display validation message if invalid names exists
		if (invalidNames.Length > 0)
		{
			// remove trailing ", "
			invalidNames.Length -= 2;

			var msg = new FailedValidation("InvalidAliasesInLayout", invalidNames.ToString());
			Page.Validators.Add(msg);
			success = false;
		}

		// Display validation message if duplicate names exists.
		if (dupNames.Length > 0)
		{
			// remove trailing ", "
			dupNames.Length -= 2;

			var msg = new FailedValidation("DuplicateAliasesInLayout", dupNames.ToString());
			Page.Validators.Add(msg);
			success = false;
		}

		// Both messages can be added in one call, and the result is false if either list has
		// entries.
		return success;
	}
}
