namespace CymeVik.Web.UI
{

    public partial class Intervals_Controls_IntervalExpression
    {

        protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;

        protected global::CymeVik.Web.UI.Controls.Input.Generic.CodeTextArea UserDefinedFunctions;

        protected global::CymeVik.Web.UI.Controls.Validators.ExpressionValidator ExpressionValidator;

    }

}
