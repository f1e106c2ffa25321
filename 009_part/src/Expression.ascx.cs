using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core.UserControls;

using CymeVik.Business.Variables.Expressions;
using CymeVik.Common.Core.Validation;

public partial class Projects_Controls_Expression : UpdateEntityUserControl<VariableGroupSetExpression>
{
    /// <summary>
    /// Gets the expression or default if the current Entity's 
    /// VariableExpression is null.
    /// </summary>
    protected string ExpressionOrDefault
    {
        get
        {
            // With no stored expression the editor starts at "main()", which calls the default
            // user defined function.
            return this.Entity.VariableExpression != null ? this.Entity.VariableExpression.Expression : "main()";
        }
    }

    /// <summary>
    /// Gets the user defined functions or default if the
    /// current Entity's VariableExpression is null.
    /// </summary>
    protected string UserDefinedFunctionsOrDefault
    {
        get
        {
            // The default function body is an empty main, matching the default expression.
            return this.Entity.VariableExpression != null
                       ? this.Entity.VariableExpression.UserDefinedFunctions
                       : "function main() {\r\n\r\n}";
        }
    }

    private bool IsExpressionNullOrDefault
    {
        get
        {
            // An empty box or the untouched "main()" both count as having no expression.
            return string.IsNullOrEmpty(this.ExpressionText.Text) || this.ExpressionText.Text == "main()";
        }
    }

    private bool IsUdfNullOrDefault
    {
        get
        {
            return string.IsNullOrEmpty(this.UserDefinedFunctionsText.Text)
                   || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(this.UserDefinedFunctionsText.Text);
        }
    }

    /// <summary>
    /// Saves all controls within the form.
    /// </summary>
    public override void Save()
    {
        // Clearing happens only when both the expression and the function body are empty or
        // default; a default expression with real functions leaves the entity as it is.
        if (this.IsExpressionNullOrDefault)
        {
            if (!this.IsUdfNullOrDefault)
            {
                return;
            }

            this.Entity.VariableExpression = null;
        }
    }

    /// <summary>
    /// Handles the CustomValidation event of the ExpressionValidator control.
    /// </summary>
    /// <param name="expression">The validated expression.</param>
    /// <returns>Always null.</returns>
    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        // The validator passes the parsed expression here, and storing it is how a valid edit
        // reaches the entity before Save runs.
        this.Entity.VariableExpression = expression;
        return null;
    }

    /// <summary>
    /// Handles the GetAliasProvider event of the ExpressionValidator control.
    /// </summary>
    /// <returns>The alias provider of the current entity.</returns>
    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        return this.Entity.VariableAliasProvider;
    }
}
