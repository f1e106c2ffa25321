public partial class SystemAdministration_Default
{
    protected CymeVik.Web.UI.Controls.PageDescriptionPanel PageDescriptionPanel1;
    protected CymeVik.Web.UI.Controls.Toolbar.RefreshButton RefreshButton;
    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton LockApplicationButton;
    protected CymeVik.Web.UI.Controls.Toolbar.ToolbarImageButton UnlockApplicationButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SummaryButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SystemConfigurationButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton CustomerListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton UserListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SessionListButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton NotificationLogButton;
    protected CymeVik.Web.UI.Controls.Buttons.ActivationButton SystemToolsButton;
    protected CymeVik.Web.UI.Controls.NavigationPanel NavigationPanel;
    protected SystemConfiguration_Controls_WizardSummary Summary;
    protected SystemConfiguration_Controls_Attributes Configuration;
    protected Customers_Controls_List CustomerList;
    protected Users_Controls_List UserList;
    protected Sessions_Controls_List SessionList;
    protected SubjectNotifications_Controls_Search NotificationLogSearch;
    protected SystemConfiguration_ControlsSystemTools SystemTools;
    protected CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;
}
