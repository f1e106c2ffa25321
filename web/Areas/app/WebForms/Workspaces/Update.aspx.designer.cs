public partial class Workspaces_Update
{
	protected CymeVik.Web.UI.Controls.Toolbar.SaveAndReturnButton SaveAndReturnButton;
	protected Workspaces_Controls_Attributes Workspace;
}
