/*
 * Edits one variable's attributes inside a variable group. DataBind fills the type drop-down with
 * the types the current variable may switch to. The type picked there then drives all later steps.
 * PreValidate turns the expression and length validators on or off for that type. Validate checks
 * the raw field text with VariableValidator. Save copies the fields into the entity and sets to
 * null the values the new type can't hold. The death-date and discontinuation-date flags are
 * shared through DataCache: Save writes them and the Show properties read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.DataLoaders;

public partial class Variables_Controls_Attributes : UpdateEntityUserControl<Variable>
{
    /// <summary>
    /// Cache keys for the flags that Save writes when a death-date or discontinuation-date checkbox
    /// changes; the two Show properties read them back.
    /// </summary>
    private const string isDeathDateSetKey = "isDeathDateSet";
    private const string isDiscontinuationDateSetKey = "isDiscontinuationDateSet";

    // This is the suffix to display.
    // If the suffix begins with a new-line, another new-line is prepended so that it is preserved.
    protected string AnswerControlSuffix
    {
        get
        {
            var suffix = this.Entity.AnswerControlSuffix;
            // For example, a stored suffix of "\nkg" becomes NewLineString followed by "\nkg"; a
            // null or empty suffix is returned as it is.
            if (!String.IsNullOrEmpty(suffix) && suffix[0] == '\n')
            {
                suffix = CharUtils.NewLineString + suffix;
            }
            return suffix;
        }
    }

    protected bool ShowIsDeathDateIfDate
    {
        get
        {
            // Only subject-category groups offer the death-date option; any other category always
            // hides it.
            if (this.VariableGroup.Category != VariableGroupCategory.SUBJECT) return false;
            var alreadySet = this.DataCache.GetCachedObject<bool>(isDeathDateSetKey);
            // The option shows while the cached flag is false, or on the variable that already
            // carries the flag, so once it is set other variables stop offering it.
            return !alreadySet || this.Entity.IsDeathDate;          
        }
    }

    protected bool ShowIsDiscontinuationDateIfDate
    {
        get
        {
            // Only discontinuation-category groups offer this option; the visibility rule is the
            // same as for the death date.
            if (this.VariableGroup.Category != VariableGroupCategory.DISCONTINUATION) return false;
            var alreadySet = this.DataCache.GetCachedObject<bool>(isDiscontinuationDateSetKey);
            return !alreadySet || this.Entity.IsDiscontinuationDate;
        }
    }

    /// <summary>
    /// Gets the variable group being updated.
    /// </summary>
    public VariableGroup VariableGroup
    {
        // Read through DataCache with the GetVariableGroup loader on every access; Save and both
        // validator callbacks take the alias provider and name checks from this group.
        get { return this.DataCache.GetCachedObject<int, Identity, VariableGroup>(VariableGroupsDataLoaders.GetVariableGroup); }
    }

    public override void DataBind()
    {
        base.DataBind();

        Variable variable = this.Entity;
        // A variable without data leaves the drop-down untouched.
        if (!variable.HasData)
            return;

        // Cleared first so that binding again doesn't add the items twice.
        this.VariableTypeDrop.Items.Clear();

        // Non-categorical types can't change, so the list holds only the current type.
        if (variable.VariableType == VariableType.CHECKBOX
            || variable.VariableType == VariableType.DATE
            || variable.VariableType == VariableType.DOCUMENT
            || variable.VariableType == VariableType.MEMO
            || variable.VariableType == VariableType.NUMERIC
            || variable.VariableType == VariableType.NUMERIC_CALCULATION
            || variable.VariableType == VariableType.TEXT)
        {
            AddVariableType(variable.VariableType);
        }
        else if (variable.VariableType.IsCategorical())
        {
            // A categorical variable may switch only among these three layouts, whichever of them
            // it has now.
            AddVariableType(VariableType.DROP_DOWN_LIST);
            AddVariableType(VariableType.RADIO_BUTTON_HORIZONTAL);
            AddVariableType(VariableType.RADIO_BUTTON_VERTICAL);
        }

        this.VariableTypeDrop.SelectedValue = variable.VariableTypeId.ToString();
    }

    private void AddVariableType(VariableType type)
    {
        // The label comes from the resource provider's "VariableType" list; the item value is the
        // IntValue string, which NewVariableType parses back.
        string text = ApplicationContext.ResourceProvider.GetListItemText(ResourceType.LIST_ITEM, "VariableType", type.IntValue);
        this.VariableTypeDrop.Items.Add(new System.Web.UI.WebControls.ListItem(text, type.IntValue.ToString()));
    }

    public override void PreValidate()
    {
        // Uses the type picked in the drop-down, not the stored one, so the validators match the
        // pending change.
        var newType = this.NewVariableType;

        // there is probably a better way to do this?  Don't know.
        foreach (System.Web.UI.WebControls.BaseValidator validator in this.Expression.Validators)
        {
            // The expression validators apply only to numeric calculations.
            validator.Enabled = (newType == VariableType.NUMERIC_CALCULATION);
        }

        // there is probably a better way to do this?  Don't know.
        foreach (System.Web.UI.WebControls.BaseValidator validator in this.Length.Validators)
        {
            // The length validators apply only to text variables.
            validator.Enabled = (newType == VariableType.TEXT);
        }

        this.ExpressionValidator.Enabled = (newType == VariableType.NUMERIC_CALCULATION);

        base.PreValidate();
    }

    public VariableType NewVariableType
    {
        get { return TypeConvert.ChangeType<VariableType>(this.VariableTypeDrop.SelectedValue); }
    }

    public override bool Validate()
    {
        Variable variable = this.Entity;
        var exportName = this.Code.Text;

        // Checks the raw text of the entry boxes against the new type before anything is written
        // to the entity.
        IList<ValidationMessage> valueErrors = VariableValidator.GetValidationMessages(variable, exportName, this.NewVariableType, this.Length.Text, this.DefaultValue.Text, this.MinimumValue.Text, this.MaximumValue.Text);
        if (valueErrors.Count > 0)
        {
            // Adds the messages to the page's validators and returns before base validation runs.
            this.Page.Validators.Add(new FailedValidation(valueErrors));
            return false;
        }

        return base.Validate();
    }

    public override void Save()
    {
        Variable variable = this.Entity;

        var newType = this.NewVariableType;

        variable.VariableName = this.NameText.Text;
        variable.Description = this.DescriptionText.Text;
        variable.DataEntryPrompt = this.DataEntryPromptText.Text;
        variable.DataExportName = this.Code.Text;
        variable.AnswerControlSuffix = this.AnswerControlSuffixText.Text;
        // Set early so that the later checks on variable.VariableType see the new type.
        variable.VariableType = newType;

        // null default value unless supported by variable type
        if (!newType.CanHaveDefaultValue())
        {
            variable.DefaultValue = null;
        }
        else
        {
            // An empty box gives null. For dates, the current-culture text is converted to the
            // neutral form; other types store the text as typed.
            variable.DefaultValue = String.IsNullOrEmpty(this.DefaultValue.Text) ? null : (variable.VariableType == VariableType.DATE ? DateUtils.ConvertCurrentCultureDateToNeutral(this.DefaultValue.Text) : this.DefaultValue.Text);
        }

        if (!newType.CanHaveMinAndMaxValue())
        {
            variable.MinValue = null;
            variable.MaxValue = null;
        }
        else
        {
            // Same rule as the default value: empty gives null, and dates are converted to the
            // neutral form.
            variable.MinValue = string.IsNullOrEmpty(MinimumValue.Text) ? null : (variable.VariableType == VariableType.DATE ? DateUtils.ConvertCurrentCultureDateToNeutral(this.MinimumValue.Text) : this.MinimumValue.Text);
            variable.MaxValue = string.IsNullOrEmpty(MaximumValue.Text) ? null : (variable.VariableType == VariableType.DATE ? DateUtils.ConvertCurrentCultureDateToNeutral(this.MaximumValue.Text) : this.MaximumValue.Text);
        }

        // get the Length (FieldSize) as applicable
        if (newType == VariableType.TEXT)
        {
            // Only text variables update FieldSize; other types keep their earlier value.
            variable.FieldSize = TypeConvert.ChangeType<int?>(this.Length.Text);
        }

        // Numeric calculations always get RequiredTypeId 1, whatever the RequiredType drop-down
        // shows.
        variable.RequiredTypeId = newType == VariableType.NUMERIC_CALCULATION ? 1 : TypeConvert.ChangeType<int>(this.RequiredType.SelectedValue);

        variable.AllowDoubleDataEntry = this.AllowDoubleDataEntryCheckBox.Checked;

        // The cache is written only when the checkbox differs from the entity, and it stores the
        // new checked state, so unchecking clears the shared flag.
        if (variable.IsDeathDate != this.IsDeathDate.Checked)
        {
            variable.IsDeathDate = this.IsDeathDate.Checked;
            this.DataCache.ReplaceCachedObject(isDeathDateSetKey, this.IsDeathDate.Checked);
        }

        if (variable.IsDiscontinuationDate != this.IsDiscontinuationDate.Checked)
        {
            variable.IsDiscontinuationDate = this.IsDiscontinuationDate.Checked;
            this.DataCache.ReplaceCachedObject(isDiscontinuationDateSetKey, this.IsDiscontinuationDate.Checked);
        }

        VariableAliasProvider aliasProvider = this.VariableGroup.VariableAliasProvider;

        // maybe there's a better way to do this (such as, binding?)
        VariableExpression variableExpression = new VariableExpression(aliasProvider, this.Entity.DataExportName, this.Expression.Text, this.UserDefinedFunctions.Text);
        variable.VariableExpression = variableExpression;

        variable.IncludeMissingValuesForExpression = this.IncludeMissingValuesCheckBox.Checked;

        // Line count is kept only for text or memo; every other type clears it.
        if (variable.VariableType.IsTextOrMemo())
        {
            variable.NumberOfTextLines = TypeConvert.ChangeType<int?>(this.NumberOfLines.Text);
        }
        else
        {
            variable.NumberOfTextLines = null;
        }

        variable.IsActive = this.ActiveCheckBox.Checked;
        variable.IsExportable = this.ExportableCheckBox.Checked;
    }

    protected CodeMatchResult CodeValidator_ValidateCodeIsUnique(string exportName)
    {
        // Passing the variable's own identity keeps its current name from counting as a clash.
        var oldVariableIdentity = this.Entity.VariableIdentity;

        var result = this.VariableGroup.IsDataExportNameUnique(exportName, oldVariableIdentity);
        return result;
    }

    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        Variable variable = this.Entity;

        if (expression == null)
        {
            // A null expression clears the stored one and passes.
            variable.VariableExpression = null;
            return null;
        }

        // The export name as now typed; the expression may not reference it.
        var currentAlias = this.Code.Text;
        // cannot reference itself.
        var referencedAliases = expression.GetAliases();
        if (referencedAliases.Contains(currentAlias))
        {
            return new ValidationMessage("NumericCalculationCannotReferenceItself");
        }

        // the expression also cannot reference the variable's previous export name
        var otherAlias = variable.DataExportName;
        // When the export name is being changed, the old name is forbidden too. When the name is
        // unchanged or null, the expression is stored on the entity here.
        if (otherAlias != null && currentAlias != otherAlias)
        {
            if (referencedAliases.Contains(otherAlias))
            {
                return new ValidationMessage("NumericCalculationCannotReferenceItself");
            }
        }
        else
        {
            variable.VariableExpression = expression;
        }

        // Plain, case-sensitive substring checks on the user-defined functions text.
        if (expression.UserDefinedFunctions.Contains(".getControl()"))
        {
            return new ValidationMessage("NumericCalculationCannotReferenceBrowserControl", "getControl()");
        }

        if (expression.UserDefinedFunctions.Contains("VALIDATING"))
        {
            return new ValidationMessage("ExpressionWithInvalidKeyword", "VALIDATING");
        }

        return null;
    }

    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        // The same provider that Save uses to build the expression.
        return this.VariableGroup.VariableAliasProvider;
    }
}
