/*
 * Expression editor for a variable group set, showing "main()" and an empty main function when the
 * entity has no expression yet. The validator's custom callback stores each parsed expression on
 * Entity and returns null, so it adds no message of its own. Save then drops the expression again
 * when both boxes are blank or still hold the default, so an untouched form leaves the entity
 * without an expression.
 */
#region Using Directives

using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

#endregion

public partial class Projects_Controls_Expression : UpdateEntityUserControl<VariableGroupSetExpression>
{
    #region Protected Fields

    protected TextBox ExpressionText;
    protected CodeTextArea UserDefinedFunctionsText;
    protected ExpressionValidator ExpressionValidator;

    #endregion

    #region Protected Properties

    protected string ExpressionOrDefault
    {
        get
        {
            return Entity.VariableExpression != null
                ? Entity.VariableExpression.Expression
                : "main()";
        }
    }

    protected string UserDefinedFunctionsOrDefault
    {
        get
        {
            return Entity.VariableExpression != null 
                ? Entity.VariableExpression.UserDefinedFunctions 
                : "function main() {\r\n\r\n}";
        }
    }
    #endregion

    #region Private Properties

    private bool IsExpressionNullOrDefault
    {
        get
        {
            return string.IsNullOrEmpty(ExpressionText.Text) || ExpressionText.Text == "main()";
        }
    }

    private bool IsUdfNullOrDefault
    {
        get
        {
            // Text holding nothing but an empty function body counts as default here, along with
            // blank text.
            return string.IsNullOrEmpty(UserDefinedFunctionsText.Text) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctionsText.Text);
        }
    }

    #endregion

    #region Public Methods and Operators

    public override void Save()
    {
        if (IsExpressionNullOrDefault && IsUdfNullOrDefault)
        {
            Entity.VariableExpression = null;
        }
    }

    #endregion

    #region Event Handling

    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        Entity.VariableExpression = expression;
        return null;
    }

    /// <summary>
    /// Gives the validator the entity's aliases for resolving variable names used in the
    /// expression.
    /// </summary>
    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        return Entity.VariableAliasProvider;
    }
    #endregion
}
