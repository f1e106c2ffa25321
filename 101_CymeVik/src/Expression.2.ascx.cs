/*
 * Edits a variable group set's expression and its user-defined functions, showing defaults when
 * the entity has no expression.
 */
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_Expression : UpdateEntityUserControl<VariableGroupSetExpression>
{
	protected string ExpressionOrDefault
	{
		get
		{
			if (Entity.VariableExpression != null)
			{
				return Entity.VariableExpression.Expression;
			}

            return "main()";
		}
	}

	protected string UserDefinedFunctionsOrDefault
	{
		get
		{
			if (Entity.VariableExpression != null)
			{
				return Entity.VariableExpression.UserDefinedFunctions;
			}

            return "function main() {\r\n\r\n}";
		}
	}

    private bool IsExpressionNullOrDefault
    {
        get
        {
            // Entries that are empty or equal to the displayed default count as untouched.
            return string.IsNullOrEmpty(ExpressionText.Text) || ExpressionText.Text == "main()";
        }
    }

    private bool IsUdfNullOrDefault
    {
        get
        {
            return string.IsNullOrEmpty(UserDefinedFunctionsText.Text) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctionsText.Text);
        }
    }

	public override void Save()
	{
        // Save never sets the expression itself; ExpressionValidator_CustomValidation stores it
        // during validation. Save only clears it to null when both the expression and the function
        // body are left at their defaults, and keeps it when the functions contain code.
        if (IsExpressionNullOrDefault)
        {
            if (!IsUdfNullOrDefault)
            {
                return;
            }

            Entity.VariableExpression = null;
        }
    }

	protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
	{
		Entity.VariableExpression = expression;
		// Returning null reports no validation error.
		return null;
	}

	protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
	{
		return Entity.VariableAliasProvider;
	}
}
