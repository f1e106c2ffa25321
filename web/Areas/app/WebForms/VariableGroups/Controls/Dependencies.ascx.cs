/*
 * Edits a variable group's dependency expression and its user-defined functions. The
 * ExpressionValidator handler stores the parsed expression in _validatedExpression. Save applies
 * it when either box differs from its default, and clears the group's expression when both boxes
 * are empty or default. Save therefore depends on validation having run earlier in the same
 * request. HasValueBeenUpdatedByUser records that Save assigned the expression.
 */
using System;
using System.Web.UI;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class VariableGroups_Controls_Dependencies : UpdateEntityUserControl<VariableGroup>
{
    private VariableExpression _validatedExpression;
    protected TextBox ExpressionText;
    protected CodeTextArea UserDefinedFunctionsText;
    protected ExpressionValidator ExpressionValidator;

    protected override void OnPreRender(EventArgs e)
    {
        Attributes["class"] = "consumeParentHeight";
        base.OnPreRender(e);
        // Setting the class again after the base call keeps it at this value, whatever the base
        // pre-render assigns.
        Attributes["class"] = "consumeParentHeight";
    }

    protected override void Render(HtmlTextWriter writer)
    {
        Attributes["class"] = "consumeParentHeight";
        base.Render(writer);
    }

    public override void Save()
    {
        if (IsExpressionNullOrDefault == false || IsUdfNullOrDefault == false)
        {
            // If the validator handler never ran, this is null, and the stored expression is left
            // unchanged and unflagged.
            if (_validatedExpression != null)
            {
                Entity.VariableGroupExpression = _validatedExpression;
                HasValueBeenUpdatedByUser = true;
            }
        }
        else
        {
            Entity.VariableGroupExpression = null;
            HasValueBeenUpdatedByUser = true;
        }
    }

    public bool HasValueBeenUpdatedByUser { get; set; }

    protected string ExpressionOrDefault
    {
        get
        {
            if (Entity.VariableGroupExpression != null)
                return Entity.VariableGroupExpression.Expression;
            // This default matches the check in IsExpressionNullOrDefault, so an untouched default
            // counts as no expression when saving.
            return "main()";
        }
    }

    protected bool IsReadOnly
    {
        get
        {
            // Read-only only for a versioned group that cannot be published.
            return Entity.IsVersioned && Entity.CanPublish == false;
        }
    }

    protected string UserDefinedFunctionsOrDefault
    {
        get
        {
            if (Entity.VariableGroupExpression != null)
                return Entity.VariableGroupExpression.UserDefinedFunctions;
            return "function main() {\r\n\r\n}";
        }
    }

    private bool IsExpressionNullOrDefault
    {
        get
        {
            return (String.IsNullOrEmpty(ExpressionText.Text) || ExpressionText.Text == "main()");
        }
    }

    private bool IsUdfNullOrDefault
    {
        get
        {
            // A functions box whose body VariableExpressionUtils reports as empty counts as
            // default, like the seeded "function main() {}" template.
            return (String.IsNullOrEmpty(UserDefinedFunctionsText.Text) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctionsText.Text));
        }
    }

    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        _validatedExpression = expression;
        // Returning null reports no custom error; the handler only keeps the expression for Save.
        return null;
    }

    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        return Entity.VariableAliasProvider;
    }
}
