/*
 * Edit form for one variable: it binds its fields, validates the input, and copies it back in
 * Save. DataBind narrows the type drop-down once the variable has data or is used in data sets.
 * PreValidate switches the expression and length validators on or off by the selected type.
 * Validate then runs VariableValidator and the dangerous-string checks before the base validation.
 * The DataCache flags "isDeathDateSet" and "isDiscontinuationDateSet" decide whether those
 * checkboxes are offered, and Save updates them whenever it changes the matching entity flag.
 */
using System;
using System.Web.UI;

using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using Common = CymeVik.Common;
using Controls = CymeVik.Web.UI.Controls;

public class Variables_Controls_Attributes : UpdateEntityUserControl<Variable>
{
    protected Controls.Input.Generic.TextBox NameText;
    protected Controls.Input.Generic.TextArea DescriptionText;

    protected Controls.Input.Generic.TextArea DataEntryPromptText;
    protected Controls.Input.Generic.TextArea AnswerControlSuffixText;

    protected Controls.Input.Generic.TextBox Code;
    protected Controls.Validators.CodeValidator CodeValidator;

    protected Controls.Input.DataBound.ResourceDrop VariableTypeDrop;
    protected Controls.Input.Generic.TextBox Length;
    protected Controls.Input.Generic.TextBox NumberOfLines;
    protected Controls.Input.Generic.CheckBox MultilineCheckBox;

    protected Controls.Input.Generic.TextBox MinimumValue;
    protected Controls.Input.Generic.TextBox MaximumValue;
    protected Controls.Input.Generic.TextBox DefaultValue;

    protected Controls.Input.Generic.CheckBox IncludeMissingValuesCheckBox;

    protected Controls.Input.Generic.TextBox Expression;
    protected Controls.Validators.ExpressionValidator ExpressionValidator;

    protected Controls.Input.Generic.TextArea UserDefinedFunctions;

    protected Controls.Input.DataBound.ResourceDrop RequiredType;

    protected Controls.Input.Generic.CheckBox ActiveCheckBox;
    protected Controls.Input.Generic.CheckBox ExportableCheckBox;
    protected Controls.Input.Generic.CheckBox TrackHistoryCheckBox;

    protected System.Web.UI.WebControls.CheckBox AllowDoubleDataEntryCheckBox;

    protected Controls.Input.Generic.CheckBox IsDeathDate;
    protected Controls.Input.Generic.CheckBox IsDiscontinuationDate;

    protected string AnswerControlSuffix
    {
        get
        {
            // Only a value whose first character is '\n' changes; "\nkg" becomes "\n\nkg", while
            // null, empty or other values are returned as stored.
            var result = Entity.AnswerControlSuffix;

            if (!string.IsNullOrEmpty(result))
            {
                if (result[0] == '\n')
                {
                    result = "\n" + result;
                }
            }

            return result;
        }
    }

    protected bool CanMakeInactive
    {
        get
        {
            var variable = Entity;

            // True when the variable is already inactive, or when it is not used in an interval
            // setting, an external expression or a group expression. Any one of those uses on an
            // active variable gives false.
            if (!variable.IsActive || (!variable.UsedInIntervalVariableSetting && !variable.IsUsedInExternalExpression && !variable.UsedByExpressionInVariableGroup))
            {
                return true;
            }

            return false;
        }
    }

    protected bool ShowIsDeathDateIfDate
    {
        get
        {
            // Outside Subject groups the death-date option is never shown.
            if (VariableGroup.Category != VariableGroupCategory.Subject)
            {
                return false;
            }

            // The death-date flag is offered only in Subject groups. It is shown while no
            // variable has claimed it, or when this variable holds it.
            return !DataCache.GetCachedObject<bool>("isDeathDateSet") || Entity.IsDeathDate;
        }
    }

    protected bool ShowIsDiscontinuationDateIfDate
    {
        get
        {
            // Outside ProjectSubject groups the discontinuation-date option is never shown.
            if (VariableGroup.Category != VariableGroupCategory.ProjectSubject)
            {
                return false;
            }

            // The same rule applies to the discontinuation date in ProjectSubject groups.
            return !DataCache.GetCachedObject<bool>("isDiscontinuationDateSet") || Entity.IsDiscontinuationDate;
        }
    }

    /// <summary>
    /// The group is loaded through DataCache with the GetVariableGroup loader as key; Save, the
    /// code check and the alias provider all use it.
    /// </summary>
    public VariableGroup VariableGroup => DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup);

    public override void DataBind()
    {
        base.DataBind();

        var variable = Entity;
        // Without data or data-set usage the type list is left untouched, so the type can still be
        // changed freely.
        if (!variable.HasData && !variable.UsedInDataSets)
        {
            return;
        }

        VariableTypeDrop.Items.Clear();

        // These types keep only their own entry, so the type cannot be changed once data exists.
        if (variable.VariableType == VariableType.Checkbox || 
            variable.VariableType == VariableType.Date ||
            variable.VariableType == VariableType.Document || 
            variable.VariableType == VariableType.Memo || 
            variable.VariableType == VariableType.Numeric || 
            variable.VariableType == VariableType.NumericCalculation || 
            variable.VariableType == VariableType.Signature || 
            variable.VariableType == VariableType.Text)
        {
            AddVariableType(variable.VariableType);
        }
        else if (variable.VariableType.IsCategorical())
        {
            AddVariableType(VariableType.DropDownList);
            AddVariableType(VariableType.RadioButtonHorizontal);
            AddVariableType(VariableType.RadioButtonVertical);
        }

        // The current type is reselected in the rebuilt list; item values are type ids as strings.
        VariableTypeDrop.SelectedValue = variable.VariableTypeId.ToString();
    }

    private void AddVariableType(VariableType type)
    {
        // The item text comes from the resource provider and the value is the type id, the same
        // form read back by TypeConvert in PreValidate and Save.
        var text = ResourceContext.ResourceProvider.GetListItemText(ResourceType.EntityList, "VariableType", type.Id);
        VariableTypeDrop.Items.Add(new System.Web.UI.WebControls.ListItem(text, type.Id.ToString()));
    }

    public override void PreValidate()
    {
        // The type is taken from the posted drop-down value rather than the entity, so the
        // validators follow the user's new choice.
        VariableType type = TypeConvert.ChangeType<VariableType>(VariableTypeDrop.SelectedValue);

        foreach (IValidator validator in Expression.Validators)
        {
            ((System.Web.UI.WebControls.BaseValidator)validator).Enabled = type == VariableType.NumericCalculation;
        }

        foreach (IValidator validator in Length.Validators)
        {
            ((System.Web.UI.WebControls.BaseValidator)validator).Enabled = type == VariableType.Text;
        }

        // Expression checks apply only to NumericCalculation, and the length validators above only
        // to Text.
        ExpressionValidator.Enabled = type == VariableType.NumericCalculation;

        base.PreValidate();
    }

    public VariableType NewVariableType => TypeConvert.ChangeType<VariableType>(VariableTypeDrop.SelectedValue);

    public override bool Validate()
    {
        Variable variable = Entity;

        var code = Code.Text;

        // Any message from VariableValidator fails the form at once and skips the later checks.
        var validationMessages = VariableValidator.GetValidationMessages(variable, NameText.Text, code, NewVariableType, Length.Text, DefaultValue.Text, MinimumValue.Text, MaximumValue.Text);

        if (validationMessages.Count > 0)
        {
            Page.Validators.Add(new Controls.Validators.FailedValidation(validationMessages));
            return false;
        }

        // The checks run in order, and the first failure adds one FailedValidation and returns
        // false. base.Validate runs only when all of them pass.
        if (HtmlUtils.IsDangerousString(NameText.Text))
        {
            Page.Validators.Add(new Controls.Validators.FailedValidation("ValueForFieldPotentiallyDangerous", "Name"));
            return false;
        }

        if (HtmlUtils.IsDangerousString(DescriptionText.Text))
        {
            Page.Validators.Add(new Controls.Validators.FailedValidation("ValueForFieldPotentiallyDangerous", "Description"));
            return false;
        }

        return base.Validate();
    }

    public override void Save()
    {
        Variable variable = Entity;

        var type = TypeConvert.ChangeType<VariableType>(VariableTypeDrop.SelectedValue);

        variable.VariableName = NameText.Text;
        variable.Description = DescriptionText.Text;

        variable.DataEntryPrompt = DataEntryPromptText.Text;
        variable.DataExportName = Code.Text;
        variable.AnswerControlSuffix = AnswerControlSuffixText.Text;

        variable.VariableType = type;
        // Types that cannot hold a default lose any stored one.
        if (!type.CanHaveDefaultValue())
        {
            variable.DefaultValue = null;
        }
        else
        {
            // Empty text becomes null, a Date default is converted from the current culture to the
            // neutral form, and any other type keeps the raw text.
            variable.DefaultValue = string.IsNullOrEmpty(DefaultValue.Text) ? null : variable.VariableType == VariableType.Date ? DateUtils.ConvertCurrentCultureDateToNeutral(DefaultValue.Text) : DefaultValue.Text;
        }

        if (!type.CanHaveMinAndMaxValue())
        {
            variable.MinValue = null;
            variable.MaxValue = null;
        }
        else
        {
            // Minimum and maximum follow the same empty, Date and raw-text rule as the default.
            variable.MinValue = string.IsNullOrEmpty(MinimumValue.Text) ? null : variable.VariableType == VariableType.Date ? DateUtils.ConvertCurrentCultureDateToNeutral(MinimumValue.Text) : MinimumValue.Text;
            variable.MaxValue = string.IsNullOrEmpty(MaximumValue.Text) ? null : variable.VariableType == VariableType.Date ? DateUtils.ConvertCurrentCultureDateToNeutral(MaximumValue.Text) : MaximumValue.Text;
        }

        if (type == VariableType.Text)
        {
            // FieldSize is written only for Text; for other types the stored value is left as it
            // was.
            variable.FieldSize = TypeConvert.ChangeType<int?>(Length.Text);
        }

        // NumericCalculation and Checkbox always get RequiredTypeId 1; every other type takes the
        // RequiredType drop-down value.
        variable.RequiredTypeId = type == VariableType.NumericCalculation || type == VariableType.Checkbox ? 1 : TypeConvert.ChangeType<int>(RequiredType.SelectedValue);

        variable.AllowDoubleDataEntry = AllowDoubleDataEntryCheckBox.Checked;

        variable.TrackHistory = TrackHistoryCheckBox.Checked;

        // The cache flag changes only when the checkbox differs from the entity. Checking it sets
        // "isDeathDateSet" to true, which hides the option wherever ShowIsDeathDateIfDate reads
        // the cache.
        if (variable.IsDeathDate != IsDeathDate.Checked)
        {
            variable.IsDeathDate = IsDeathDate.Checked;
            DataCache.ReplaceCachedObject("isDeathDateSet", IsDeathDate.Checked);
        }

        if (variable.IsDiscontinuationDate != IsDiscontinuationDate.Checked)
        {
            variable.IsDiscontinuationDate = IsDiscontinuationDate.Checked;
            DataCache.ReplaceCachedObject("isDiscontinuationDateSet", IsDiscontinuationDate.Checked);
        }

        // The expression is built with variable.Code, the code stored on the entity, not the Code
        // text box, together with the expression text and user-defined functions.
        var expressionTool = new VariableExpression(VariableGroup.VariableAliasProvider, variable.Code, Expression.Text, UserDefinedFunctions.Text);
        variable.VariableExpression = expressionTool;
        variable.IncludeMissingValuesForExpression = IncludeMissingValuesCheckBox.Checked;

        // By this point variable.VariableType already holds the newly chosen type.
        if (variable.VariableType.IsTextOrMemo())
        {
            variable.NumberOfTextLines = TypeConvert.ChangeType<int?>(NumberOfLines.Text);
            variable.Multiline = MultilineCheckBox.Checked;
        }
        else
        {
            variable.NumberOfTextLines = null;
            variable.Multiline = false;
        }
        
        variable.IsActive = ActiveCheckBox.Checked;
        variable.IsExportable = ExportableCheckBox.Checked;
    }

    protected Common.Core.Entities.CodeMatchResult CodeValidator_ValidateCodeIsUnique(string exportName)
    {
        var identity = Entity.VariableIdentity;

        // Passes this variable's identity along with the name to the group's uniqueness check.
        return VariableGroup.IsDataExportNameUnique(exportName, identity);
    }

    protected Common.Core.Validation.ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        var variable = Entity;

        // No expression clears the entity's expression and passes.
        if (expression == null)
        {
            variable.VariableExpression = null;
            return null;
        }

        var code = Code.Text;

        var aliases = expression.GetAliases();

        // An expression may not reference its own code. The code in the text box is checked here,
        // and the stored code below if the code was renamed.
        if (aliases.Contains(code))
        {
            return new Common.Core.Validation.ValidationMessage("NumericCalculationCannotReferenceItself");
        }

        var originalCode = variable.Code;
        // If the code was renamed, for example from "A" to "B", an expression using "A" is
        // rejected. An expression that passes is not assigned to the entity here, because
        // assignment happens only in the else branch.
        if (originalCode != null && code != originalCode)
        {
            if (aliases.Contains(originalCode))
            {
                return new Common.Core.Validation.ValidationMessage("NumericCalculationCannotReferenceItself");
            }
        }
        else
        {
            variable.VariableExpression = expression;
        }

        // These are plain substring checks on the user-defined functions text, and the first match
        // is returned.
        if (expression.UserDefinedFunctions.Contains(".getControl()"))
        {
            return new Common.Core.Validation.ValidationMessage("NumericCalculationCannotReferenceBrowserControl", "getControl()");
        }

        if (expression.UserDefinedFunctions.Contains("VALIDATING"))
        {
            return new Common.Core.Validation.ValidationMessage("ExpressionWithInvalidKeyword", "VALIDATING");
        }

        return null;
    }

    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        // This is the same alias provider that Save uses to build the expression.
        return VariableGroup.VariableAliasProvider;
    }
}
