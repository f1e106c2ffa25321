public partial class SubjectReports_Update
{
    protected global::CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton ValidateButton;

    protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton AttributesButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton OptionsButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton HeaderButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton FooterButton;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl ValidateSuccessful;

    protected global::SubjectReports_Controls_Attributes Attributes;

    protected global::CymeVik.Web.App.PdfDocument.Controls.Options Options;

    protected global::CymeVik.Web.App.PdfDocument.Controls.Header Header;

    protected global::CymeVik.Web.App.PdfDocument.Controls.Footer Footer;
}
