/*
 * Edits the screening expression of an Interval through an expression text box and a
 * user-defined-functions code area, which fall back to "main()" and an empty main function when
 * the entity has none. The validator callback stores the submitted expression on the entity. It
 * then rejects function text holding certain substrings, and otherwise returns the entity's check
 * for aliases not collected at the interval. Save reads what that callback stored, so validation
 * has to run before Save. Save clears the expression when both inputs are empty or default, and
 * sets DeterminesScreeningStatus from whether an expression remains.
 */
using System;
using System.Web.UI.HtmlControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Validation;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;

public class Intervals_Controls_ScreeningExpression : UpdateEntityUserControl<Interval>
{
    protected HtmlGenericControl ScreeningExpressionWarning;
    protected HtmlGenericControl SubjectsNotAtCurrentVersionScreeningWarning;
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;
    protected CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea UserDefinedFunctions;
    protected CymeVik.Web.UI.Controls.Validators.ExpressionValidator ExpressionValidator;

    protected string ExpressionOrDefault
    {
        // With no stored expression the box shows "main()", which IsExpressionNullOrDefault treats
        // as empty.
        get { return Entity.ScreeningExpression != null ? Entity.ScreeningExpression.Expression : "main()"; }
    }

    public bool HasScreeningExpression
    {
        // Reads the controls' current text, not the entity, so a posted but unsaved edit counts;
        // true if either input differs from its empty or default form.
        get { return !IsExpressionNullOrDefault || !IsUdfNullOrDefault; }
    }

    protected string UserDefinedFunctionsOrDefault
    {
        get
        {
            return Entity.ScreeningExpression != null
                ? Entity.ScreeningExpression.UserDefinedFunctions
                : @"function main() {

}";
        }
    }

    /// <summary>
    /// Checks if the expression is null or equal to the default empty expression.
    /// </summary>
    private bool IsExpressionNullOrDefault
    {
        get { return string.IsNullOrEmpty(Expression.Text) || Expression.Text == "main()"; }
    }

    private bool IsUdfNullOrDefault
    {
        // Empty text or a function body judged empty by VariableExpressionUtils counts as default.
        get { return string.IsNullOrEmpty(UserDefinedFunctions.Text) || VariableExpressionUtils.IsUserDefinedFunctionBodyEmpty(UserDefinedFunctions.Text); }
    }

    public override void Save()
    {
        if (!HasScreeningExpression)
        {
            // Drops the expression the validator stored when both inputs were left empty or at
            // their defaults.
            Entity.ScreeningExpression = null;
        }

        // The status flag follows the expression, so it is false exactly when the expression ends
        // up null.
        Entity.DeterminesScreeningStatus = Entity.ScreeningExpression != null;
    }

    /// <summary>
    /// Parameters specified in the ExpressionValidator markup.
    /// </summary>
    protected ValidationMessage ExpressionValidator_CustomValidation(VariableExpression expression)
    {
        // Assigned before the checks, so an expression rejected below is still left on the entity.
        Entity.ScreeningExpression = expression;
        
        if (expression != null && expression.UserDefinedFunctions.Contains(".getControl()"))
        {
            return new ValidationMessage(
                "NumericCalculationCannotReferenceBrowserControl",
                "getControl()");
        }
        
        if (expression != null && expression.UserDefinedFunctions.Contains("VALIDATING"))
        {
            return new ValidationMessage(
                "ExpressionWithInvalidKeyword",
                "VALIDATING");
        }

        // Reached only when neither forbidden substring is present.
        return Entity.GetAliasesNotCollectedAtIntervalInScreeningExpression();
    }

    /// <summary>
    /// Parameters specified in the ExpressionValidator markup.
    /// </summary>
    protected VariableAliasProvider ExpressionValidator_GetAliasProvider()
    {
        return Entity.VariableAliasProvider;
    }
}
