public partial class VariableGroups_Controls_Layout
{
    protected global::CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary1;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox AddPageBreakBeforeCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox DisplayNameCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox DisplayVariableNumbersCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox DisplayRequiredFieldIndicatorsCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop LayoutTemplateDrop;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DefaultLeftColumnWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DefaultRightColumnWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DefaultPromptWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox DefaultAnswerWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox CssClassText;

    protected global::CymeVik.Web.UI.Controls.Input.Editor LayoutEditor;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LayoutTemplateHeaderText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LayoutTemplateText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LayoutTemplateFooterText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LayoutTemplateOverrideHeaderText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LayoutTemplateOverrideFooterText;
}
