public partial class Users_SelectWorkspaceUserDialog
{
    protected global::CymeVik.Web.UI.Core.UserControls.ActivatableControlPanel ActivatableControlPanel;

    protected global::Users_Controls_Finder Finder;
}
