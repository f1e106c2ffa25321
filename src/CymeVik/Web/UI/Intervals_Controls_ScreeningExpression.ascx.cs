using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_ScreeningExpression
		: UpdateEntityUserControl<Interval>
    {

		/// <summary>
		/// Gets the current intervals's expression, or the following if the user never added one.
		/// 
		/// main()
		/// </summary>
		protected string ExpressionOrDefault
		{
			get
			{
				return Entity.ScreeningExpression == null
						? "main()"
						: Entity.ScreeningExpression.Expression;
			}
		}

		
		/// <summary>
		/// Whether or not the <see cref="Expression"/> field value is null, or the default text set by the user control.
		/// </summary>
		private bool IsExpressionNullOrDefault
		{
			get
			{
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
				return Entity.ScreeningExpression == null
						? "function main() {\r\n\r\n}"
						: Entity.ScreeningExpression.UserDefinedFunctions;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance has a screening expression.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has a screening expression; otherwise, <c>false</c>.
        /// </value>
        public bool HasScreeningExpression
        {
            get
            {
                // Counts as having a screening expression if either the expression or the
                // functions differ from their empty defaults.
                return !IsExpressionNullOrDefault || !IsUdfNullOrDefault;
            }
        }


		public override void Save()
		{
			// An all-default screening tab clears the stored expression.
			if (!HasScreeningExpression)
			{
				Entity.ScreeningExpression = null;
			}

            // Must run after the clear above, so the flag follows whether an expression survives.
            Entity.DeterminesScreeningStatus = Entity.ScreeningExpression != null;
		}

	    /// <summary>
	    /// The expression is stored on the entity before the keyword checks, so it is set even when
	    /// one of them rejects it.
	    /// </summary>
	    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
	    {
		    Entity.ScreeningExpression = expression;

            // The functions may not call getControl() on anything; checked as a plain substring.
            if (expression.UserDefinedFunctions.Contains(".getControl()"))
            {
                return new ValidationMessage("NumericCalculationCannotReferenceBrowserControl", "getControl()");
            }

            // The word VALIDATING is rejected anywhere in the functions, including inside names or
            // comments, since this is a plain substring match.
            if (expression.UserDefinedFunctions.Contains("VALIDATING"))
            {
                return new ValidationMessage("ExpressionWithInvalidKeyword", "VALIDATING");
            }

            // Last, reports aliases that are used but not collected at this interval.
            return Entity.GetAliasesNotCollectedAtIntervalInScreeningExpression();
	    }

	    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
	    {
		    return Entity.VariableAliasProvider;
	    }


    }

}
