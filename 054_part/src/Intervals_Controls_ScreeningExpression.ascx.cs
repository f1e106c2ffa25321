/*
 * Edits an interval's screening expression. ExpressionOrDefault and UserDefinedFunctionsOrDefault
 * supply the text to display, falling back to a stub "main()" call and an empty main function. The
 * validator's callback assigns the parsed expression to Entity. Save then clears it to null when
 * both inputs still hold only the stub, and sets DeterminesScreeningStatus from whether an
 * expression remains.
 */
#pragma warning disable 1591

/// <summary>
/// Intervals_Controls_ScreeningExpression
/// </summary>
public class Intervals_Controls_ScreeningExpression : global::CymeVik.Web.UI.Core.UserControls.UpdateEntityUserControl<global::CymeVik.Business.IntervalsNS.Interval> {

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ScreeningExpressionWarning;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl DisabledScreeningExpressionGroup;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea UserDefinedFunctions;

    protected global::CymeVik.Web.UI.Controls.Validators.ExpressionValidator ExpressionValidator;

    protected string ExpressionOrDefault {
        get {
            if (base.Entity.ScreeningExpression != null) {
                return base.Entity.ScreeningExpression.Expression;
            }
            return "main()";
        }
    }

    protected string UserDefinedFunctionsOrDefault {
        get {
            if (base.Entity.ScreeningExpression != null) {
                return base.Entity.ScreeningExpression.UserDefinedFunctions;
            }
            return "function main() {\r\n\r\n}";
        }
    }

    private bool IsExpressionNullOrDefault {
        get {
            // Only the exact text "main()" counts as the default. For example, "main( )" does not.
            return string.IsNullOrEmpty(Expression.Text) || Expression.Text == "main()";
        }
    }

    private bool IsUdfNullOrDefault {
        get {
            return string.IsNullOrEmpty(UserDefinedFunctions.Text) || global::CymeVik.Business.Variables.VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctions.Text);
        }
    }

    public override void Save() {
        // The expression is cleared only when both inputs are empty or default. If either holds
        // real content, whatever the validator callback assigned is kept.
        if (IsExpressionNullOrDefault && IsUdfNullOrDefault) {
            base.Entity.ScreeningExpression = null;
        }
        // For example, after clearing, the flag becomes false. With a kept expression, it becomes
        // true.
        base.Entity.DeterminesScreeningStatus = base.Entity.ScreeningExpression != null;
    }

    /// <summary>
    /// The expression is stored on Entity before the alias check runs, so Entity holds it even when
    /// a message is returned. The returned message comes from
    /// GetAliasesNotCollectedAtIntervalInScreeningExpression.
    /// </summary>
    protected global::CymeVik.Common.Core.Validation.ValidationMessage ExpressionValidator_CustomValidation(global::CymeVik.Business.Variables.VariableExpression expression) {
        base.Entity.ScreeningExpression = expression;
        return base.Entity.GetAliasesNotCollectedAtIntervalInScreeningExpression();
    }

    /// <summary>
    /// Gives the validator the alias provider of the interval being edited.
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
