/*
 * Edits an interval's own expression, in the same way as the screening-expression control. The
 * "OrDefault" properties supply a stub "main()" call and an empty main function when the interval
 * has no expression. The validator callback assigns the parsed expression to Entity. Save clears
 * the expression only when both inputs are still default. Unlike the screening control, it sets no
 * other flag.
 */
#pragma warning disable 1591

/// <summary>
/// Intervals_Controls_IntervalExpression
/// </summary>
public class Intervals_Controls_IntervalExpression : global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.IntervalsNS.Interval> {

    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea UserDefinedFunctions;

    protected global::CymeVik.Web.UI.Controls.Validators.ExpressionValidator ExpressionValidator;

    protected string ExpressionOrDefault {
        get {
            if (base.Entity.IntervalExpression != null) {
                return base.Entity.IntervalExpression.Expression;
            }
            return "main()";
        }
    }

    protected string UserDefinedFunctionsOrDefault {
        get {
            if (base.Entity.IntervalExpression != null) {
                return base.Entity.IntervalExpression.UserDefinedFunctions;
            }
            return "function main() {\r\n\r\n}";
        }
    }

    private bool IsExpressionNullOrDefault {
        get {
            return string.IsNullOrEmpty(Expression.Text) || Expression.Text == "main()";
        }
    }

    private bool IsUdfNullOrDefault {
        get {
            return string.IsNullOrEmpty(UserDefinedFunctions.Text) || global::CymeVik.Business.Variables.VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctions.Text);
        }
    }

    public override void Save() {
        // Traced through the cases: a non-default expression keeps what the callback stored. A
        // default expression with real functions also keeps it, via the early return. The
        // expression becomes null only when both inputs are empty or default.
        if (IsExpressionNullOrDefault) {
            if (!IsUdfNullOrDefault) {
                return;
            }
            base.Entity.IntervalExpression = null;
        }
    }

    protected global::CymeVik.Common.Core.Validation.ValidationMessage ExpressionValidator_CustomValidation(global::CymeVik.Business.Variables.VariableExpression expression) {
        // Stored on Entity before checking aliases, so it stays assigned even if a message is
        // returned. The returned message comes from
        // GetAliasesNotCollectedAtIntervalInIntervalExpression.
        base.Entity.IntervalExpression = expression;
        return base.Entity.GetAliasesNotCollectedAtIntervalInIntervalExpression();
    }

    /// <summary>
    /// Supplies the interval's alias provider to the validator.
    /// </summary>
    protected global::CymeVik.Business.Variables.VariableAliasProvider ExpressionValidator_GetAliasProvider() {
        return base.Entity.VariableAliasProvider;
    }

    /// <summary>
    /// Profile property.
    /// </summary>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

#pragma warning restore 1591
