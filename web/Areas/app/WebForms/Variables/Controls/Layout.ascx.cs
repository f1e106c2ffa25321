/*
 * Copies the layout settings typed into the form into the bound variable. These include widths,
 * numbering and required-indicator flags, the CSS class, and the layout template type and text.
 * Validate requires template text when the chosen template type is user-defined, and only then
 * defers to the base check. The group's template type is read through a cached group lookup.
 */
using System;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

public class Variables_Controls_Layout : UpdateEntityUserControl<Variable>
{
    protected ResourceDrop LayoutTemplateDrop;
    protected CheckBox NotNumberedCheckBox;
    protected CheckBox DisplayRequiredFieldIndicatorCheckBox;
    protected TextBox IndentLevelText;
    protected TextBox LeftColumnWidthText;
    protected TextBox RightColumnWidthText;
    protected TextBox PromptWidthText;
    protected TextBox AnswerWidthText;
    protected TextBox CssClassText;
    protected TextArea LayoutTemplateText;

    public LayoutTemplateType VariableGroupLayoutTemplateType
    {
        get
        {
            VariableGroup variableGroup = DataCache.GetCachedObject<int,Identity,VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup, true);

            return variableGroup.LayoutTemplateType;
        }
    }

    public override void Save()
    {
        Variable variable = Entity;

        // Only the indent text is trimmed before conversion; the width boxes are converted as
        // typed.
        variable.IndentLevel = TypeConvert.ChangeType<int?>(IndentLevelText.Text.Trim());
        variable.NotNumbered = NotNumberedCheckBox.Checked;
        variable.DisplayRequiredFieldIndicator = DisplayRequiredFieldIndicatorCheckBox.Checked;
        variable.LeftColumnWidth = TypeConvert.ChangeType<int?>(LeftColumnWidthText.Text);
        variable.RightColumnWidth = TypeConvert.ChangeType<int?>(RightColumnWidthText.Text);
        variable.AnswerWidth = TypeConvert.ChangeType<int?>(AnswerWidthText.Text);
        variable.PromptWidth = TypeConvert.ChangeType<int?>(PromptWidthText.Text);
        variable.CssClass = CssClassText.Text;

        // int.Parse throws if the drop-down's selected value is not numeric; Validate parses the
        // same value.
        variable.LayoutTemplateTypeId = int.Parse(LayoutTemplateDrop.SelectedValue);
        variable.LayoutTemplate = LayoutTemplateText.Text;
    }

    public override bool Validate()
    {
        int selectedValue = int.Parse(LayoutTemplateDrop.SelectedValue);

        // A user-defined template must have text; other template types pass this check whatever
        // the text box holds.
        if (selectedValue == (int) LayoutTemplateType.UserDefined && StringUtils.IsEmpty(LayoutTemplateText.Text))
        {
            Page.Validators.Add(new FailedValidation("LayoutTemplateCannotBeNull"));
            // Returns before base.Validate, so the base checks do not run when this one fails.
            return false;
        }
        return base.Validate();
    }
}
