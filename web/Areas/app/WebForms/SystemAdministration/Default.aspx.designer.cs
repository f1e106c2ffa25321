public partial class SystemAdministration_Default
{
    protected global::CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton LockApplicationButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton UnlockApplicationButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton ReloadHelpUrlMapButton;

    protected global::CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton DatabaseConfigurationUpdateButton;

    protected global::CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SummaryButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SystemConfigurationButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton CustomerListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton UserListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SessionListButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton BatchLogButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton NotificationLogButton;

    protected global::CymeVik.Web.UI.Controls.Buttons.ActivationButton SystemToolsButton;

    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::SystemConfiguration_Controls_WizardSummary Summary;

    protected global::SystemConfiguration_Controls_Attributes Configuration;

    protected global::Customers_Controls_List CustomerList;

    protected global::Users_Controls_List UserList;

    protected global::Sessions_Controls_List SessionList;

    protected global::SubjectNotifications_Controls_Search NotificationLogSearch;

    protected global::CymeVik.Web.App.SystemConfiguration.Controls.BatchLog BatchLog;

    protected global::SystemConfiguration_ControlsSystemTools SystemTools;
}
