using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.UI
{
    public partial class Intervals_Controls_IntervalExpression
		: UpdateEntityUserControl<Interval>
    {

		/// <summary>
		/// Gets the current intervals's expression, or the following if the user never added one.
		/// 
		/// main()
		/// </summary>
		protected string ExpressionOrDefault
		{
			// A missing expression is shown as "main()", the same text IsExpressionNullOrDefault
			// treats as unset.
			get
			{
				return Entity.IntervalExpression == null
						? "main()"
						: Entity.IntervalExpression.Expression;
			}
		}

		/// <summary>
		/// Gets the current intervals's user defined functions, or the following if the user never entered any.
		/// 
		/// function main() 
		/// {
		/// 
		/// }
		/// </summary>
		protected string UserDefinedFunctionsOrDefault
		{
			get
			{
				return Entity.IntervalExpression == null
						? "function main() {\r\n\r\n}"
						: Entity.IntervalExpression.UserDefinedFunctions;
			}
		}

		
		/// <summary>
		/// Whether or not the <see cref="Expression"/> field value is null, or the default text set by the user control.
		/// </summary>
		private bool IsExpressionNullOrDefault
		{
			get
			{
				// An empty box or the bare "main()" default counts as no expression.
				return string.IsNullOrEmpty(Expression.Text) || Expression.Text == "main()";
			}
		}

		/// <summary>
		/// Whether or not the <see cref="UserDefinedFunctions"/> field value is null, or the empty main function.
		/// </summary>
		private bool IsUdfNullOrDefault
		{
			get
			{
                return string.IsNullOrEmpty(UserDefinedFunctions.Text) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctions.Text);
			}
		}

		/// <summary>
		/// Drops the stored expression only when both the expression and the functions are still
		/// empty or default, so an untouched tab saves null rather than the placeholder text.
		/// </summary>
		public override void Save()
		{
			if (IsExpressionNullOrDefault && IsUdfNullOrDefault)
			{
				Entity.IntervalExpression = null;
			}
		}

	    /// <summary>
	    /// Assigns the parsed expression to the entity first, because the alias check below reads
	    /// it from the entity.
	    /// </summary>
	    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
	    {
		    Entity.IntervalExpression = expression;

		    // Reports variable aliases that the expression uses but that are not collected at this
		    // interval.
		    return Entity.GetAliasesNotCollectedAtIntervalInIntervalExpression();
	    }

	    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
	    {
		    return Entity.VariableAliasProvider;
	    }


    }

}
