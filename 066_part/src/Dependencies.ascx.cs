/*
 * Edits a variable group's dependency expression. Two input boxes show the stored expression and
 * its user-defined functions, or defaults when the group has none, and an expression validator
 * passes the parsed expression back to this control. The validator's custom-validation callback
 * keeps that expression in a field. Save then writes it to the entity, or clears the entity's
 * expression when both boxes are still blank or at their defaults. Validation must therefore run
 * before Save for the field to hold a value.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Logging;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

using Logger = CymeVik.Common.Core.Logging.Logger;

public partial class VariableGroups_Controls_Dependencies : UpdateEntityUserControl<VariableGroup>
{
    private VariableExpression _validatedExpression;

    protected TextBox ExpressionText;
    protected CodeTextArea UserDefinedFunctionsText;
    protected ExpressionValidator ExpressionValidator;

    protected string ExpressionOrDefault
    {
        get
        {
            return Entity.VariableGroupExpression != null ? Entity.VariableGroupExpression.Expression : "main()";
        }
    }

    protected bool IsReadOnly
    {
        get
        {
            // Only a versioned group that cannot be published is shown read-only.
            return Entity.IsVersioned && !Entity.CanPublish;
        }
    }

    protected string UserDefinedFunctionsOrDefault
    {
        get
        {
            return Entity.VariableGroupExpression != null ? Entity.VariableGroupExpression.UserDefinedFunctions : "function main() {\r\n\r\n}";
        }
    }

    private bool IsExpressionNullOrDefault
    {
        get { return string.IsNullOrEmpty(ExpressionText.Text) || ExpressionText.Text == "main()"; }
    }

    private bool IsUdfNullOrDefault
    {
        get { return string.IsNullOrEmpty(UserDefinedFunctionsText.Text) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctionsText.Text); }
    }

    public override void Save()
    {
        // The expression is kept when either box differs from its default. For example, "main()"
        // with a non-empty function body is still kept.
        if (IsExpressionNullOrDefault == false || IsUdfNullOrDefault == false)
        {
            Entity.VariableGroupExpression = _validatedExpression;
        }
        else
        {
            Entity.VariableGroupExpression = null;
        }
    }

    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        _validatedExpression = expression;
        // No message is returned, so the callback's only effect is to remember the expression for
        // Save.
        return null;
    }

    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        return Entity.VariableAliasProvider;
    }
}
