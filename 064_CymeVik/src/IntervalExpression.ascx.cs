/*
 * Lets a user edit an interval's expression and its user-defined functions. The two getters supply
 * the initial text. When the interval has no expression, they fall back to a call of main() and an
 * empty main function. The validator writes each parsed expression onto the entity through its
 * callback. Save then drops the expression again when both fields are empty or hold only those
 * defaults.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;

public partial class Intervals_Controls_IntervalExpression : UpdateEntityUserControl<Interval>
{
	#region Controls

	protected System.Web.UI.HtmlControls.HtmlGenericControl SubjectsNotAtCurrentVersionExpressionWarning;
	protected ValidationSummary ValidationSummary;
	protected TextBox Expression;
	protected CodeTextArea UserDefinedFunctions;
	protected ExpressionValidator ExpressionValidator;
	#endregion

	protected string ExpressionOrDefault
	{
		get { return Entity.IntervalExpression != null ? Entity.IntervalExpression.Expression : "main()"; }
	}

	protected string UserDefinedFunctionsOrDefault
	{
		get
		{
			return Entity.IntervalExpression != null ? Entity.IntervalExpression.UserDefinedFunctions : "function main() {\r\n\r\n}";
		}
	}

	private bool IsExpressionNullOrDefault
	{
		get { return string.IsNullOrEmpty( Expression.Text ) || Expression.Text == "main()"; }
	}

	private bool IsUdfNullOrDefault
	{
		get { return string.IsNullOrEmpty( UserDefinedFunctions.Text ) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty( UserDefinedFunctions.Text ); }
	}

	public override void Save()
	{
		// Both checks must hold. If either field has real content, the expression set during
		// validation stays on the entity.
		if (IsExpressionNullOrDefault && IsUdfNullOrDefault)
		{
			Entity.IntervalExpression = null;
		}
	}

	protected ValidationMessage ExpressionValidator_CustomValidation( VariableExpression expression )
	{
		Entity.IntervalExpression = expression;
		var messages = Entity.GetAliasesNotCollectedAtIntervalInIntervalExpression();
		return messages;
	}

	protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
	{
		return Entity.VariableAliasProvider;
	}
}
