/*
 * Binds a workspace's name, description, active flag and public flag to input controls; Save
 * copies the current control values onto Entity.
 */
using CymeVik.Web.UI.Core.UserControls;

public class Workspaces_Controls_Attributes : UpdateEntityUserControl<CymeVik.Business.Workspaces.Workspace>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox WorkspaceName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox Active;
    protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox Public;

    public override void Save()
    {
        // Entity must be set before Save is called; this method only assigns properties and stores
        // nothing itself.
        var workspace = Entity;
        workspace.WorkspaceName = WorkspaceName.Text;
        workspace.IsActive = Active.Checked;
        workspace.IsPublic = Public.Checked;
        workspace.Description = Description.Text;
    }
}
