/*
 * Edits a variable group's expression and user-defined functions. The validator hands the parsed
 * expression to ExpressionValidator_CustomValidation, which keeps it in a field, and Save then
 * either clears the group's expression or stores that kept one, so validation has to run before
 * Save for an edit to be applied.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public partial class VariableGroups_Controls_Dependencies : UpdateEntityUserControl<VariableGroup>
{
	protected string ExpressionOrDefault
	{
		get
		{
			// With no stored expression, the editor shows main() here and an empty main function
			// in the functions box.
			return Entity.VariableGroupExpression != null ? Entity.VariableGroupExpression.Expression : "main()";
		}
	}

	protected bool IsReadOnly
	{
		get
		{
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
		get
		{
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
		// If both texts are empty or still the defaults, the stored expression is removed; if not,
		// and no validated expression was kept, the entity keeps its current one.
		if (IsExpressionNullOrDefault && IsUdfNullOrDefault)
		{
			Entity.VariableGroupExpression = null;
		}
		else if (_validatedExpression != null)
		{
			Entity.VariableGroupExpression = _validatedExpression;
		}
	}

	private VariableExpression _validatedExpression;

	protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
	{
		_validatedExpression = expression;
		return null;
	}

	protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
	{
		return Entity.VariableAliasProvider;
	}
}
