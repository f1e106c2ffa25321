public partial class Variables_Controls_Layout
{
    protected global::CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop LayoutTemplateDrop;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox NotNumberedCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.CheckBox DisplayRequiredFieldIndicatorCheckBox;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox IndentLevelText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox LeftColumnWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox RightColumnWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox PromptWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox AnswerWidthText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox CssClassText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox SmallCssClassText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox MediumCssClassText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox LargeCssClassText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextBox ExtraLargeCssClassText;

    protected global::CymeVik.Web.UI.Controls.Input.Generic.TextArea LayoutTemplateText;
}
