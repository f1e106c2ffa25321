public partial class Variables_Controls_Attributes
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox NameText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea DescriptionText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea DataEntryPromptText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea AnswerControlSuffixText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Code;

    protected global::CymeVik.Web.UI.Controls.Validators.CodeValidator CodeValidator;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop VariableTypeDrop;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Length;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox NumberOfLines;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MinimumValue;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MaximumValue;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DefaultValue;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IncludeMissingValuesCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox Expression;

    protected global::CymeVik.Web.UI.Controls.Validators.ExpressionValidator ExpressionValidator;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea UserDefinedFunctions;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop RequiredType;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox ActiveCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox ExportableCheckBox;

    protected global::System.Web.UI.WebControls.CheckBox AllowDoubleDataEntryCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsDeathDate;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox IsDiscontinuationDate;
}
