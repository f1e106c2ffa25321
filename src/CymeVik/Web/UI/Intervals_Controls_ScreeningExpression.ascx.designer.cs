namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_ScreeningExpression
    {

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ScreeningExpressionWarning;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl DisabledScreeningExpressionGroup;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea UserDefinedFunctions;

        protected global::CymeVik.Web.UI.Controls.Validators.ExpressionValidator ExpressionValidator;

    }

}
