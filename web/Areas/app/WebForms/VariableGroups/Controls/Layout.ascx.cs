/*
 * Edits the layout settings of a variable group and writes them back to its entity. Validate
 * checks the explicit layout first and then the custom template rule before calling the base
 * validation. Save copies the form values onto the entity. The template fields are kept only when
 * template type 99, the custom type, is chosen; for any other type they are cleared.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class VariableGroups_Controls_Layout : UpdateEntityUserControl<VariableGroup>
{
    private const int CustomLayoutTemplateTypeId = 99;

    protected bool IsReadOnly
    {
        // A versioned group that the user cannot publish is shown read-only.
        get { return Entity.IsVersioned && !Entity.CanPublish; }
    }

    public override void Save()
    {
        VariableGroup variableGroup = Entity;
        variableGroup.HasPageBreakBefore = AddPageBreakBeforeCheckBox.Checked;
        variableGroup.IsNameDisplayed = DisplayNameCheckBox.Checked;
        variableGroup.DisplayVariableNumbers = DisplayVariableNumbersCheckBox.Checked;
        variableGroup.DisplayRequiredFieldIndicators = DisplayRequiredFieldIndicatorsCheckBox.Checked;
        // int.Parse throws on empty or non-numeric text, while the left and right widths accept
        // empty text as null.
        variableGroup.DefaultAnswerWidth = int.Parse(DefaultAnswerWidthText.Text);
        variableGroup.DefaultLeftColumnWidth = DataTypeConvert.ToIntNullable(DefaultLeftColumnWidthText.Text);
        variableGroup.DefaultRightColumnWidth = DataTypeConvert.ToIntNullable(DefaultRightColumnWidthText.Text);
        variableGroup.DefaultPromptWidth = int.Parse(DefaultPromptWidthText.Text);
        variableGroup.CssClass = CssClassText.Text;
        variableGroup.Layout = LayoutEditor.Content;
        variableGroup.LayoutTemplateTypeId = int.Parse(LayoutTemplateDrop.SelectedValue);

        // For a non-custom template all five template strings are set to empty, so old custom text
        // is not kept.
        if (variableGroup.LayoutTemplateTypeId != CustomLayoutTemplateTypeId)
        {
            variableGroup.LayoutTemplateHeader = "";
            variableGroup.LayoutTemplate = "";
            variableGroup.LayoutTemplateFooter = "";
            variableGroup.LayoutTemplateOverrideHeader = "";
            variableGroup.LayoutTemplateOverrideFooter = "";
            return;
        }

        variableGroup.LayoutTemplateHeader = LayoutTemplateHeaderText.Text;
        variableGroup.LayoutTemplate = LayoutTemplateText.Text;
        variableGroup.LayoutTemplateFooter = LayoutTemplateFooterText.Text;
        variableGroup.LayoutTemplateOverrideHeader = LayoutTemplateOverrideHeaderText.Text;
        variableGroup.LayoutTemplateOverrideFooter = LayoutTemplateOverrideFooterText.Text;
    }

    public override bool Validate()
    {
        if (!ValidateExplicitLayout())
            return false;

        // Choosing the custom type with empty template text fails, even if the header and footer
        // are filled in.
        if (int.Parse(LayoutTemplateDrop.SelectedValue) == CustomLayoutTemplateTypeId && StringUtils.IsEmpty(LayoutTemplateText.Text))
        {
            Page.Validators.Add(new FailedValidation("LayoutTemplateCannotBeNull"));
            return false;
        }

        return base.Validate();
    }

    private bool ValidateExplicitLayout()
    {
        string layout = LayoutEditor.Content;
        if (StringUtils.IsEmpty(layout))
            return true;

        bool isValid = true;
        VariableGroup variableGroup = Entity;
        // The typed layout is assigned to the entity so the export names below are read from it.
        // The entity keeps this value even when validation fails.
        variableGroup.Layout = layout;

        var unknownNames = new StringBuilder();
        IEnumerable<string> exportNames = variableGroup.GetExplicitLayoutDataExportNames();
        if (exportNames == null)
            return true;

        foreach (string exportName in exportNames)
        {
            // Casting to object makes this a plain reference check against null, skipping any
            // overloaded == on the variable type.
            if ((object)variableGroup.GetVariableByDataExportName(exportName) == null)
                unknownNames.Append(exportName + ", ");
        }

        var duplicateNames = new StringBuilder();
        foreach (string duplicateName in variableGroup.ExplicitLayoutDataExportNameDuplicates)
            duplicateNames.Append(duplicateName + ", ");

        if (unknownNames.Length != 0)
        {
            // Each name is added with a trailing ", ", so cutting two characters turns "a, b, "
            // into "a, b".
            unknownNames.Length -= 2;
            Page.Validators.Add(new FailedValidation("InvalidAliasesInLayout", unknownNames.ToString()));
            isValid = false;
        }

        if (duplicateNames.Length != 0)
        {
            duplicateNames.Length -= 2;
            Page.Validators.Add(new FailedValidation("DuplicateAliasesInLayout", duplicateNames.ToString()));
            isValid = false;
        }

        // Both unknown and duplicate names are reported before returning, so one pass shows every
        // problem.
        return isValid;
    }
}
